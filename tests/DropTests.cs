/*
 * Follows drops from a killed or triggered dropper to a pickup on the field. Drops draw on the
 * level's DropManager stock, a DropSystem tries its chances in order, and pickups are either
 * collected by the drone or expire on a timer.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class DropTests
{
	/// <summary>
	/// The first entry of the level's available drops: its prefab is used in drop chances, and its
	/// count is read as the stock.
	/// </summary>
	static GameObject EnergyCell => DropManager.Instance.availableDrops[0].drop.gameObject;

	/// <summary>
	/// Instantiates a one-hit-point Carrier enemy whose DropSystem gets the given chances.
	/// </summary>
	static GameObject Dropper(Vector3 at, params DropChance[] chances) =>
		(GameObject)Object.Instantiate(MissionLevel.EnemyPrefab("Carrier", 1, go => go.AddComponent<DropSystem>().dropChances = chances.ToList()),
			at, Quaternion.identity);

	[Fact]
	public void KilledEnemy_DropsAnEnergyCellFromTheLevelsStock_AndTheDroneCollectsIt()
	{
		GameObject drone = MissionLevel.Start();
		MissionLevel.Settle();
		Vector3 d = drone.transform.position;
		// Both carriers have a 99% energy cell chance, yet only one cell appears near the first
		// and the stock is then 0, so the second kill found the stock empty.
		GameObject first = Dropper(d + new Vector3(12f, 0f, 5f), new DropChance { chance = 99f, collectiblePrefab = EnergyCell });
		GameObject second = Dropper(d + new Vector3(-12f, 0f, 5f), new DropChance { chance = 99f, collectiblePrefab = EnergyCell });
		Engine.Step();
		EnemyTests.Hit(first, 1);
		EnemyTests.Hit(second, 1);
		MissionItem[] cells = Object.FindObjectsOfType<MissionItem>();
		MissionItem cell = Assert.Single(cells);
		Assert.InRange(cell.transform.position.x - first.transform.position.x, -5f, 4f);
		Assert.InRange(cell.transform.position.z - first.transform.position.z, 0f, 14f);
		// The cell sits at the game box height rather than at the carrier's.
		Assert.Equal(GameBoxMovement.Instance.GetBoxHeight(), cell.transform.position.y);
		Assert.Equal(0, DropManager.Instance.availableDrops[0].available);

		// The drone is moved onto the cell; two steps later the cell is gone and counted in the
		// level inventory, the mission statistic and the career.
		drone.transform.position = cell.transform.position;
		Engine.Step();
		Engine.Step();
		Assert.False(cell);
		Assert.Equal(1, LevelController.Instance.Inventory["Energy Cell"]);
		Assert.Equal(1, MissionLevel.Stat.EnergyCellsCollected);
		Assert.Equal(1, CareerRepository.Instance.GetCareer().ItemsCollected);
	}

	[Fact]
	public void DropNode_TriesItsChancesInOrderPastAnEmptyStock_StopsAtTheFirstDrop()
	{
		MissionLevel.Start();
		MissionLevel.Settle();
		GameObject Upgrade(WeaponUpgrade.UpgradeType type) => Engine.Prefab(() => {
			GameObject go = new GameObject(type + " Upgrade");
			go.tag = "WeaponUpgrade";
			MissionLevel.Trigger(go, 2f);
			go.AddComponent<WeaponUpgrade>().type = type;
			return go;
		});
		// With the energy cell stock at 0, its 99% chance is passed over. The laser upgrade at
		// 100% drops, and the missile upgrade after it is not tried.
		DropManager.Instance.availableDrops[0].available = 0;
		MissionLevel.Place("Drop Node", BoundariesController.Instance.proximityTrigger.position, null, go => {
			MissionLevel.Trigger(go, 1f);
			go.AddComponent<DropSystem>().dropChances.AddRange(new[] {
				new DropChance { chance = 99f, collectiblePrefab = EnergyCell },
				new DropChance { chance = 100f, collectiblePrefab = Upgrade(WeaponUpgrade.UpgradeType.LaserCannon) },
				new DropChance { chance = 100f, collectiblePrefab = Upgrade(WeaponUpgrade.UpgradeType.MissileLauncher) } });
			go.AddComponent<DropNode>();
		});
		Engine.Run(1f);
		Assert.Empty(Object.FindObjectsOfType<MissionItem>());
		Assert.Equal(WeaponUpgrade.UpgradeType.LaserCannon, Assert.Single(Object.FindObjectsOfType<WeaponUpgrade>()).type);
	}

	[Fact]
	public void UncollectedPickup_GoesAwayAfterItsTimer()
	{
		MissionLevel.Start();
		GameObject cell = (GameObject)Object.Instantiate(EnergyCell, new Vector3(500f, 0f, 0f), Quaternion.identity);
		// With a 2-second timer the cell is still there at 1.9 seconds and gone by 2.1.
		cell.GetComponent<Collectible>().autoDestructTimer = 2f;
		Engine.Run(1.9f);
		Assert.True(cell);
		Engine.Run(0.2f);
		Assert.False(cell);
	}
}
