/*
 * Exercises the drone's weapons in a simulated mission: each test starts a level through
 * MissionLevel, builds weapons, shots and enemies with the helpers at the top, advances time with
 * Engine.Step, Run and RunUntil, then checks HUD button text, hit points, mission stats and career
 * counters. Enemies are placed relative to MissionLevel.Drone, and ButtonConfig appends to
 * HUDController.Instance's button configs, so the helpers need a started mission.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class WeaponTests
{
	/// <summary>A shot prefab: a trigger box with its damager (tagged as the player's ammo by default).</summary>
	internal static GameObject Shot<T>(string code, int damage, string tag = "PlayerAmmo") where T : Damager
	{
		// The builder runs inside Engine.Prefab; the tag defaults to PlayerAmmo, and the bomb test
		// passes Bomb.PLAYER_BOMB_CODE as the code.
		return Engine.Prefab(() => {
			GameObject go = new GameObject(code);
			go.tag = tag;
			MissionLevel.Trigger(go, 1f);
			T d = go.AddComponent<T>();
			d.damagerCode = code;
			d.damage = damage;
			return go;
		});
	}

	/// <summary>
	/// Append plus ToArray builds a new array holding the old configs and the new one; a code that
	/// is already present is added again rather than replaced.
	/// </summary>
	static void ButtonConfig(string code)
	{
		HUDController hud = HUDController.Instance;
		hud.specialWeaponButtonConfigs = hud.specialWeaponButtonConfigs.Append(new SpecialWeaponButtonConfig {
			weaponCode = code, inactiveButtonSpriteName = code + "_off", activeButtonSpriteName = code + "_on" }).ToArray();
	}

	static Transform Child(GameObject parent, string name, Vector3 local)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		// The local position is set after parenting, so it is an offset from the parent, such as
		// the ±5 pods beside the drone.
		go.transform.localPosition = local;
		return go.transform;
	}

	/// <summary>A weapon mounted on the flying drone, with its special button's sprites in the HUD's configs.</summary>
	internal static T Mount<T>(string code, Action<T> setup) where T : Weapon
	{
		ButtonConfig(code);
		// Engine.Build takes a callback, so the weapon is captured here and assigned only when the
		// builder runs.
		T weapon = null;
		Engine.Build(() => {
			GameObject go = new GameObject(code);
			go.transform.parent = MissionLevel.Drone.transform;
			go.transform.localPosition = Vector3.zero;
			weapon = go.AddComponent<T>();
			weapon.weaponCode = code;
			// Setup runs after weaponCode is set, so it can fill any field before the first step.
			setup(weapon);
		});
		Engine.Step();
		return weapon;
	}

	/// <summary>
	/// The default name Drifter is the one the kill-count asserts read back through GetMobStat.
	/// </summary>
	static GameObject Enemy(Vector3 offset, int hitPoints, string name = "Drifter") =>
		(GameObject)Object.Instantiate(MissionLevel.EnemyPrefab(name, hitPoints), MissionLevel.Drone.transform.position + offset, Quaternion.identity);

	static SpecialWeaponButton Button(int pod) => HUDController.Instance.specialButtonPods[pod].GetComponentInChildren<SpecialWeaponButton>();

	[Fact]
	public void NovaCannon_FiredFromItsHudButton_DestroysTheEnemiesAround_ThenCoolsDown()
	{
		// A nova cannon at level 2 starts with 2 rounds, shown as "2" and "II".
		MissionLevel.Start(config => config.novaCannon = 2);
		MissionLevel.Settle();
		SpecialWeaponButton button = Button(0);
		Assert.Equal("2", button.roundsLeft.text);
		Assert.Equal("II", button.upgradeLevel.text);
		Assert.Equal("btn_nova_on", button.activeIconLocation.spriteName);
		// Collects the int payload of each Nova Blast Fired message; the two blasts report 2 and
		// then 1, the level at the time of firing.
		List<int> blasts = MissionLevel.Listen<int>("Nova Blast Fired");
		GameObject weak1 = Enemy(new Vector3(-8f, 0f, 12f), 5), weak2 = Enemy(new Vector3(8f, 0f, 6f), 5);
		Destructible tough = Enemy(new Vector3(8f, 0f, 16f), 80, "Bulwark").GetComponent<Destructible>();
		Engine.Step();

		HUDController.Instance.FireSpecialButton(0);
		Engine.Step();
		Assert.Equal(new[] { 2 }, blasts);
		Assert.False(weak1);
		Assert.False(weak2);
		// The level-II blast takes the 80-point Bulwark down to 30, 50 damage, while both 5-point
		// Drifters die and count as one-shot blast kills.
		Assert.Equal(30, tough.currentHitPoint);
		Assert.Equal(2, MissionLevel.Stat.GetMobStat("Drifter").killCount);
		Assert.Equal(2, CareerRepository.Instance.GetCareer().TargetsBlastWithOneShot);
		Assert.True(MissionLevel.Stat.UsedBlastCannon);
		Assert.Equal("1", button.roundsLeft.text);
		Assert.Equal("I", button.upgradeLevel.text);
		Assert.False(MissionLevel.Drone.GetComponentInChildren<BlastCannon>().IsSpecialReady());

		// After 1.5 s the icon is about half full, so a full recharge takes about 3 s; a press
		// during the recharge adds no blast.
		Engine.Run(1.5f);
		Assert.InRange(button.activeIconLocation.fillAmount, 0.4f, 0.6f);
		HUDController.Instance.FireSpecialButton(0);
		Assert.Single(blasts);
		Engine.Run(1.6f);
		Assert.Equal(1f, button.activeIconLocation.fillAmount);
		HUDController.Instance.FireSpecialButton(0);
		Engine.Step();
		Assert.Equal(new[] { 2, 1 }, blasts);
		// The level-I blast must deal at least the 30 points left on the Bulwark.
		Assert.False(tough);
		Assert.Equal("0", button.roundsLeft.text);
		Assert.Equal("-", button.upgradeLevel.text);
	}

	[Fact]
	public void Cannon_FiresOncePerRecharge_FasterAtEachUpgrade_AndNotAtLevelZero()
	{
		MissionLevel.Start();
		GameObject ammo = Shot<Ammo>("DMG-TEST", 1);
		// A 100 s lifetime keeps every shot alive through the 3 s of firing so it can be counted.
		ammo.GetComponent<Ammo>().maxLifeTime = 100f;
		int Shots(int level)
		{
			ProjectileCannon cannon = null;
			// Far outside the play area, so the shots never leave it and stay to be counted.
			MissionLevel.Place("Cannon", new Vector3(1000f * (level + 1), 0f, 0f), null, go => {
				cannon = go.AddComponent<ProjectileCannon>();
				cannon.ammoPrefab = ammo;
				cannon.barrel = go.transform;
				cannon.fireRate = 0.3f;
				cannon.upgradeAmmoMaterials = new Material[0];
			});
			// The cannon is upgraded level times, so Shots(0) fires a cannon that was never
			// upgraded.
			for (int i = 0; i < level; i++) cannon.Upgrade();
			Engine.Step();
			// The predicate never holds, so Fire is called on every tick for the full 3 s; the
			// cannon itself limits the rate.
			Engine.RunUntil(() => { cannon.Fire(); return false; }, 3f);
			return Object.FindObjectsOfType<Ammo>().Count(a => (a.transform.position - cannon.transform.position).magnitude < 500f);
		}
		Assert.Equal(0, Shots(0));
		// With fireRate 0.3, 3 s / 0.3 gives about 10 shots at level 1; levels 2 and 3 fire about
		// 13 and 26.
		Assert.InRange(Shots(1), 9, 11);
		Assert.InRange(Shots(2), 12, 14);
		Assert.InRange(Shots(3), 24, 28);
	}

	[Fact]
	public void Cannon_BurstSpreadsItsShotsOverTheFireRateThenRechargesTwice_AndSpreadFansThemOut()
	{
		MissionLevel.Start();
		ProjectileCannon cannon = null;
		MissionLevel.Place("Cannon", new Vector3(1000f, 0f, 0f), null, go => {
			cannon = go.AddComponent<ProjectileCannon>();
			cannon.ammoPrefab = Shot<Ammo>("DMG-TEST", 1);
			cannon.barrel = go.transform;
			cannon.fireRate = 1f;
			cannon.burstShots = 4;
			cannon.spreadShots = 3;
			cannon.upgradeAmmoMaterials = new Material[0];
		});
		cannon.Upgrade();
		Engine.Step();
		// Only shots beyond x = 900 are counted, those near the cannon placed at x = 1000.
		Ammo[] Shots() => Object.FindObjectsOfType<Ammo>().Where(a => a.transform.position.x > 900f).ToArray();

		cannon.FireBurst();
		Engine.Run(0.3f);
		// Four burst shots spread over the 1 s fire rate: 2 are out after 0.3 s and all 4 after
		// 0.9 s.
		Assert.Equal(2, Shots().Length);
		Engine.Run(0.6f);
		Assert.Equal(4, Shots().Length);
		Engine.Run(1.8f);
		// At 2.7 s the cannon is still recharging and at 3.1 s it is ready again, about twice the
		// fire rate after the burst ends.
		Assert.False(cannon.IsReady());
		Engine.Run(0.4f);
		Assert.True(cannon.IsReady());

		foreach (Ammo a in Shots()) Object.Destroy(a.gameObject);
		Engine.Step();
		cannon.FireSpread(90f);
		// Maps each yaw into -180..180 before rounding, so 315 becomes (495 % 360) - 180 = -45 and
		// sorts before 0 and 45.
		float[] yaws = Shots().Select(a => Mathf.Round((a.transform.eulerAngles.y + 180f) % 360f - 180f)).OrderBy(y => y).ToArray();
		Assert.Equal(new[] { -45f, 0f, 45f }, yaws);
		Assert.False(cannon.IsReady());
	}

	[Fact]
	public void MissileSalvo_CyclesThroughTheTargetsInRange_AndWithoutTargetsKeepsTheSpecialReady()
	{
		GameObject drone = MissionLevel.Start(config => config.missileLauncher = 3);
		MissionLevel.Settle();
		SpecialWeaponButton button = Button(1);
		Assert.Equal("III", button.upgradeLevel.text);
		Assert.Equal("*", button.roundsLeft.text);
		// Collects the float payload sent each time the missile special fires.
		List<float> fired = MissionLevel.Listen<float>(Levels.MissileCode + "Special Weapon Fired");
		HUDController.Instance.FireSpecialButton(1);
		Engine.Run(0.5f);
		// With no enemies, pressing the button fires nothing and sends no message, and the special
		// stays ready.
		Assert.Empty(fired);
		Assert.Empty(Object.FindObjectsOfType<Missile>());

		// Four missiles of 4 damage: both targets of 8 hit points fall only if the salvo alternates between them.
		GameObject left = Enemy(new Vector3(-12f, 0f, 20f), 8), right = Enemy(new Vector3(12f, 0f, 20f), 8);
		Engine.Step();
		HUDController.Instance.FireSpecialButton(1);
		Engine.Run(0.5f);
		Assert.Single(fired);
		HUDController.Instance.FireSpecialButton(1);
		Engine.Run(0.1f);
		// A second press 0.1 s after the salvo adds no message.
		Assert.Single(fired);
		// RunUntil returns true only if both targets are destroyed within 4 s.
		Assert.True(Engine.RunUntil(() => !left && !right, 4f));
		Assert.Equal(2, MissionLevel.Stat.GetMobStat("Drifter").killCount);
	}

	[Fact]
	public void MiniDroneLauncher_SpendsAChargeOnTwoEscortsAtItsPods_AndTakesNoChargeWhileTheyFly()
	{
		GameObject drone = MissionLevel.Start();
		MissionLevel.Settle();
		GameObject mini = Engine.Prefab(() => {
			GameObject go = new GameObject("Mini Drone");
			go.tag = "Player";
			go.AddComponent<BoxCollider>();
			go.AddComponent<MiniDrone>().maxHitPoint = 5;
			return go;
		});
		Transform left = null, right = null;
		MiniDroneLauncher launcher = Mount<MiniDroneLauncher>("FTR_MINI_DRONES", l => {
			l.miniDronePrefab = mini;
			l.specialRechargingTime = 1f;
			l.buttonPosition = 2;
			l.podLeft = left = Child(drone, "Pod L", new Vector3(-5f, 0f, 0f));
			l.podRight = right = Child(drone, "Pod R", new Vector3(5f, 0f, 0f));
		});
		SpecialWeaponButton button = Button(2);
		// One upgrade gives the launcher one charge, shown as "1".
		launcher.Upgrade();
		Assert.Equal("1", button.roundsLeft.text);

		HUDController.Instance.FireSpecialButton(2);
		Engine.Run(1.2f);
		MiniDrone[] escorts = Object.FindObjectsOfType<MiniDrone>();
		Assert.Equal(2, escorts.Length);
		// One escort appears at each pod position.
		Assert.Contains(escorts, m => (m.transform.position - left.position).magnitude < 0.1f);
		Assert.Contains(escorts, m => (m.transform.position - right.position).magnitude < 0.1f);
		Assert.True(MissionLevel.Stat.UsedMiniDrones);
		Assert.Equal("0", button.roundsLeft.text);
		// While the escorts fly, an upgrade leaves the charges at 0.
		launcher.Upgrade();
		Assert.Equal(0, launcher.GetChargesLeft());

		foreach (MiniDrone m in escorts) {
			// A 1-unit trigger tagged Terrain is placed on each escort; two steps later both
			// escorts are gone.
			MissionLevel.Place("Rock", m.transform.position, "Terrain", go => MissionLevel.Trigger(go, 1f));
		}
		Engine.Step();
		Engine.Step();
		Assert.Empty(Object.FindObjectsOfType<MiniDrone>());
		// With no escorts left, the next upgrade gives a charge again.
		launcher.Upgrade();
		Assert.Equal("1", button.roundsLeft.text);
	}

	[Fact]
	public void GatlingTurretBeams_SeekOnlyTargetsNearItsHeight()
	{
		GameObject drone = MissionLevel.Start();
		MissionLevel.Settle();
		GatlingLaserTurret turret = Mount<GatlingLaserTurret>("GUN_GATLING_LASER", t => {
			t.barrel = t.transform;
			t.targetTag = "Enemy";
			t.specialShotsNumberLvl1 = 3;
			t.specialAmmoPrefabLvl1 = Shot<Beam>("DMG-BEAM", 1);
			t.specialRechargingTime = 2f;
			t.buttonPosition = 2;
		});
		turret.Upgrade();
		Destructible level = Enemy(new Vector3(10f, 2f, 20f), 5).GetComponent<Destructible>();
		Destructible below = Enemy(new Vector3(-5f, -25f, 15f), 5).GetComponent<Destructible>();
		Engine.Step();
		// The low enemy is inside the play limits, so only its height, 27 units below the other,
		// can be why the beams skip it.
		Assert.True(BoundariesController.Instance.IsWithinLimits(below.transform.position));

		HUDController.Instance.FireSpecialButton(2);
		Assert.False(turret.IsSpecialReady());
		Engine.Run(1f);
		// 5 hit points drop to 2: three beams of 1 damage each, the level-1 shot count, all go to
		// the enemy near the turret's height.
		Assert.Equal(2, level.currentHitPoint);
		Assert.Equal(5, below.currentHitPoint);
		Assert.Empty(Object.FindObjectsOfType<Beam>());
	}

	[Fact]
	public void BombLauncher_FliesAtALockedTargetAndCountsTheKillAsBombed_ElseDropsToTheGround()
	{
		GameObject drone = MissionLevel.Start();
		MissionLevel.Settle();
		// A 500 by 500 ground trigger on layer 12, 30 units below the drone, catches bombs that
		// find no target.
		MissionLevel.Place("Ground", drone.transform.position + new Vector3(0f, -30f, 0f), "Terrain", go => {
			go.layer = 12;
			MissionLevel.Trigger(go, 1f).size = new Vector3(500f, 1f, 500f);
		});
		BombLauncherReticle reticle = null;
		BombLauncher launcher = Mount<BombLauncher>("GUN_BOMB_LAUNCHER", b => {
			GameObject bomb = Shot<Bomb>(Bomb.PLAYER_BOMB_CODE, 5);
			bomb.AddComponent<Rigidbody>();
			b.ammoPrefab = bomb;
			b.barrel = Child(b.gameObject, "Barrel", Vector3.zero);
			Transform r = Child(b.gameObject, "Reticle", Vector3.zero);
			// The reticle is turned 90° about x, so its projector faces down.
			r.rotation = Quaternion.Euler(90f, 0f, 0f);
			r.gameObject.AddComponent<Projector>();
			b.reticle = reticle = r.gameObject.AddComponent<BombLauncherReticle>();
			reticle.onTargetMaterial = new Material();
			reticle.offTargetMaterial = new Material();
			b.bombMovementForce = 5f;
			b.specialRechargingTime = 1f;
			b.buttonPosition = 2;
		});
		launcher.Upgrade();
		// The 3-point target is placed on layer 13, 15 units below the drone.
		GameObject bunker = Enemy(new Vector3(0f, -15f, 0f), 3);
		bunker.layer = 13;
		Engine.Run(0.1f);
		// Within 0.1 s the reticle's projector shows the on-target material.
		Assert.Same(reticle.onTargetMaterial, reticle.GetComponent<Projector>().material);

		HUDController.Instance.FireSpecialButton(2);
		Assert.True(Engine.RunUntil(() => !bunker, 1f));
		// The bomb kill is counted only as bombed, not as gunned.
		Assert.Equal(1, CareerRepository.Instance.GetCareer().TargetsBombed);
		Assert.Equal(0, CareerRepository.Instance.GetCareer().TargetsGunned);

		// Waits out the 1 s recharge before the second bomb.
		Engine.Run(1f);
		HUDController.Instance.FireSpecialButton(2);
		Bomb dropped = Object.FindObjectOfType<Bomb>();
		Engine.Run(0.5f);
		// With no target left, the bomb falls more than 1 unit below the drone in 0.5 s and is
		// gone within 3 s.
		Assert.True(dropped.transform.position.y < drone.transform.position.y - 1f);
		Assert.True(Engine.RunUntil(() => !dropped, 3f));
	}

	[Fact]
	public void Gunship_ComesBackWithHalfItsTurretAndCannonLevels()
	{
		GameObject gunship = Engine.Prefab(() => {
			GameObject go = new GameObject("Gunship Drone");
			go.tag = "Player";
			go.AddComponent<BoxCollider>();
			go.AddComponent<Drone>();
			go.AddComponent<GunshipWeaponSystem>();
			// Each part is a child weapon with its code; ProjectileCannon also gets an empty
			// material array and a barrel.
			T Part<T>(string code) where T : Weapon
			{
				T w = Child(go, code, Vector3.zero).gameObject.AddComponent<T>();
				w.weaponCode = code;
				return w;
			}
			ProjectileCannon cannon = Part<ProjectileCannon>("GUN_PROJECTILE_CANNON");
			cannon.upgradeAmmoMaterials = new Material[0];
			cannon.barrel = cannon.transform;
			Part<LaserCannon>("GUN_LASER_CANNON").barrel = go.transform;
			Part<MissileLauncher>("GUN_MISSILE_LAUNCHER");
			Part<GatlingLaserTurret>("GUN_GATLING_LASER").barrel = go.transform;
			Part<EnergyCancelingCannon>("GUN_ECC").barrel = go.transform;
			return go;
		});
		GameObject first = MissionLevel.Start(config => {
			// Gatling and ECC button configs are added because this prefab carries those two
			// special weapons.
			ButtonConfig("GUN_GATLING_LASER");
			ButtonConfig("GUN_ECC");
			DroneSpawnController.Instance.dronePrefab = gunship;
			DroneSpawnController.Instance.droneClass = DroneSpawnController.DroneClass.Gunship;
		});
		MissionLevel.Settle();
		GunshipWeaponSystem gws = first.GetComponent<GunshipWeaponSystem>();
		gws.UpgradeProjectileCannons(3);
		gws.UpgradeGattlingLaserTurrets(2);
		gws.UpgradeEnergyCancelingCannons(3);
		// After the crash, the check waits up to 1.5 s for a new drone to appear.
		MissionLevel.Crash();
		Assert.True(Engine.RunUntil(() => MissionLevel.Drone != null, 1.5f));
		gws = MissionLevel.Drone.GetComponent<GunshipWeaponSystem>();
		// The respawned drone has levels 2, 1, 2 and 0 from 3, 2, 3 and 0, which match halving
		// rounded up, with the laser cannon never upgraded.
		Assert.Equal(new[] { 2, 1, 2, 0 }, new[] { gws.GetProjectileCannonsUpgrLvl(), gws.GetGatlingLaserTurretUpgrLvl(),
			gws.GetEnergyCancelingCannonUpgrLvl(), gws.GetLaserCannonsUpgrLvl() });
	}
}
