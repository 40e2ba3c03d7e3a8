/*
 * Drives boss fights inside a running mission. A boss placed far from the drone stays Idle until a
 * node at the proximity trigger engages it. While the fight lasts, its life bar sits in the HUD's
 * top-left table. Its fight mode moves to AbouToDie on damage and to Overloaded when its countdown
 * runs out. The Scorpion test checks which weapon group fires in each mode, the damage its parts
 * do when destroyed and the node it starts on death. The launch test spawns a boss from a launch
 * node and follows it to its waypoint.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class BossTests
{
	/// <summary>
	/// Gives each widget field of LifeBarHUD its own child under the bar root, so the boss finds a
	/// slider, name and countdown labels and their sprites to fill once the bar is shown.
	/// </summary>
	static GameObject LifeBarPrefab() => Engine.Prefab(() => {
		GameObject go = new GameObject("Life Bar");
		T Part<T>(string name) where T : Component
		{
			GameObject p = new GameObject(name);
			p.transform.parent = go.transform;
			return p.AddComponent<T>();
		}
		LifeBarHUD bar = go.AddComponent<LifeBarHUD>();
		bar.vitalBar = Part<UISlider>("Vital Bar");
		bar.lifeBarSprite = Part<UISprite>("Life");
		bar.countdownLabel = Part<UILabel>("Countdown");
		bar.countdownFrameSprite = Part<UISprite>("Countdown Frame");
		bar.destructibleNameLabel = Part<UILabel>("Name");
		bar.destructibleFrameSprite = Part<UISprite>("Name Frame");
		return go;
	});

	/// <summary>
	/// Places an enemy-tagged boss with a 4-unit trigger and a score value of 500. The optional
	/// setup runs inside the placement callback, together with the other fields. The returned boss
	/// is the component captured by that callback.
	/// </summary>
	static T BossAt<T>(string name, Vector3 position, int hitPoints, System.Action<T> setup = null) where T : Boss
	{
		T boss = null;
		MissionLevel.Place(name, position, "Enemy", go => {
			MissionLevel.Trigger(go, 4f);
			boss = go.AddComponent<T>();
			boss.mobName = name;
			boss.currentHitPoint = hitPoints;
			boss.scoreValue = 500;
			setup?.Invoke(boss);
		});
		return boss;
	}

	/// <summary>
	/// The bar is looked up again on each call, so a null result means no LifeBarHUD is under the
	/// table at that moment.
	/// </summary>
	static LifeBarHUD Bar() => HUDController.Instance.topLeftTable.GetComponentInChildren<LifeBarHUD>();

	[Fact]
	public void Boss_EngagedAtItsNode_ShowsALifeBar_TurnsDesperateThenOverloads_AndReportsItsFightTime()
	{
		GameObject drone = MissionLevel.Start();
		MissionLevel.Settle();
		// At x = 1000 the boss is far from the drone, so only the node placed below engages it; a
		// second later it is still Idle and has no bar.
		Boss boss = BossAt<Boss>("Mothership", new Vector3(1000f, 0f, 0f), 100, b => {
			b.secondsToOverload = 125f;
			b.lifeBarHudPrefab = LifeBarPrefab();
		});
		Engine.Run(1f);
		Assert.Equal(Boss.FightMode.Idle, boss.GetFightMode());
		Assert.Null(Bar());

		// The node sits on the boundaries' proximity trigger, and its encounter action names this
		// boss.
		MissionLevel.Place("Boss Node", BoundariesController.Instance.proximityTrigger.position, null, go => {
			MissionLevel.Trigger(go, 1f);
			go.AddComponent<BossNodeController>().bossEncounterAction = new BossEncounterAction { boss = boss };
		});
		Engine.Run(0.5f);
		Assert.Equal(Boss.FightMode.Engaged, boss.GetFightMode());
		LifeBarHUD bar = Bar();
		Assert.Equal("MOTHERSHIP", bar.destructibleNameLabel.text);
		// The 125-second overload clock has run for under a second, so 124 whole seconds remain,
		// shown as 02:04.
		Assert.Equal("02:04", bar.countdownLabel.text);

		// 80 of 100 hit points are gone: the slider shows 20 / 100 = 0.2, and the boss turns
		// AbouToDie.
		EnemyTests.Hit(boss.gameObject, 80);
		Engine.Step();
		Assert.Equal(Boss.FightMode.AbouToDie, boss.GetFightMode());
		Assert.Equal(0.2f, bar.vitalBar.sliderValue, 3);
		// The fight has already run over half a second, so with a 2-second limit the countdown
		// runs out within the next 1.6 seconds.
		boss.secondsToOverload = 2f;
		Engine.Run(1.6f);
		Assert.Equal(Boss.FightMode.Overloaded, boss.GetFightMode());
		Assert.Equal("00:00", bar.countdownLabel.text);

		// The last 20 points kill the boss; the recorded fight time of 2 to 2.3 seconds matches
		// the time since it engaged.
		EnemyTests.Hit(boss.gameObject, 20);
		Engine.Step();
		Assert.InRange(MissionLevel.Stat.BossFightElapsedTime, 2f, 2.3f);
		Assert.Null(Bar());
		Assert.Equal(1, MissionLevel.Stat.GetMobStat("Mothership").killCount);
	}

	[Fact]
	public void Scorpion_ArmsItsWeaponsByFightMode_TakesItsPartsExplosions_AndFiresItsDestructionNode()
	{
		GameObject drone = MissionLevel.Start();
		MissionLevel.Settle();
		// Mounts a cannon at the ship's centre whose shots carry the given damager code, so Shots
		// can count each weapon group apart.
		AdvancedCannon Gun(GameObject ship, string code)
		{
			GameObject g = new GameObject(code);
			g.transform.parent = ship.transform;
			g.transform.localPosition = Vector3.zero;
			AdvancedCannon c = g.AddComponent<AdvancedCannon>();
			c.ammunition = WeaponTests.Shot<Ammo>(code, 1, "EnemyAmmo");
			c.barrels = new[] { g.transform };
			c.fireSequenceRate = 0.5f;
			return c;
		}
		EnemyShipPart tail = null;
		TimeKeeperNodeController after = null;
		Scorpion scorpion = BossAt<Scorpion>("Scorpion", new Vector3(1000f, 0f, 0f), 100, s => {
			// The main and secondary groups hold one gun each and the primary group none; the
			// asserts show main firing once engaged and secondary from AbouToDie on.
			ScorpionAWS aws = s.gameObject.AddComponent<ScorpionAWS>();
			aws.mainWeapons = new AdvancedWeapon[] { Gun(s.gameObject, "DMG-MAIN") };
			aws.primaryWeapons = new AdvancedWeapon[0];
			aws.secondaryWeapons = new AdvancedWeapon[] { Gun(s.gameObject, "DMG-SECONDARY") };
			// The tail is its own enemy-tagged part, 20 units off the ship's centre, with 50 hit
			// points and a link back to the ship.
			GameObject part = new GameObject("Tail");
			part.tag = "Enemy";
			part.transform.parent = s.transform;
			part.transform.localPosition = new Vector3(20f, 0f, 0f);
			part.AddComponent<CapsuleCollider>().isTrigger = true;
			part.AddComponent<DropSystem>();
			tail = part.AddComponent<EnemyShipPart>();
			tail.battleShip = s;
			tail.mobName = "Scorpion Tail";
			tail.currentHitPoint = 50;
			// The destruction node is a time keeper with one comm event at 10 seconds; only
			// whether it starts running is checked.
			s.destructionEventNode = after = MissionLevel.Keeper<TimeKeeperNodeController>(new GameObject("After Scorpion"));
			after.commEventsList.Add(new TimedCommEvent { fireAt = 10f, commAction = new CommAction() });
		});
		int Shots(string code) => Object.FindObjectsOfType<Ammo>().Count(a => a.damagerCode == code);
		Engine.Run(1f);
		// After a second the scorpion exists, but neither group fires before EngageCombat.
		Assert.Equal(0, Shots("DMG-MAIN") + Shots("DMG-SECONDARY"));
		scorpion.EngageCombat();
		Engine.Run(1f);
		Assert.True(Shots("DMG-MAIN") > 0);
		Assert.Equal(0, Shots("DMG-SECONDARY"));

		// Destroying the tail costs the ship 5 of its 100 points, leaving 95. The next 80 points
		// leave 15 and AbouToDie, and the final 20 destroy it.
		EnemyTests.Hit(tail.gameObject, 50);
		Engine.Step();
		Assert.False(tail);
		Assert.Equal(95f, scorpion.GetHullIntegrity());
		EnemyTests.Hit(scorpion.gameObject, 80);
		Engine.Run(1f);
		Assert.Equal(Boss.FightMode.AbouToDie, scorpion.GetFightMode());
		Assert.True(Shots("DMG-SECONDARY") > 0);

		Assert.False(after.IsRunning);
		EnemyTests.Hit(scorpion.gameObject, 20);
		Engine.Step();
		Assert.False(scorpion);
		Assert.True(after.IsRunning);
		Assert.Equal(1, MissionLevel.Stat.GetMobStat("Scorpion").killCount);
	}

	[Fact]
	public void BossLaunchedFromItsNode_IsMarkedLaunched_ShakesTheCamera_AndEngagesOnArrival()
	{
		GameObject drone = MissionLevel.Start();
		MissionLevel.Settle();
		GameObject prefab = Engine.Prefab(() => {
			GameObject go = new GameObject("Gate Boss");
			go.AddComponent<Boss>().mobName = "Gate Boss";
			go.AddComponent<BossFXController>();
			return go;
		});
		Vector3 node = BoundariesController.Instance.proximityTrigger.position;
		MissionLevel.Place("Launch Node", node, null, go => {
			go.AddComponent<SpawnNodeController>().spawnAction = new SpawnAction {
				spawnPrefab = prefab, overrideMovementSpeed = true, movementSpeed = 16f };
			LaunchNodeController launch = go.AddComponent<LaunchNodeController>();
			launch.enemyType = LaunchNodeController.EnemyType.Boss;
			GameObject wp = new GameObject("Waypoint");
			wp.transform.position = node + new Vector3(0f, 0f, -20f);
			launch.launchWaypoints = new[] { wp.transform };
		});
		Transform cam = Camera.main.transform;
		Vector3 still = cam.localPosition;
		Boss boss = null;
		// The spawn node creates the boss from the prefab; RunUntil captures it as soon as one
		// exists, within one second.
		Assert.True(Engine.RunUntil(() => (boss = Object.FindObjectOfType<Boss>()) != null, 1f));
		Engine.Step();
		Assert.True(MissionLevel.Stat.BossLaunched);
		// One step after the launch the camera has left its resting local position.
		Assert.NotEqual(still, cam.localPosition);
		Assert.Equal(Boss.FightMode.Idle, boss.GetFightMode());
		// 20 units at 1.25 x 16 per second: one second along the launch path.
		Assert.True(Engine.RunUntil(() => boss.GetFightMode() == Boss.FightMode.Engaged, 1.5f));
		// On turning Engaged the boss stands within half a unit of the waypoint 20 units behind
		// the node along z.
		Assert.True((boss.transform.position - (node + new Vector3(0f, 0f, -20f))).magnitude < 0.5f);
		Engine.Run(0.5f);
		// Half a second later the camera is back exactly at rest, so the shake ends without any
		// call from the test.
		Assert.Equal(still, cam.localPosition);
	}
}
