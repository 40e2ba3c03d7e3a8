/*
 * These tests cover the loadout screen shown before a mission and the inventory behind it. Each
 * test drives the DroneConfigController rows and popup through Kit clicks, then reads the labels,
 * the InventoryManager counts and the config handed to the spawned drone. Each test starts from
 * Kit.Fresh, and its later steps rely on state its earlier steps left behind, such as cells
 * already placed or an upgrade already bought. Kit.Restart checks what survives a reload, and the
 * last test builds pickups at the flown drone to check their effects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LoadoutTests
{
	const string Mission = CampaignAndMissionRepository.CP01_M01;
	static DroneConfigController Config => DroneConfigController.Instance;
	static InventoryManager Inventory => InventoryManager.Instance;
	/// <summary>
	/// Looks up the fighter's own equipment entry. The third test shows the gunship keeps a
	/// separate entry under the same name.
	/// </summary>
	static UpgradableEquipment Fighter(string name) => Inventory.GetEquipment(DroneSpawnController.DroneClass.Fighter, name);

	static DroneConfigItem Row(string name) =>
		Config.configTable.GetComponentsInChildren<DroneConfigItem>().First(r => r.equipmentName.text == name);

	/// <summary>
	/// Goes through the row's upgrade button with the handler name, as a player's click would.
	/// </summary>
	static void AddEnergy(DroneConfigItem row) => Kit.Click(row.upgradeButton, row, "OnClickAddEnergy");

	[Fact]
	public void Loadout_SpendsEnergy_BuysAnUpgrade_AndHandsItsConfigToTheDroneOnAccept()
	{
		Kit.Fresh(Mission);
		Assert.True(GameController.IsPaused());
		// The table lists its rows in this order, which the later Row lookups do not depend on.
		Assert.Equal(new[] { "Projectile Cannon", "Laser Cannon", "Missile Launcher", "Nova Cannon", "Shield" },
			Config.configTable.GetComponentsInChildren<DroneConfigItem>().Select(r => r.equipmentName.text));
		Assert.Equal("12", Config.energyAvailableLabel.text);
		Assert.Equal("5", Config.scienceAvailableLabel.text);

		DroneConfigItem laser = Row(DroneConfigController.LASER_CANNON);
		AddEnergy(laser);
		Assert.Equal("11", Config.energyAvailableLabel.text);
		Assert.True(laser.downgradeButton.isEnabled);
		AddEnergy(laser);
		// A second cell on the laser needs a higher equipment level, so the popup opens instead of
		// only placing the cell.
		UpgradePopupController popup = Config.upgradePopupController;
		Assert.True(popup.gameObject.activeSelf);
		Assert.Equal("1", popup.equipCurrentLevelValue.text);
		// The upgrade costs 5 science and the pool holds exactly 5, so the cost is shown without
		// colour and the purchase below succeeds.
		Assert.Equal("x5 to next level", popup.upgradeCost.text);
		Assert.True(Kit.Click(popup.upgradeButton, popup, "OnClickUpgrade"));
		Assert.False(popup.gameObject.activeSelf);
		Assert.Equal(2, Fighter(DroneConfigController.LASER_CANNON).currentUpgradeLevel);
		// 5 science minus the 5 paid leaves 0.
		Assert.Equal("0", Config.scienceAvailableLabel.text);
		Assert.Equal("9", Config.energyAvailableLabel.text);
		// Two energized slots match the laser's 2 cells. The third slot stays locked.
		Assert.Equal(new[] { laser.energizedColor, laser.energizedColor, laser.lockedColor }, laser.levelSprites.Take(3).Select(s => s.color));

		Kit.Click(Config, "Accept Button", "OnClickAccept");
		Assert.False(GameController.IsPaused());
		PowerUpAction given = DroneSpawnController.Instance.droneConfig;
		// The projectile cannon's 1 cell comes from the loadout's default, since that row was
		// never touched. The missile launcher had no cells placed.
		Assert.Equal((1, 2, 0), (given.projectileCannon, given.laserCannon, given.missileLauncher));

		Kit.Restart(Mission);
		// The bought level and the spent science survive the reload. The energy label reads 11,
		// not the 9 shown before Accept.
		Assert.Equal(2, Fighter(DroneConfigController.LASER_CANNON).currentUpgradeLevel);
		Assert.Equal("0", Config.scienceAvailableLabel.text);
		Assert.Equal("11", Config.energyAvailableLabel.text);
	}

	[Fact]
	public void Loadout_RefundsAndRefusesByTheCosts_AndAbortDropsItsChanges()
	{
		Kit.Fresh(Mission);
		DroneConfigItem projectile = Row(DroneConfigController.PROJECTILE_CANNON), missile = Row(DroneConfigController.MISSILE_LAUNCHER);
		// The projectile cannon starts at its minimum, so it cannot be lowered.
		Assert.False(projectile.downgradeButton.isEnabled);
		AddEnergy(missile);
		Assert.Equal(10, Inventory.EnergyCells);
		Kit.Click(missile.downgradeButton, missile, "OnClickRemoveEnergy");
		// Removing the cell refunds the full 2 cells it took.
		Assert.Equal(12, Inventory.EnergyCells);
		Assert.False(missile.downgradeButton.isEnabled);

		// A request for 13 is refused because it exceeds the 12 in the pool.
		Assert.False(Config.UseEnergyFromPool(DroneConfigController.NOVA_CANNON, 13));
		// An equipment name the screen does not know is also refused. The next line checks that
		// neither refusal touched the pool.
		Assert.False(Config.UseEnergyFromPool("Warp Drive", 1));
		Assert.Equal(12, Inventory.EnergyCells);

		AddEnergy(missile);
		AddEnergy(missile);
		UpgradePopupController popup = Config.upgradePopupController;
		// The next missile level costs 6 science but only 5 are held. The cost is wrapped in
		// NGUI's red colour markup, and the click below is refused.
		Assert.Equal("x[FF0000]6[-] to next level", popup.upgradeCost.text);
		Assert.False(Kit.Click(popup.upgradeButton, popup, "OnClickUpgrade"));
		Assert.False(Inventory.UpgradeEquipment(Fighter(DroneConfigController.MISSILE_LAUNCHER)));
		// Upgrading the shield through the inventory directly is refused as well. The level and
		// the science count stay unchanged.
		Assert.False(Inventory.UpgradeEquipment(Fighter(DroneConfigController.SHIELD)));
		Assert.Equal(1, Fighter(DroneConfigController.SHIELD).currentUpgradeLevel);
		Assert.Equal(5, Inventory.ScienceCells);

		AddEnergy(Row(DroneConfigController.NOVA_CANNON));
		Assert.Equal(7, Inventory.EnergyCells);
		// A request equal to the whole remaining 7 is accepted.
		Assert.True(Config.UseEnergyFromPool(DroneConfigController.SHIELD, 7));
		Kit.Click(Config, "Abort Button", "OnClickAbort");
		// After Abort the pool is expected back at 10.
		Assert.Equal(10, Inventory.EnergyCells);
		Engine.Step();
		// Abort leaves the mission, and the new level is only loaded on the next step.
		Assert.Equal(Levels.GameScreen, Application.loadedLevelName);
	}

	[Fact]
	public void Inventory_StartsWithTheFirstRanksCells_KeepsWhatACompleteMissionCollected_AndLosesWhatALostDroneCarried()
	{
		Kit.Fresh();
		// Sends one energy cell and one science cell through the same message a collected power
		// cell uses.
		void Collect() {
			Messenger<string, int>.Broadcast("Power Cell Collected", "Energy Cell", 1);
			Messenger<string, int>.Broadcast("Power Cell Collected", "Science Intel", 1);
		}
		Assert.Equal(10, Inventory.EnergyCells);
		Assert.All(Inventory.fighterUpgradableEquipments.Concat(Inventory.gunshipUpgradableEquipments), e => Assert.Equal(1, e.currentUpgradeLevel));
		// The bomb launcher is not among the fighter's equipment, so the lookup yields null.
		Assert.Null(Inventory.GetEquipment(DroneSpawnController.DroneClass.Fighter, DroneConfigController.BOMB_LAUNCHER));

		Engine.LoadLevel(Mission);
		Engine.Step();
		Collect();
		// The written sum reads as the 10 starting cells, 2 more present once the mission has
		// loaded, and the 1 cell just collected. Science goes from 5 to 6.
		Assert.Equal((10 + 2 + 1, 6), (Inventory.EnergyCells, Inventory.ScienceCells));
		Messenger.Broadcast("Mission Loaded");
		// A new mission load drops what was collected without finishing a mission.
		Assert.Equal((10, 5), (Inventory.EnergyCells, Inventory.ScienceCells));
		Collect();
		Messenger<bool>.Broadcast("Mission Ended", false);
		Messenger.Broadcast("Mission Loaded");
		// A mission that ended in failure keeps none of what was collected.
		Assert.Equal((10, 5), (Inventory.EnergyCells, Inventory.ScienceCells));
		Collect();
		Messenger<bool>.Broadcast("Mission Ended", true);
		Kit.Restart();
		// Only a completed mission's pickups persist: 10+1 energy and 5+1 science.
		Assert.Equal((11, 6), (Inventory.EnergyCells, Inventory.ScienceCells));

		Inventory.UpgradeEquipment(Fighter(DroneConfigController.PROJECTILE_CANNON));
		Kit.Restart();
		Assert.Equal(2, Fighter(DroneConfigController.PROJECTILE_CANNON).currentUpgradeLevel);
		Assert.Equal(1, Inventory.GetEquipment(DroneSpawnController.DroneClass.Gunship, DroneConfigController.PROJECTILE_CANNON).currentUpgradeLevel);
	}

	static T Pickup<T>(GameObject drone, string tag) where T : Collectible
	{
		T pickup = null;
		Engine.Build(() => {
			pickup = Kit.Add<T>(typeof(T).Name);
			pickup.tag = tag;
			pickup.transform.position = drone.transform.position;
			pickup.gameObject.AddComponent<BoxCollider>().isTrigger = true;
		});
		return pickup;
	}

	[Fact]
	public void Pickups_AWeaponUpgradeRaisesTheFlownDronesWeapon_AndRepairBotsMendItsHull()
	{
		Kit.Fresh(Mission);
		Kit.Click(Config, "Accept Button", "OnClickAccept");
		Assert.True(Engine.RunUntil(() => LevelController.Instance.GetDrone() != null, 2f));
		GameObject drone = LevelController.Instance.GetDrone();
		// Waits out the 2 s after launch during which the drone's collider is off, so the pickups
		// can touch it.
		Engine.Run(2.1f);
		LaserCannon laser = drone.GetComponentInChildren<LaserCannon>();
		int level = laser.GetCurrentUpgradeLevel();

		WeaponUpgrade upgrade = Pickup<WeaponUpgrade>(drone, "WeaponUpgrade");
		// The upgrade type is set after the build but before any frame runs, so it is in place
		// before collection.
		upgrade.type = WeaponUpgrade.UpgradeType.LaserCannon;
		Engine.Run(0.1f);
		Assert.Equal(level + 1, laser.GetCurrentUpgradeLevel());
		// Unity's overloaded equality makes a destroyed object compare equal to null, which shows
		// the pickup removed itself.
		Assert.True(upgrade == null);

		Drone hull = drone.GetComponent<Drone>();
		hull.currentHitPoint = 50;
		Pickup<RepairBots>(drone, "Equipment").repairPoints = 10;
		Engine.Run(0.1f);
		// 50 plus the 10 repair points gives 60 hit points, which the HUD shows as a percentage.
		Assert.Equal(60, hull.currentHitPoint);
		Assert.Equal("60 %", HUDController.Instance.droneLifePercent.text);
	}
}
