/*
 * Tests enemy combat in a running mission: ships and turrets attack the drone and are scored when
 * shot down, and the player's energy-canceling cannon jams enemy guns. It also checks the advanced
 * cannon's burst, spread, range and aim rules, a weapon system firing from its remaining cannons,
 * and the damage rules for shots and ramming. Hit is shared with the boss and drop tests. Results
 * are read from the HUD's life and score labels, the mission statistic and the career counters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class EnemyTests
{
	/// <summary>An enemy object (tagged "Enemy", trigger box) with a cannon that fires at the drone.</summary>
	static T Armed<T>(string name, Vector3 position, int hitPoints, Action<AdvancedCannon> gun) where T : EnemyDestructible
	{
		T enemy = null;
		MissionLevel.Place(name, position, "Enemy", go => {
			MissionLevel.Trigger(go, 2f);
			enemy = go.AddComponent<T>();
			enemy.mobName = name;
			enemy.scoreValue = 10;
			enemy.currentHitPoint = hitPoints;
			GameObject c = new GameObject("Cannon");
			c.transform.parent = go.transform;
			c.transform.localPosition = Vector3.zero;
			AdvancedCannon cannon = c.AddComponent<AdvancedCannon>();
			// In these tests one enemy shot takes the HUD's drone life down 5 points, from 100 %
			// to 95 %.
			cannon.ammunition = WeaponTests.Shot<Ammo>("DMG-ENEMY", 5, "EnemyAmmo");
			cannon.barrels = new[] { c.transform };
			// At a rate of 1 the cannon fires about once a second, as the attack test's 95 % and
			// then 90 % a second later show.
			cannon.fireSequenceRate = 1f;
			// gun runs last, so callers can override the defaults set above.
			gun(cannon);
		});
		return enemy;
	}

	/// <summary>
	/// The cannon fires by itself but only when aimed, turning no further than 120.
	/// </summary>
	static void AimedSingle(AdvancedCannon c)
	{
		c.autoFire = true;
		c.requireAim = true;
		c.maxRotationAngle = 120;
	}

	/// <summary>A player's shot appears on the target (then takes its frame to hit).</summary>
	internal static void Hit(GameObject target, int damage, string code = "DMG-PLAYER")
	{
		// Hit steps once itself, and callers step again before checking the target; the turret
		// test shows the defense flag already changed before that second step.
		GameObject shot = (GameObject)Object.Instantiate(WeaponTests.Shot<Ammo>(code, damage), target.transform.position, Quaternion.identity);
		shot.GetComponent<Ammo>().Fly(0f);
		Engine.Step();
	}

	/// <summary>An armed enemy ship ahead of the drone and facing it.</summary>
	static EnemyShip Raider(GameObject drone)
	{
		// Placed 15 units to the side and 20 ahead, 25 units from the drone, with 10 hit points
		// and a 30-second self-destruct.
		EnemyShip ship = Armed<EnemyShip>("Raider", drone.transform.position + new Vector3(15f, 0f, 20f), 10, AimedSingle);
		ship.autoDestructTimer = 30f;
		// Facing the drone puts it in sight at once; the attack test later turns it away to make
		// it defend.
		ship.transform.rotation = Quaternion.LookRotation(drone.transform.position - ship.transform.position);
		return ship;
	}

	[Fact]
	public void EnemyShip_AttacksTheDroneInSight_TheHudShowsTheHits_AndItsKillIsScored()
	{
		GameObject drone = MissionLevel.Start();
		MissionLevel.Settle();
		EnemyShip ship = Raider(drone);
		Engine.Run(0.1f);
		Assert.Equal(EnemyShip.CombatMode.Attacking, ship.CombatState);
		// The first hit lands within 1.5 seconds and the second a second later, matching a rate of
		// 1.
		Assert.True(Engine.RunUntil(() => HUDController.Instance.droneLifePercent.text == "95 %", 1.5f));
		Engine.Run(1f);
		Assert.Equal("90 %", HUDController.Instance.droneLifePercent.text);

		// World forward points away from the drone, which lies behind it, and within 0.6 seconds
		// the ship switches to Defending.
		ship.transform.rotation = Quaternion.LookRotation(Vector3.forward);
		Engine.Run(0.6f);
		Assert.Equal(EnemyShip.CombatMode.Defending, ship.CombatState);

		Hit(ship.gameObject, 10);
		Engine.Step();
		Assert.False(ship);
		Assert.Equal(1, MissionLevel.Stat.GetMobStat("Raider").killCount);
		// A score value of 10 shows as 15 under the 1.5 Medium multiplier, and the kill counts as
		// a target gunned in the career.
		Assert.Equal("15", HUDController.Instance.missionScore.text);
		Assert.Equal(1, CareerRepository.Instance.GetCareer().TargetsGunned);
	}

	[Fact]
	public void DefenseTurret_DeploysOnTheDroneInItsSensor_FiresOnceDeployed_AndItsLossFailsTheDefenseCheck()
	{
		GameObject drone = MissionLevel.Start();
		MissionLevel.Settle();
		// At (10, 0, 10) from the drone the tower is about 14.1 units away, inside its 20-unit
		// sensor, and its cannon needs no aim.
		DefenseTurret turret = Armed<DefenseTurret>("Tower", drone.transform.position + new Vector3(10f, 0f, 10f), 5, c => c.requireAim = false);
		Engine.Build(() => {
			turret.isDefenseObject = true;
			turret.gun = turret.transform.Find("Cannon");
			turret.towerAnimation = turret.gameObject.AddComponent<Animation>();
			// Three half-second clips; the drone takes no damage in the first 1.3 seconds while
			// the turret deploys.
			foreach (string clip in new[] { "open", "positioning_gun", "close" })
				turret.towerAnimation.AddClip(new AnimationClip { length = 0.5f }, clip);
			GameObject sensor = new GameObject("Sensor");
			sensor.transform.parent = turret.transform;
			sensor.transform.localPosition = Vector3.zero;
			sensor.AddComponent<SphereCollider>().isTrigger = true;
			sensor.AddComponent<AlienTurretSensor>().detectionRadius = 20f;
		});
		Engine.Step();
		Assert.True(MissionLevel.Stat.AllDefenseObjectsAlive);
		Engine.Run(1.3f);
		Assert.Equal("100 %", HUDController.Instance.droneLifePercent.text);
		Assert.True(Engine.RunUntil(() => HUDController.Instance.droneLifePercent.text == "95 %", 1f));

		// A second target leaving the play area leaves the turret firing at the drone.
		GameObject wingman = MissionLevel.Place("Wingman", turret.transform.position, "Player", go => MissionLevel.Trigger(go, 1f));
		Engine.Step();
		// The wingman spends one step in the sensor and is then sent 5000 units away, and the
		// turret's next shot still hits the drone.
		wingman.transform.position = new Vector3(5000f, 0f, 0f);
		Assert.True(Engine.RunUntil(() => HUDController.Instance.droneLifePercent.text == "90 %", 1.5f));

		Hit(turret.gameObject, 5);
		// The defense check fails once the killing hit applies, a step before the turret is
		// destroyed; destroying it leaves no AdvancedCannon in the scene.
		Assert.False(MissionLevel.Stat.AllDefenseObjectsAlive);
		Engine.Step();
		Assert.False(turret);
		Assert.Empty(Object.FindObjectsOfType<AdvancedCannon>());
	}

	[Fact]
	public void EnergyCancelingCannon_JamsTheEnemyWeaponsItsBlastMeets_ForTheBlastsEffectTime()
	{
		GameObject drone = MissionLevel.Start();
		MissionLevel.Settle();
		EnemyShip ship = Raider(drone);
		Engine.Build(() => ship.gameObject.AddComponent<AdvancedWeaponSystem>());
		// Raider's own cannon, whose Deactivated flag shows the jam.
		AdvancedCannon cannon = ship.GetComponentInChildren<AdvancedCannon>();
		EnergyCancelingCannon ecc = WeaponTests.Mount<EnergyCancelingCannon>("GUN_ECC", e => {
			e.ammoPrefab = WeaponTests.Shot<ECCBlast>("DMG-ECC", 1, "PlayerECC");
			e.barrel = e.transform;
			e.specialRechargingTime = 5f;
			e.buttonPosition = 2;
		});
		// The barrel is aimed straight at the ship, and the ECC is upgraded before HUD special
		// button 2, its buttonPosition, fires it.
		ecc.barrel.forward = ship.transform.position - ecc.barrel.position;
		ecc.Upgrade();
		HUDController.Instance.FireSpecialButton(2);
		Assert.True(Engine.RunUntil(() => cannon.Deactivated, 2f));
		Assert.Equal(1, CareerRepository.Instance.GetCareer().TargetsDisabled);
		// Traced: the cannon is jammed within 2 seconds. After 0.6 seconds more, the drone's life
		// is taken as a baseline and stays the same for the next 1.2 seconds while the jam holds.
		// It then changes within 1.6 seconds once the cannon fires again.
		Engine.Run(0.6f);
		string life = HUDController.Instance.droneLifePercent.text;
		Engine.Run(1.2f);
		Assert.Equal(life, HUDController.Instance.droneLifePercent.text);
		Assert.True(cannon.Deactivated);
		Assert.True(Engine.RunUntil(() => HUDController.Instance.droneLifePercent.text != life, 1.6f));
	}

	[Fact]
	public void AdvancedCannon_BurstsOncePerThreeRates_SpreadsEvenly_AndHoldsFireOutOfRangeOrOutOfItsCone()
	{
		GameObject drone = MissionLevel.Start();
		MissionLevel.Settle();
		AdvancedCannon Cannon(string code, Vector3 at, Action<AdvancedCannon> setup)
		{
			AdvancedCannon cannon = null;
			MissionLevel.Place(code, at, null, go => {
				cannon = go.AddComponent<AdvancedCannon>();
				cannon.ammunition = WeaponTests.Shot<Ammo>(code, 1, "EnemyAmmo");
				cannon.barrels = new[] { go.transform };
				cannon.fireSequenceRate = 1f;
				setup(cannon);
			});
			return cannon;
		}
		Ammo[] Shots(string code) => Object.FindObjectsOfType<Ammo>().Where(a => a.damagerCode == code).ToArray();
		// At a rate of 1, a burst of 3 leaves within 0.9 seconds. Nothing more follows by 2.9
		// seconds, and a fourth shot appears by 3.2 seconds.
		Cannon("BURST", new Vector3(1000f, 0f, 0f), c => { c.autoFire = true; c.firePattern = AdvancedCannon.FirePattern.Burst; c.burstShots = 3; });
		Engine.Run(0.9f);
		Assert.Equal(3, Shots("BURST").Length);
		Engine.Run(2f);
		Assert.Equal(3, Shots("BURST").Length);
		Engine.Run(0.3f);
		Assert.Equal(4, Shots("BURST").Length);
		// A burst cut short by deactivation does not keep the cannon from firing once enabled again.
		AdvancedCannon cut = Cannon("CUT", new Vector3(5000f, 0f, 0f), c => { c.autoFire = true; c.firePattern = AdvancedCannon.FirePattern.Burst; c.burstShots = 3; });
		// The CUT cannon is switched off 0.1 seconds in, mid-burst, for one step; 0.9 seconds
		// after it is enabled again it has four shots in all.
		Engine.Run(0.1f);
		cut.gameObject.SetActive(false);
		Engine.Step();
		cut.gameObject.SetActive(true);
		Engine.Run(0.9f);
		Assert.Equal(4, Shots("CUT").Length);

		// Folds each shot's heading into -180..180 and rounds it, so headings compare as sorted
		// whole degrees.
		float[] Yaws(string code) => Shots(code).Select(a => Mathf.Round((a.transform.eulerAngles.y + 180f) % 360f - 180f)).OrderBy(y => y).ToArray();
		// Three shots over 90 degrees are 45 apart, from -45 to 45. Four over 360 are 90 apart, so
		// the full ring does not repeat its first heading.
		Cannon("FAN", new Vector3(2000f, 0f, 0f), c => { c.firePattern = AdvancedCannon.FirePattern.Spread; c.spreadAngle = 90f; c.spreadShots = 3; }).Fire();
		Assert.Equal(new[] { -45f, 0f, 45f }, Yaws("FAN"));
		Cannon("RING", new Vector3(3000f, 0f, 0f), c => { c.firePattern = AdvancedCannon.FirePattern.Spread; c.spreadAngle = 360f; c.spreadShots = 4; }).Fire();
		Assert.Equal(new[] { -180f, -90f, 0f, 90f }, Yaws("RING"));

		// FAR is 4000 units out and holds fire under checkRange; NEAR, about 28 units from the
		// drone, fires once.
		Cannon("FAR", new Vector3(4000f, 0f, 0f), c => c.checkRange = true).Fire();
		Cannon("NEAR", drone.transform.position + new Vector3(20f, 0f, 20f), c => c.checkRange = true).Fire();
		// Facing away from the drone behind it, with a 90 degree cone.
		Cannon("BLIND", drone.transform.position + new Vector3(-20f, 0f, 20f), c => { c.requireAim = true; c.maxRotationAngle = 90; }).Fire();
		Assert.Empty(Shots("FAR"));
		Assert.Single(Shots("NEAR"));
		Assert.Empty(Shots("BLIND"));
	}

	[Fact]
	public void WeaponSystem_SpreadsFromTheCannonsLeft_WhenOneIsDestroyed()
	{
		MissionLevel.Start();
		WeaponSystem system = null;
		// Two ProjectileCannons of 3 spread shots each, fired by hand because autoFiringMode is
		// off.
		MissionLevel.Place("Guns", new Vector3(1000f, 0f, 0f), null, go => {
			system = go.AddComponent<WeaponSystem>();
			system.activated = true;
			system.autoFiringMode = false;
			for (int i = 0; i < 2; i++) {
				GameObject c = new GameObject("Cannon " + i);
				c.transform.parent = go.transform;
				c.transform.localPosition = Vector3.zero;
				ProjectileCannon cannon = c.AddComponent<ProjectileCannon>();
				cannon.ammoPrefab = WeaponTests.Shot<Ammo>("DMG-SPREAD", 1, "EnemyAmmo");
				cannon.barrel = c.transform;
				cannon.spreadShots = 3;
				cannon.upgradeAmmoMaterials = new Material[0];
				cannon.Upgrade();
			}
		});
		Engine.Step();
		// After one cannon is destroyed and a step passes, a Spread90 fire gives 3 shots, those of
		// the remaining cannon alone.
		Object.Destroy(system.transform.Find("Cannon 0").gameObject);
		Engine.Step();
		system.FireGuns(WeaponSystem.FirePattern.Spread90);
		Assert.Equal(3, Object.FindObjectsOfType<Ammo>().Count(a => a.damagerCode == "DMG-SPREAD"));
	}

	[Fact]
	public void Damage_IsAtLeastOnePoint_TwoKillingShotsCountOneKill_AndRammingHurtsBothShips()
	{
		GameObject drone = MissionLevel.Start();
		MissionLevel.Settle();
		List<string> destroyed = new List<string>();
		// Records each Mob Destroyed message as name and count, so two shots landing on a dying
		// target can be seen to give one kill.
		Messenger<string, int>.AddListener("Mob Destroyed", (mob, kills) => destroyed.Add(mob + " " + kills));
		GameObject target = (GameObject)Object.Instantiate(MissionLevel.EnemyPrefab("Drifter", 3), drone.transform.position + new Vector3(10f, 0f, 10f), Quaternion.identity);
		Ammo Shot(int damage)
		{
			GameObject shot = (GameObject)Object.Instantiate(WeaponTests.Shot<Ammo>("DMG-PLAYER", damage), target.transform.position, Quaternion.identity);
			shot.GetComponent<Ammo>().Fly(0f);
			return shot.GetComponent<Ammo>();
		}
		// A 2-damage shot with a -5 modifier still deals 1 point, taking the 3-point drifter to 2.
		Shot(2).DamageModifier = -5;
		Engine.Step();
		Assert.Equal(2, target.GetComponent<Destructible>().currentHitPoint);
		// Two 5-point shots arrive in the same step; the drifter dies once, both shots are removed
		// and the score reads 15.
		Shot(5);
		Shot(5);
		Engine.Step();
		Engine.Step();
		Assert.False(target);
		Assert.Equal(new[] { "Drifter 1" }, destroyed);
		Assert.Equal("15", HUDController.Instance.missionScore.text);
		Assert.DoesNotContain(Object.FindObjectsOfType<Ammo>(), a => a.damagerCode == "DMG-PLAYER");

		// A 30-point rammer placed on the drone loses 10 points in one step, the drone drops to 90
		// %, and the mission records collision damage.
		Destructible rammer = ((GameObject)Object.Instantiate(MissionLevel.EnemyPrefab("Rammer", 30), drone.transform.position, Quaternion.identity)).GetComponent<Destructible>();
		Engine.Step();
		Assert.Equal(20, rammer.currentHitPoint);
		Assert.Equal("90 %", HUDController.Instance.droneLifePercent.text);
		Assert.True(MissionLevel.Stat.TookCollisionDamage);
	}
}
