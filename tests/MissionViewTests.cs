/*
 * Tests of what the player sees during a mission: shield ring colours and the life percentage on
 * the HUD, the comm box's message sequence, the space camera's turning under speed nodes and
 * pause, and the blink of a newly spawned drone. Each test starts a mission level with
 * MissionLevel.Start and usually lets it settle. It then fires shots or actions and advances
 * frames with Engine.Step, Run or RunUntil before each assertion, so the frame count between an
 * event and its check matters.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>What the player sees of the mission: the HUD, the space camera, the drone's blink.</summary>
public class MissionViewTests
{
	/// <summary>
	/// Spawns a copy of an enemy-ammo shot at the given point and calls Fly(0f) on it, so the next
	/// Engine.Step resolves its hit at that spot.
	/// </summary>
	static void EnemyShot(Vector3 at, int damage) =>
		((GameObject)Object.Instantiate(WeaponTests.Shot<Ammo>("DMG-ENEMY", damage, "EnemyAmmo"), at, Quaternion.identity)).GetComponent<Ammo>().Fly(0f);

	[Fact]
	public void Hud_ShowsTheShieldRingsWearDown_TheLifeLeft_AndRebuildsTheButtonsForTheNextDrone()
	{
		// The one nova cannon round set here is what the rebuilt HUD button shows as "1" at the
		// end of the test.
		GameObject drone = MissionLevel.Start(config => { config.activateShield = true; config.novaCannon = 1; });
		HUDController hud = HUDController.Instance;
		// Reads the rings small, medium, large; the asserts below show the large ring turning
		// white first.
		Color[] Rings() => new[] { hud.shieldSmallRing.color, hud.shieldMediumRing.color, hud.shieldLargeRing.color };
		Assert.Equal(new[] { Color.cyan, Color.cyan, Color.cyan }, Rings());
		MissionLevel.Settle();
		// The shield's sphere reaches past the hull, so a shot at its edge meets the shield alone.
		ForceShield shield = drone.GetComponentInChildren<ForceShield>();
		shield.GetComponent<SphereCollider>().radius = 4f;
		// 3.5 units out lies inside the 4-unit shield sphere.
		Vector3 edge = drone.transform.position + new Vector3(3.5f, 0f, 0f);
		EnemyShot(edge, 10);
		Engine.Step();
		// Each 10-damage shot whitens one ring, from the large one inwards, until all three are
		// white after the third.
		Assert.Equal(new[] { Color.cyan, Color.cyan, Color.white }, Rings());
		EnemyShot(edge, 10);
		Engine.Step();
		Assert.Equal(new[] { Color.cyan, Color.white, Color.white }, Rings());
		EnemyShot(edge, 10);
		Engine.Step();
		Assert.Equal(new[] { Color.white, Color.white, Color.white }, Rings());
		// The hull is still untouched, because the shield took all three shots.
		Assert.Equal("100 %", hud.droneLifePercent.text);
		// Once all rings are white, a fourth edge shot leaves the shield's hit points unchanged.
		int left = shield.currentHitPoint;
		EnemyShot(edge, 10);
		Engine.Step();
		Assert.Equal(left, shield.currentHitPoint);

		// A shot at the drone's centre reaches the hull: 45 damage shows 55 %, and 60 more, past
		// what is left, shows 0 % rather than a negative figure.
		EnemyShot(drone.transform.position, 45);
		Engine.Step();
		Assert.Equal("55 %", hud.droneLifePercent.text);
		EnemyShot(drone.transform.position, 60);
		Engine.Step();
		Assert.Equal("0 %", hud.droneLifePercent.text);
		// One frame after the drone is lost, the special weapon buttons are gone from the HUD.
		Engine.Step();
		Assert.Empty(hud.GetComponentsInChildren<SpecialWeaponButton>());
		// The replacement drone must arrive within 1.5 seconds; one frame later the HUD reads full
		// life and has two buttons again.
		Assert.True(Engine.RunUntil(() => MissionLevel.Drone != null, 1.5f));
		Engine.Step();
		Assert.Equal("100 %", hud.droneLifePercent.text);
		Assert.Equal(2, hud.GetComponentsInChildren<SpecialWeaponButton>().Length);
		Assert.Equal("1", hud.specialButtonPods[0].GetComponentInChildren<SpecialWeaponButton>().roundsLeft.text);
	}

	[Fact]
	public void CommBox_ShowsItsMessagesOneAfterAnother_ThenHides()
	{
		// Messages shown one per second: the box opens as soon as the action fires, the first text
		// appears a frame later, the second after one second, and the box hides within about one
		// more second.
		MissionLevel.Start();
		MissionLevel.Settle();
		CommBoxController box = HUDController.Instance.regularCommBoxController;
		new CommAction { portraitName = "portrait_owl", displayTimePerMessage = 1f,
			commMessages = { new CommMessage { Message = "One" }, new CommMessage { Message = "Two" } } }.FireAction();
		Assert.True(box.gameObject.activeSelf);
		Engine.Step();
		Assert.Equal("One", box.label.text);
		Engine.Run(1f);
		Assert.Equal("Two", box.label.text);
		Assert.True(box.gameObject.activeSelf);
		Assert.True(Engine.RunUntil(() => !box.gameObject.activeSelf, 1.1f));
	}

	[Fact]
	public void SpaceCamera_TurnsWhileFlying_HaltsAtAStopNodeAndWhilePaused_AndTheNewDroneBlinksBackVisible()
	{
		GameObject drone = MissionLevel.Start();
		SpaceCameraMovement sky = null;
		// A camera turning at speed 10 should pitch about -10 degrees after one second of flight.
		MissionLevel.Place("Space Camera", Vector3.zero, null, go => (sky = go.AddComponent<SpaceCameraMovement>()).rotationSpeed = 10f);
		Engine.Run(1f);
		// Maps euler x from 0..360 into -180..180, e.g. 350 gives (530 % 360) - 180 = -10.
		float Pitch() => (sky.transform.eulerAngles.x + 180f) % 360f - 180f;
		Assert.InRange(Pitch(), -10.5f, -9.5f);

		// The stop node sits on the proximity trigger, so it fires on the next frame and freezes
		// both the game box and the camera.
		MissionLevel.Place("Stop Node", BoundariesController.Instance.proximityTrigger.position, null, go => {
			MissionLevel.Trigger(go, 1f);
			go.AddComponent<SpeedNodeController>().missionSpeedAction = new MissionSpeedAction {
				speedToApply = GameBoxMovement.GameSpeed.Stop, controlSpaceCamera = true };
		});
		Engine.Step();
		float stopped = Pitch();
		Engine.Run(1f);
		Assert.Equal(stopped, Pitch());
		Assert.Equal(GameBoxMovement.GameSpeed.Stop, GameBoxMovement.Instance.MovementSpeed);
		// Normal speed is restored but the game is paused at once, so the pitch must not move
		// until Resume, after which one second adds about another -10 degrees.
		new MissionSpeedAction { speedToApply = GameBoxMovement.GameSpeed.Normal, controlSpaceCamera = true }.FireAction();
		GameController.Pause();
		Engine.Run(1f);
		Assert.Equal(stopped, Pitch());
		GameController.Resume();
		Engine.Run(1f);
		Assert.InRange(Pitch(), stopped - 10.5f, stopped - 9.5f);

		// Gives the drone prefab a renderer, so the respawned drone has a Renderer whose enabled
		// flag can be sampled.
		DroneSpawnController.Instance.dronePrefab.AddComponent<MeshRenderer>();
		MissionLevel.Settle();
		MissionLevel.Crash();
		Assert.True(Engine.RunUntil(() => MissionLevel.Drone != null, 1.5f));
		Renderer hull = MissionLevel.Drone.GetComponent<Renderer>();
		List<bool> shown = new List<bool>();
		// The predicate always returns false, so this records the hull's visibility once per frame
		// for the full 2.2 seconds; the drone must be hidden at least once and visible and
		// collidable at the end.
		Engine.RunUntil(() => { shown.Add(hull.enabled); return false; }, 2.2f);
		Assert.Contains(false, shown);
		Assert.True(hull.enabled);
		Assert.True(MissionLevel.Drone.GetComponent<Collider>().enabled);
	}
}
