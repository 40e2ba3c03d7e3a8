//------------------------------------------------------------//
// Educational Project to illustrate the use of:              //
// C# and Visual Studio for Unity programming                 //
//------------------------------------------------------------//

using UnityEngine;
using System.Collections.Generic;


public class CargoBaySystem : MonoBehaviour
{
    // This method is called when the ship collides with a collider
    protected virtual void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("MissionItem"))
        {
            // Get Inventory Dictionary
            Dictionary<string, int> inventory = LevelController.Instance.Inventory;

            MissionItem itemCollected = col.gameObject.GetComponent<MissionItem>();
            // Counts are kept per itemName. The first pickup of a name inserts 1 and later pickups
            // add one.
            if (inventory.ContainsKey(itemCollected.itemName))
            {
                int currentItemCount = inventory[itemCollected.itemName];
                currentItemCount += 1;
                inventory[itemCollected.itemName] = currentItemCount;
            }
            else
            {
                inventory.Add(itemCollected.itemName, 1);
            }

            // Every item type uses the same message name. Listeners tell items apart by name and
            // receive the new total.
            Messenger<string, int>.Broadcast("Power Cell Collected", itemCollected.itemName, inventory[itemCollected.itemName]);
        }
    }
}
