//------------------------------------------------------------//
// Educational Project to illustrate the use of:              //
// C# and Visual Studio for Unity programming                 //
//------------------------------------------------------------//

using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class DropChance
{
    public float chance;
    public GameObject collectiblePrefab;

    public DropChance Clone()
    {
        return new DropChance() { chance = this.chance, collectiblePrefab = this.collectiblePrefab };
    }
}

public class DropSystem : MonoBehaviour
{
    public List<DropChance> dropChances = new List<DropChance>();

    // Roll the dice and let an Object to be dropped
    public void Drop()
    {
        // List order matters. The first entry that produces a drop ends the loop, so one call
        // drops at most one item.
        foreach (DropChance dc in dropChances)
        {
            GameObject collectibleObject = dc.collectiblePrefab;
            float chanceToBeDropped = dc.chance;
                       
            // A chance of 100 or more always drops. It skips the time modifier and the pool and
            // instantiates the prefab directly.
            if (chanceToBeDropped >= 100)
            {
                Instantiate(collectibleObject, GetDropPosition(transform.position), collectibleObject.transform.rotation);
                break;
            }

            // Get the chance modified by the passing of the time
            chanceToBeDropped = dc.chance * GameController.Instance.GetDropChanceModifier();

            // The int Range returns 0 to 99, so a chance of 30 wins on 30 of 100 rolls and a
            // chance of 0 never wins.
            if (UnityEngine.Random.Range(0, 100) < chanceToBeDropped)
            {
                // Get the collectible
                Collectible collectible = collectibleObject.GetComponent<Collectible>();

                // Get the object from the pool to be dropped
                GameObject collectible_go = DropManager.Instance.GetDrop(collectible.code, GetDropPosition(transform.position), collectibleObject.transform.rotation);
                // If the pool returns nothing, the next entry still gets a roll.
                if (collectible_go)
                {
                    break;
                }
            }
        }
    }

    private Vector3 GetDropPosition(Vector3 destructionPosition)
    {
        Vector3 pos = Vector3.zero;
        // The int Range gives whole-unit offsets: X from -5 to 4 and Z from 0 to 14 ahead. Y is
        // taken from the game box height.
        float offsetX = UnityEngine.Random.Range(-5, 5);
        float offsetZ = UnityEngine.Random.Range(0, 15);

        pos.x = destructionPosition.x + offsetX;
        pos.y = (GameBoxMovement.Instance).GetBoxHeight();
        pos.z = destructionPosition.z + offsetZ;

        return pos;
    }
}
