//------------------------------------------------------------//
// Educational Project to illustrate the use of:              //
// C# and Visual Studio for Unity programming                 //
//------------------------------------------------------------//

using UnityEngine;


public class EquipmentSystem : MonoBehaviour
{
    public GameObject shieldPrefab;

    protected GameObject shieldObject;

    // Set listener for equipment
    // We differentiate between Collectibles and equipment because we assume that the later might need more
    // sophisticated behavior and usage.
    protected virtual void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Equipment"))
        {
            Equipment equipment = col.gameObject.GetComponent<Equipment>();
            // RepairBots needs a Drone component on this same object.
            switch (equipment.Get())
            {
                case Equipment.EquipmentType.RepairBots:
                    RepairBots repairBots = col.gameObject.GetComponent<RepairBots>();
                    Drone drone = gameObject.GetComponent<Drone>();
                    drone.Repair(repairBots.repairPoints);
                    break;
                case Equipment.EquipmentType.ForceShield:
                    ActivateShield();
                    break;
            }
        }
    }

    public virtual void ActivateShield()
    {
        // The shield is created once and parented to the ship. Later pickups reuse it and only
        // call Activate again.
        if (!shieldObject)
        {
            shieldObject = Instantiate(shieldPrefab, transform.position, transform.rotation) as GameObject;
            shieldObject.transform.parent = gameObject.transform;
        }
        ForceShield fs = shieldObject.GetComponent<ForceShield>();
        fs.Activate();
    }
}
