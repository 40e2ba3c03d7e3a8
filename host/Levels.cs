/*
 * Builds every level and prefab the game's scripts look up as plain GameObjects, wiring their
 * inspector fields in code. Register builds the prefabs into static fields first, then hands each
 * level name a builder that Engine calls on load; the builders copy those fields into components,
 * so the prefabs must exist before any level is built. Each level builder first places the shared
 * main game controller, then builds its objects with the small helpers at the end (Obj, Label,
 * Sprite, Button, Panel, Group). Mission levels add trigger nodes at fixed world z positions along
 * the mission.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The levels Unity would load from scene files, assembled in code with only the objects and inspector
/// fields the scripts look up (no art): the main screen, the mission levels (loadout, HUD, game box, trigger
/// nodes, summary) and the control room ("Game Screen") with the medal case. Register() also registers
/// the project's "_Main Game Controller" prefab for Resources.Load; every level places it once.
/// </summary>
public static class Levels {

	/// <summary>
	/// Level name that Register binds to BuildMainScreen and that the shared controller is loaded
	/// into first.
	/// </summary>
	public const string MainScreen = "Main Screen";
	/// <summary>
	/// Level name of the control room, loaded by the Continue button and by the summary's control
	/// room button.
	/// </summary>
	public const string GameScreen = "Game Screen";
	/// <summary>
	/// Weapon codes shared by the HUD's special button configs and the drone's missile launcher and
	/// nova cannon; each pair must stay identical for a button to match its weapon.
	/// </summary>
	public const string NovaCode = "FTR_NOVA_CANNON", MissileCode = "FTR_MISSILE_LAUNCHER";
	/// <summary>World z of the trigger nodes (the proximity trigger rides far ahead of the game box).</summary>
	public const float CommAt = 80f, SpawnAt = 110f, SpeedAt = 190f, EndAt = 300f;

	/// <summary>
	/// Prefab handles filled by BuildPrefabs and null until Register runs; the level builders copy
	/// them into component fields.
	/// </summary>
	static GameObject alertBox, drone, forceShield, projectile, laserBolt, missile, novaBlast, enemyShip, explosion, energyCell,
		specialButton, configItem, summaryHeader, killList, achievementItem, medalItem;

	/// <summary>Prefabs and level builders; call after Engine.Reset() (tests) or once at the start.</summary>
	public static void Register() {
		// Registered under the same NAME that PlaceMainGameController passes to Resources.Load and
		// GameObject.Find.
		Engine.RegisterResource(MainGameControllerPrefab.NAME, Engine.Prefab(MainGameControllerPrefab.Build));
		// Runs before any level builder, so every prefab field is set when a level reads it.
		BuildPrefabs();
		Engine.RegisterLevel(MainScreen, BuildMainScreen);
		// The summary's next button goes on to the next mission, so it has a level too (the same layout).
		Engine.RegisterLevel(CampaignAndMissionRepository.CP01_M01, BuildMission);
		// Both mission codes share one builder, so the second mission gets exactly the first one's
		// layout, nodes and timings.
		Engine.RegisterLevel(CampaignAndMissionRepository.CP01_M02, BuildMission);
		Engine.RegisterLevel(GameScreen, BuildGameScreen);
	}

	/// <summary>The kept "_Main Game Controller", placed by the first level loaded.</summary>
	public static void PlaceMainGameController() {
		// The lookup is by name, so the instance is renamed below; otherwise Instantiate's
		// "(Clone)" suffix would make every later level place another copy.
		if (GameObject.Find(MainGameControllerPrefab.NAME) == null) {
			GameObject go = (GameObject)Object.Instantiate(Resources.Load(MainGameControllerPrefab.NAME));
			go.name = MainGameControllerPrefab.NAME;
		}
	}

	public static void BuildMainScreen() {
		PlaceMainGameController();
		// The nameless "UI Root" is made first and becomes the menu's parent.
		GameObject menu = Obj("Main Menu", Obj("UI Root"));
		MainScreenController msc = menu.AddComponent<MainScreenController>();
		GameObject grid = Obj("Buttons", menu);
		msc.buttonGrid = grid.AddComponent<UIGrid>();
		// MenuButton adds UIButtonKeys before the typed component, so each
		// GetComponent<UIButtonKeys> below finds it.
		NewGameButton newGame = MenuButton<NewGameButton>(grid, "1 New Game", "New Game");
		// New Game starts the first mission and gets the alert box prefab for its confirmation.
		newGame.levelToLoad = CampaignAndMissionRepository.CP01_M01;
		newGame.alertBoxPrefab = alertBox;
		msc.newButton = newGame.GetComponent<UIButtonKeys>();
		ContinueGameButton resume = MenuButton<ContinueGameButton>(grid, "2 Continue", "Continue");
		resume.levelToLoad = GameScreen;
		msc.resumeButton = resume.GetComponent<UIButtonKeys>();
		NavigationButton credits = MenuButton<NavigationButton>(grid, "3 Credits", "Credits");
		credits.levelToLoad = "Credits Screen";
		msc.creditsButton = credits.GetComponent<UIButtonKeys>();
		// Full Version and Quit need no setup beyond their UIButtonKeys reference.
		msc.fullVersionButton = MenuButton<FullGameButton>(grid, "4 Full Version", "Full Version").GetComponent<UIButtonKeys>();
		msc.quitButton = MenuButton<QuitButton>(grid, "5 Quit", "Quit").GetComponent<UIButtonKeys>();
	}

	/// <summary>
	/// A mission level, named after its mission: level controller (objectives, pools, drops, drone spawn), the
	/// game box (camera, spawn point, boundaries, proximity trigger), the UI (loadout, HUD, settings, summary)
	/// and the nodes the proximity trigger fires: comm, spawn wave, speed, end.
	/// </summary>
	public static void BuildMission() {
		PlaceMainGameController();
		GameObject level = Obj("Level Controller");
		// The objective component is added before the level controller on the same object.
		level.AddComponent<BasicSurvivalObjective>();
		level.AddComponent<LevelController>();
		PoolController pools = level.AddComponent<PoolController>();
		// Pool codes match the damager codes that Shot gives the projectile and laser bolt;
		// missile and nova shots get no pool here.
		pools.objectsPools.Add(new GameObjectPool { code = "DMG-PROJECTILE", prefab = projectile, initialSize = 20 });
		pools.objectsPools.Add(new GameObjectPool { code = "DMG-LASER", prefab = laserBolt, initialSize = 10 });
		// One drop config: a single energy cell, taken from the prefab's Collectible component.
		level.AddComponent<DropManager>().availableDrops = new List<DropConfig> {
			new DropConfig { drop = energyCell.GetComponent<Collectible>(), available = 1 } };

		GameObject box = Obj("Game Box");
		// The game box carries the camera, spawn point, trigger and boundaries as children, so
		// they all move with it.
		box.AddComponent<GameBoxMovement>().normalSpeed = 10f;
		// Tagged MainCamera so Camera.main finds it; 40 units up and turned 90 degrees about x, it
		// looks straight down the y axis.
		GameObject cam = Obj("Main Camera", box, "MainCamera");
		cam.AddComponent<Camera>();
		cam.transform.localPosition = new Vector3(0f, 40f, 0f);
		cam.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
		GameObject spawnPoint = Obj("Drone Spawn Point", box);
		// The drone spawns 10 units behind the box's centre on z.
		spawnPoint.transform.localPosition = new Vector3(0f, 0f, -10f);
		GameObject trigger = Obj("Proximity Trigger", box, "ProximityTrigger");
		BoxCollider triggerCollider = trigger.AddComponent<BoxCollider>();
		triggerCollider.isTrigger = true;
		// A thin trigger slab 100 wide, 20 high and 1 deep, so nodes anywhere across the play
		// width are hit as it passes.
		triggerCollider.size = new Vector3(100f, 20f, 1f);
		// Each boundary is an empty child at the box's origin; only Left and Right get colliders.
		BoundariesController bounds = Obj("Boundaries", box).AddComponent<BoundariesController>();
		bounds.left = Obj("Left", bounds.gameObject).transform;
		bounds.left.gameObject.AddComponent<BoxCollider>();
		bounds.right = Obj("Right", bounds.gameObject).transform;
		bounds.right.gameObject.AddComponent<BoxCollider>();
		bounds.leftBottom = Obj("Left Bottom", bounds.gameObject).transform;
		bounds.rightBottom = Obj("Right Bottom", bounds.gameObject).transform;
		bounds.top = Obj("Top", bounds.gameObject).transform;
		bounds.bottom = Obj("Bottom", bounds.gameObject).transform;
		// The boundaries controller also gets the proximity trigger's transform.
		bounds.proximityTrigger = trigger.transform;

		DroneSpawnController spawner = level.AddComponent<DroneSpawnController>();
		spawner.dronePrefab = drone;
		spawner.droneHudSpriteName = "hud_fighter_drone";
		spawner.spawnPoint = spawnPoint.transform;
		// autoApplyConfig is off, so this base config (2 energy, 1 projectile cannon) waits for
		// the loadout's accept before it reaches the drone.
		spawner.autoApplyConfig = false;
		spawner.droneConfig = new PowerUpAction { energyAvailable = 2, projectileCannon = 1 };

		// A second "UI Root", separate from the one the main screen builds, holds all of this
		// mission's panels.
		GameObject ui = Obj("UI Root");
		HUDPanelsController panels = ui.AddComponent<HUDPanelsController>();
		// The HUD is built before the loadout; both register their panels on the same
		// HUDPanelsController.
		BuildHud(ui, panels);
		BuildLoadout(ui, panels);
		// Settings and tutorial are empty hidden panels, present only so the panel controller has
		// them.
		panels.settingsDisplayController = Panel(ui, "Settings Panel", false);
		panels.hudTutorialDisplayController = Panel(ui, "Tutorial Panel", false);
		BuildSummary(ui, panels);

		// Node returns the controller, so the new CommAction is assigned and kept in one
		// statement; each message shows for 3 seconds.
		CommAction comm = Node<CommNodeController>("Comm Node", CommAt).commAction = new CommAction();
		comm.displayTimePerMessage = 3f;
		comm.commMessages.Add(new CommMessage { Message = "Owl: Enemy fighters ahead, rookie. Shoot them all." });
		comm.commMessages.Add(new CommMessage { Message = "Owl: Pick up the energy cells they drop." });
		SpawnNodeController spawn = Node<SpawnNodeController>("Spawn Node", SpawnAt);
		// Three ships at spawnRate 0.5, turned 180 degrees to face the drone, moved along an
		// iTween path.
		spawn.spawnAction = new SpawnAction {
			spawnPrefab = enemyShip, spawnNumber = 3, spawnRate = 0.5f, initialRotation = 180f, movementSolution = MovementSolution.iTween };
		// The wave flies straight at the drone along a path given relative to the node.
		iTweenPath path = spawn.gameObject.AddComponent<iTweenPath>();
		path.pathName = "Wave 1";
		path.nodes.Add(Vector3.zero);
		// The path's second point is 120 back on z; taken from the node's z of 110, it ends at z
		// -10.
		path.nodes.Add(new Vector3(0f, 0f, -120f));
		// Passing z 190 switches the game box to double speed.
		Node<SpeedNodeController>("Speed Node", SpeedAt).missionSpeedAction = new MissionSpeedAction { speedToApply = GameBoxMovement.GameSpeed.Double };
		// The end node at z 300 finishes the mission, which opens the summary.
		Node<EndNodeController>("End Node", EndAt).missionEndAction = new MissionEndAction();
	}

	/// <summary>
	/// The HUD panel is built shown; every label and sprite the HUD controller writes sits under
	/// it.
	/// </summary>
	static void BuildHud(GameObject ui, HUDPanelsController panels) {
		HUDController hud = Obj("HUD", ui).AddComponent<HUDController>();
		UIDisplayController panel = Panel(hud.gameObject, "Drone HUD", true);
		panels.hudDisplayController = panel;
		GameObject p = panel.gameObject;
		hud.drone = Sprite(p, "Drone Icon");
		hud.droneLifePercent = Label(p, "Drone Life");
		hud.missionScore = Label(p, "Score");
		hud.dronesAvailable = Label(p, "Drones Available");
		hud.shieldSmallRing = Sprite(p, "Shield Small Ring");
		hud.shieldMediumRing = Sprite(p, "Shield Medium Ring");
		hud.shieldLargeRing = Sprite(p, "Shield Large Ring");
		// Two comm boxes, both inactive until the HUD uses them.
		hud.regularCommBoxController = CommBox(p, "Comm Box");
		hud.timedCommBoxController = CommBox(p, "Timed Comm Box");
		hud.missionObjectivePod = Obj("Mission Objective Pod", p);
		hud.topLeftTable = Obj("Top Left Table", p);
		hud.topLeftTable.AddComponent<UITable>();
		hud.specialWeaponButtonPrefab = specialButton;
		// Sprite names per special weapon, keyed by the same codes set on the drone's launcher and
		// nova cannon.
		hud.specialWeaponButtonConfigs = new[] {
			new SpecialWeaponButtonConfig { weaponCode = NovaCode, inactiveButtonSpriteName = "btn_nova_off", activeButtonSpriteName = "btn_nova_on" },
			new SpecialWeaponButtonConfig { weaponCode = MissileCode, inactiveButtonSpriteName = "btn_missile_off", activeButtonSpriteName = "btn_missile_on" } };
		// Three empty pods where the HUD places its special weapon buttons.
		hud.specialButtonPods = new[] { Obj("Special Pod 1", p), Obj("Special Pod 2", p), Obj("Special Pod 3", p) };
	}

	/// <summary>
	/// The loadout panel is built shown, so it opens with the mission; its rows are configItem
	/// instances placed under the config table.
	/// </summary>
	static void BuildLoadout(GameObject ui, HUDPanelsController panels) {
		UIDisplayController panel = Panel(ui, "Drone Config Panel", true);
		panels.configDisplayController = panel;
		GameObject p = panel.gameObject;
		DroneConfigController config = p.AddComponent<DroneConfigController>();
		config.droneConfigUI = p;
		config.droneSprite = Sprite(p, "Drone Sprite");
		config.energyAvailableLabel = Label(p, "Energy Available");
		config.scienceAvailableLabel = Label(p, "Science Available");
		config.configTable = Obj("Config Table", p).AddComponent<UITable>();
		config.droneConfigItemPrefab = configItem;
		GameObject popup = Obj("Upgrade Popup", p);
		UpgradePopupController upgrade = popup.AddComponent<UpgradePopupController>();
		upgrade.equipSprite = Sprite(popup, "Icon");
		upgrade.equipName = Label(popup, "Name");
		upgrade.equipCurrentLevelValue = Label(popup, "Level");
		upgrade.upgradeCost = Label(popup, "Cost");
		upgrade.upgradeButton = Button(popup, "Upgrade Button", "Upgrade");
		// The upgrade popup lives inside the loadout panel and is handed to the config controller.
		config.upgradePopupController = upgrade;
		// Accept and Abort carry no handler; a click must reach the panel as OnClickAccept or
		// OnClickAbort, which is how Program sends it.
		Button(p, "Accept Button", "Accept");
		Button(p, "Abort Button", "Abort");
	}

	static void BuildSummary(GameObject ui, HUDPanelsController panels) {
		SummaryController summary = Obj("Summary", ui).AddComponent<SummaryController>();
		// The summary panel starts hidden, and its three data groups start at scale 0.
		UIDisplayController panel = Panel(summary.gameObject, "Summary Panel", false);
		panels.summaryDisplayController = panel;
		summary.summaryUI = panel.gameObject;
		// Group returns the tween, so the scale tween itself is what the navigation button gets.
		TweenScale data = Group(panel.gameObject, "Summary Data");
		summary.title = Label(data.gameObject, "Title");
		summary.subtitle = Label(data.gameObject, "Subtitle");
		summary.score = Label(data.gameObject, "Score");
		summary.wingMedal1 = Sprite(data.gameObject, "Wing 1");
		summary.wingMedal2 = Sprite(data.gameObject, "Wing 2");
		summary.wingMedal3 = Sprite(data.gameObject, "Wing 3");
		summary.summaryTable = Obj("Summary Table", data.gameObject);
		summary.summaryTable.AddComponent<UITable>();
		TweenScale promotion = Group(panel.gameObject, "Promotion Data");
		summary.newRankBadgeSprite = Sprite(promotion.gameObject, "Rank Badge");
		summary.newRankName = Label(promotion.gameObject, "Rank Name");
		summary.newRankDescription = Label(promotion.gameObject, "Rank Description");
		TweenScale medal = Group(panel.gameObject, "Medal Data");
		summary.wonMedalSprite = Sprite(medal.gameObject, "Medal Icon");
		summary.wonMedalName = Label(medal.gameObject, "Medal Name");
		summary.wonMedalDescription = Label(medal.gameObject, "Medal Description");
		summary.summaryHeaderPrefab = summaryHeader;
		summary.killListPrefab = killList;
		summary.achievementListPrefab = achievementItem;

		// The next button drives the three group tweens and holds a control room button that loads
		// GameScreen.
		UIButton next = Button(panel.gameObject, "Next Button", "Next");
		SummaryNavigationButton nav = next.gameObject.AddComponent<SummaryNavigationButton>();
		nav.summaryDataTween = data;
		nav.promotionDataTween = promotion;
		nav.medalDataTween = medal;
		nav.nextBtn = next;
		nav.controlRoomBtn = Button(panel.gameObject, "Control Room Button", "Control Room");
		nav.controlRoomBtn.gameObject.AddComponent<NavigationButton>().levelToLoad = GameScreen;
		summary.outButton = nav;
		// Retry is a plain button plus a RetryButton component.
		summary.retryButton = Button(panel.gameObject, "Retry Button", "Retry").gameObject.AddComponent<RetryButton>();
	}

	/// <summary>The control room: here only its medal case.</summary>
	public static void BuildGameScreen() {
		// The control room holds only the medal case, whose rows are medalItem instances placed
		// under the table.
		PlaceMainGameController();
		GameObject medals = Obj("Medal Case", Obj("UI Root"));
		MedalCaseDataController medalCase = medals.AddComponent<MedalCaseDataController>();
		medalCase.table = Obj("Medal Table", medals);
		medalCase.table.AddComponent<UITable>();
		medalCase.medalDetailItemPrefab = medalItem;
	}

	/// <summary>
	/// The lambdas read static fields such as explosion, energyCell, projectile and forceShield,
	/// each assigned earlier in this method than the prefab that uses it.
	/// </summary>
	static void BuildPrefabs() {
		// The alert box's Yes and Cancel buttons carry no handler; Program sends OnYes to the
		// alert object itself.
		alertBox = Engine.Prefab(() => {
			GameObject go = Obj("Alert Box");
			AlertBoxController alert = go.AddComponent<AlertBoxController>();
			alert.textLabel = Label(go, "Text");
			Button(go, "Yes Button", "Yes");
			Button(go, "Cancel Button", "Cancel");
			return go;
		});
		// Damage per shot: projectile 1, laser bolt 2, missile 4, nova blast 50.
		projectile = Engine.Prefab(() => Shot<Ammo>("Projectile", "DMG-PROJECTILE", 1));
		laserBolt = Engine.Prefab(() => Shot<Ammo>("Laser Bolt", "DMG-LASER", 2));
		missile = Engine.Prefab(() => Shot<Missile>("Missile", "DMG-MISSILE", 4));
		novaBlast = Engine.Prefab(() => {
			GameObject go = Shot<Ammo>("Nova Blast", "DMG-NOVA", 50);
			// Shot tags every shot PlayerAmmo; the nova blast goes back to Untagged.
			go.tag = "Untagged";
			return go;
		});
		explosion = Engine.Prefab(() => {
			GameObject go = Obj("Explosion");
			// Explosions last 1 second.
			go.AddComponent<FXController>().lifeTime = 1f;
			return go;
		});
		energyCell = Engine.Prefab(() => {
			// Tagged MissionItem, with a 4-unit trigger cube for pickup.
			GameObject go = Obj("Energy Cell", null, "MissionItem");
			BoxCollider c = go.AddComponent<BoxCollider>();
			c.isTrigger = true;
			c.size = new Vector3(4f, 4f, 4f);
			MissionItem item = go.AddComponent<MissionItem>();
			item.code = "ENERGY_CELL";
			item.itemName = "Energy Cell";
			return go;
		});
		// Tagged Enemy, which the missile launcher's targetTag matches; worth 100 score, 2 hit
		// points, explosion on death, self-destruct timer 15.
		enemyShip = Engine.Prefab(() => {
			GameObject go = Obj("Alien Fighter", null, "Enemy");
			BoxCollider c = go.AddComponent<BoxCollider>();
			c.isTrigger = true;
			c.size = new Vector3(4f, 2f, 4f);
			EnemyShip ship = go.AddComponent<EnemyShip>();
			ship.mobName = "Alien Fighter";
			ship.scoreValue = 100;
			ship.mobType = Destructible.MobType.Ship;
			ship.currentHitPoint = 2;
			ship.destructionFX = explosion;
			ship.autoDestructTimer = 15f;
			// A 99 chance per ship to drop an energy cell, sharing the prefab the drop manager
			// lists.
			go.AddComponent<DropSystem>().dropChances.Add(new DropChance { chance = 99f, collectiblePrefab = energyCell });
			go.AddComponent<EnemyShipMovement>().movementSpeed = 6f;
			return go;
		});
		forceShield = Engine.Prefab(() => {
			GameObject go = Obj("Force Shield");
			// The shield's trigger sphere; EquipmentSystem gets this prefab in BuildDrone.
			go.AddComponent<SphereCollider>().isTrigger = true;
			go.AddComponent<ForceShield>().mobName = "Force Shield";
			return go;
		});
		drone = Engine.Prefab(BuildDrone);
		specialButton = Engine.Prefab(() => {
			GameObject go = Obj("Special Weapon Button");
			SpecialWeaponButton button = go.AddComponent<SpecialWeaponButton>();
			// Icon sprites, level label and rounds label are filled in by the HUD per weapon.
			button.inactiveIconLocation = Sprite(go, "Inactive Icon");
			button.activeIconLocation = Sprite(go, "Active Icon");
			button.upgradeLevel = Label(go, "Upgrade Level");
			button.roundsLeft = Label(go, "Rounds Left");
			return go;
		});
		configItem = Engine.Prefab(() => {
			GameObject go = Obj("Drone Config Item");
			DroneConfigItem item = go.AddComponent<DroneConfigItem>();
			item.equipmentSprite = Sprite(go, "Icon");
			item.equipmentName = Label(go, "Name");
			// Five level boxes, named "Level 1" to "Level 5".
			item.levelSprites = new UISprite[5];
			for (int i = 0; i < 5; i++) {
				item.levelSprites[i] = Sprite(go, "Level " + (i + 1));
			}
			// Ui.Row tells the boxes apart only by these colours, reading green as base, cyan as
			// energized and red as locked, and any other, gray included, as empty.
			item.noEnergyColor = Color.gray;
			item.minimumEnergyColor = Color.green;
			item.energizedColor = Color.cyan;
			item.lockedColor = Color.red;
			item.downgradeButton = Button(go, "Remove Button", "-");
			item.upgradeButton = Button(go, "Add Button", "+");
			return go;
		});
		// Header and kill list are the same single-label layout.
		summaryHeader = Engine.Prefab(() => LabelItem("Summary Header"));
		killList = Engine.Prefab(() => LabelItem("Kill List"));
		achievementItem = Engine.Prefab(() => {
			GameObject go = Obj("Achievement Item");
			SummaryAchievementItem item = go.AddComponent<SummaryAchievementItem>();
			item.achievSprite = Sprite(go, "Icon");
			item.achievNameLabel = Label(go, "Name");
			item.achievDescriptionLabel = Label(go, "Description");
			// Yellow marks achieved items, gray the rest.
			item.achievedColor = Color.yellow;
			item.unachievedColor = Color.gray;
			return go;
		});
		medalItem = Engine.Prefab(() => {
			GameObject go = Obj("Medal Item");
			MedalDetailItem item = go.AddComponent<MedalDetailItem>();
			item.medalIcon = Sprite(go, "Icon");
			item.itemTitle = Label(go, "Name");
			item.itemText = Label(go, "Description");
			return go;
		});
	}

	/// <summary>
	/// "Fighter Drone" (DroneConfigController keys its extra rows on the prefab's name): hull, weapon system with two
	/// projectile cannons, the drone laser cannon, the drone missile launcher and the nova cannon (the last two special weapons), cargo bay, equipment (the loadout's shield) and input controls.
	/// </summary>
	static GameObject BuildDrone() {
		// Tagged Player; the box collider is not a trigger, unlike the shots and pickups.
		GameObject go = Obj("Fighter Drone", null, "Player");
		go.AddComponent<BoxCollider>().size = new Vector3(3f, 2f, 3f);
		Drone hull = go.AddComponent<Drone>();
		hull.mobName = "Fighter Drone";
		hull.mobType = Destructible.MobType.Player;
		go.AddComponent<FighterWeaponSystem>();
		go.AddComponent<CargoBaySystem>();
		go.AddComponent<DroneControls>();
		go.AddComponent<EquipmentSystem>().shieldPrefab = forceShield;
		// Twin cannons sit at x -1 and +1, the laser at the centre, all 1.5 ahead; the empty
		// material arrays give the cannons no upgrade ammo materials.
		Gun<ProjectileCannon>(go, "Projectile Cannon L", -1f, "FTR_PROJECTILE_CANNON", projectile, 0.3f).upgradeAmmoMaterials = new Material[0];
		Gun<ProjectileCannon>(go, "Projectile Cannon R", 1f, "FTR_PROJECTILE_CANNON", projectile, 0.3f).upgradeAmmoMaterials = new Material[0];
		Gun<DroneLaserCannon>(go, "Laser Cannon", 0f, "FTR_LASER_CANNON", laserBolt, 0.5f).upgradeAmmoMaterials = new Material[0];
		// The launcher goes on special button position 1 and recharges in 3 seconds.
		DroneMissileLauncher launcher = Obj("Missile Launcher", go).AddComponent<DroneMissileLauncher>();
		launcher.weaponCode = MissileCode;
		launcher.ammoPrefab = missile;
		launcher.targetTag = "Enemy";
		launcher.buttonPosition = 1;
		launcher.specialRechargingTime = 3f;
		// The nova cannon sets no button position, only its code, ammo and 3-second recharge.
		BlastCannon nova = Obj("Nova Cannon", go).AddComponent<BlastCannon>();
		nova.weaponCode = NovaCode;
		nova.ammoPrefab = novaBlast;
		nova.specialRechargingTime = 3f;
		return go;
	}

	/// <summary>
	/// Each gun gets its own child object, which is also its barrel, with autofire on and shot
	/// speed 40.
	/// </summary>
	static T Gun<T>(GameObject drone, string name, float x, string code, GameObject ammo, float fireRate) where T : Cannon {
		GameObject go = Obj(name, drone);
		go.transform.localPosition = new Vector3(x, 0f, 1.5f);
		T gun = go.AddComponent<T>();
		gun.weaponCode = code;
		gun.ammoPrefab = ammo;
		gun.fireRate = fireRate;
		gun.currentAmmoMovementSpeed = 40f;
		gun.autofire = true;
		gun.barrel = go.transform;
		return gun;
	}

	/// <summary>
	/// Player shots: tagged PlayerAmmo with a trigger box, the damager code and the damage.
	/// </summary>
	static GameObject Shot<T>(string name, string code, int damage) where T : Ammo {
		GameObject go = Obj(name, null, "PlayerAmmo");
		go.AddComponent<BoxCollider>().isTrigger = true;
		T ammo = go.AddComponent<T>();
		ammo.damagerCode = code;
		ammo.damage = damage;
		return go;
	}

	/// <summary>
	/// A bare object with one empty child label named "Label".
	/// </summary>
	static GameObject LabelItem(string name) {
		GameObject go = Obj(name);
		Label(go, "Label");
		return go;
	}

	/// <summary>
	/// Nodes have no parent, so the z is a world position; the plain box collider is what the
	/// proximity trigger meets.
	/// </summary>
	static T Node<T>(string name, float z) where T : Component {
		GameObject go = Obj(name);
		go.transform.position = new Vector3(0f, 0f, z);
		go.AddComponent<BoxCollider>();
		return go.AddComponent<T>();
	}

	/// <summary>
	/// A menu button: UIButton with its label, then UIButtonKeys, then the typed component, which
	/// is returned.
	/// </summary>
	static T MenuButton<T>(GameObject grid, string name, string text) where T : Component {
		GameObject go = Button(grid, name, text).gameObject;
		go.AddComponent<UIButtonKeys>();
		return go.AddComponent<T>();
	}

	static CommBoxController CommBox(GameObject parent, string name) {
		GameObject go = Obj(name, parent);
		CommBoxController box = go.AddComponent<CommBoxController>();
		box.portraitSprite = Sprite(go, "Portrait");
		box.label = Label(go, "Message");
		// Deactivated after wiring, so the HUD's fields still point at its portrait and message.
		go.SetActive(false);
		return box;
	}

	/// <summary>
	/// A sliding panel: its position tween (built still) calls back OnTweenCallback, which deactivates a hidden panel.
	/// </summary>
	static UIDisplayController Panel(GameObject parent, string name, bool shown) {
		GameObject go = Obj(name, parent);
		UIDisplayController panel = go.AddComponent<UIDisplayController>();
		TweenPosition tween = go.AddComponent<TweenPosition>();
		// Disabled so the slide does not play on creation; from -800 on y, a quarter second long.
		tween.enabled = false;
		tween.duration = 0.25f;
		tween.from = new Vector3(0f, -800f, 0f);
		tween.eventReceiver = go;
		// When the tween finishes, it sends OnTweenCallback to the panel's own object.
		tween.callWhenFinished = "OnTweenCallback";
		panel.positionTweens = new[] { tween };
		// Active state follows shown: HUD and loadout start visible, summary, settings and
		// tutorial hidden.
		go.SetActive(shown);
		return panel;
	}

	/// <summary>A part of a panel that a scale tween shows (scale 1) or hides (scale 0).</summary>
	static TweenScale Group(GameObject parent, string name) {
		GameObject go = Obj(name, parent);
		// At scale 0 the group is invisible, and Ui.Walk skips it and everything under it until
		// the tween grows it.
		go.transform.localScale = Vector3.zero;
		TweenScale tween = go.AddComponent<TweenScale>();
		tween.enabled = false;
		tween.duration = 0.25f;
		tween.from = Vector3.zero;
		return tween;
	}

	static UIButton Button(GameObject parent, string name, string text) {
		GameObject go = Obj(name, parent);
		// The caption is a child label named "Label", which Ui.Text reads as the button's name.
		Label(go, "Label", text);
		return go.AddComponent<UIButton>();
	}

	public static UILabel Label(GameObject parent, string name, string text = "") {
		UILabel label = Obj(name, parent).AddComponent<UILabel>();
		// The text defaults to empty, and Ui's printers skip empty labels.
		label.text = text;
		return label;
	}

	public static UISprite Sprite(GameObject parent, string name) {
		return Obj(name, parent).AddComponent<UISprite>();
	}

	public static GameObject Obj(string name, GameObject parent = null, string tag = null) {
		GameObject go = new GameObject(name);
		if (parent != null) {
			// Setting the parent keeps the world pose, so the local position, rotation and scale
			// are reset to put the child at the parent's origin.
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
		}
		if (tag != null) {
			// Unity throws on a tag that is not defined, so each tag used here must exist in the
			// project.
			go.tag = tag;
		}
		return go;
	}
}
