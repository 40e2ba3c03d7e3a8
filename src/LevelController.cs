/*
 * Runs a single mission. Awake loads the mission for the current scene, creates its statistic
 * record and reads the drone count from the difficulty; Start saves, reports analytics and spawns
 * the first drone through a coroutine. During play, other scripts report kills, spawns, boss time
 * and drone loss. Losing a drone either respawns one after a delay with its collider disabled for
 * a short time, or ends the mission as a death two seconds later when none remain. At mission end
 * the game pauses, the statistic is stored and broadcast, achievements, medal and promotion are
 * checked, data is saved and the summary is shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelController : MonoBehaviour {
	
	public static LevelController Instance;

	/// <summary>
	/// Set by the first OnLevelEnd, so later calls such as a second DelayedMissionEnd do nothing.
	/// </summary>
	protected bool hasLevelEndProcessed;
	protected Mission mission;
	protected MissionStatistic missionStatistic;
	protected MissionObjectivesController missionObjectives;
	/// <summary>
	/// The new drone's collider stays off for this long while it blinks.
	/// </summary>
	protected float secondsInvulnerableOnSpawn = 2.0f;
	protected float secondsToNewDroneLink = 1;
	protected GameBoxMovement.GameSpeed gameBoxMovementSpeed;
	protected GameObject drone;
	protected Transform droneTransform;
	protected Drone playerShip;
	public bool HasReachedFinish { get; set; }
	public bool PlayerControlsEnabled { get; set; }
	/// <summary>
	/// Drones left after the current one, decremented on every link including the first; starting
	/// from 3, Start leaves 2, two losses respawn at 1 and 0, and the third loss ends the mission,
	/// giving three drones in all.
	/// </summary>
	protected int dronesAvailable;
	protected Vector3 initialCameraPosition; //we need to store this because a rumble might change it in the middle
	
	//Variables that can be changed by Debug options
	public bool useExpandedView;
	public float debugStartAt;
	public float debugStartHight;
	public GameBoxMovement.GameSpeed debugGameSpeed;
	public GameObject debugUIPrefab;

    private Dictionary<string, int> _inventory = new Dictionary<string, int>();
    public Dictionary<string, int> Inventory { get { return _inventory; } }

    private void Awake() {
		// When a scene is played directly in the editor, this loads the main game controller
		// prefab from Resources so that the singletons used below exist.
		if (Application.isEditor) { 
			if (GameObject.Find("_Main Game Controller") == null) {
				UnityEngine.Object mainGameControllerResource = Resources.Load("_Main Game Controller");
				Object.Instantiate(mainGameControllerResource);
			}
		}

		// The mission is looked up by the loaded scene's name.
		mission = CampaignAndMissionRepository.Instance.GetMission(Application.loadedLevelName);
		missionStatistic = new MissionStatistic(mission);

		missionObjectives = gameObject.GetComponent<MissionObjectivesController>();
		if (missionObjectives == null) {
			Debug.LogWarning("Mission Objective script NOT FOUND!"); 
		}
		dronesAvailable = GameController.Instance.GetNumberOfDronesAvailable(CareerRepository.Instance.GetCareer().DifficultyLevel);
		PlayerControlsEnabled = true;
		Instance = this;
	}

	private void Start() {
		// Restored at every new drone link, undoing any camera shift from a rumble.
		initialCameraPosition = Camera.main.transform.localPosition;
		gameBoxMovementSpeed = GameBoxMovement.Instance.MovementSpeed;

		if (GameController.Instance.debug) {
			Instantiate(debugUIPrefab);
			GameObject gameBox = GameObject.Find("Game Box");
			Vector3 currentLocalPos = gameBox.transform.localPosition;
			Vector3 newLocalPos = new Vector3(currentLocalPos.x, debugStartHight, debugStartAt);
			gameBox.transform.localPosition = newLocalPos;
			// The debug speed is applied 3 seconds later, invoked by method name.
			Invoke("SetDebugSpeed", 3.0f);
		}

		GameController.SaveGameData();

		Analytics.MissionStarted(mission.Name);
		StartCoroutine(ActivateNewDroneLink());
		Messenger.Broadcast("Mission Loaded");
	}

	private void Update() {
		// Adds Time.deltaTime, which is scaled time, on every frame.
		missionStatistic.MissionElapsedTime += Time.deltaTime;
	}
	
	private void SetDebugSpeed() {
		GameBoxMovement.Instance.MovementSpeed = debugGameSpeed;
	}
	
	public void TogglePauseGame() {
		if (GameController.IsPaused()) {
			GameController.Resume();
		} else {
			GameController.Pause();
		}
	}
	
	public void DelayedMissionEnd(float waitTime) {
		// Invoked by method name, so renaming OnLevelEnd would silently stop this call from
		// running.
		Invoke("OnLevelEnd", waitTime);
	}
	
	public void OnLevelEnd() {
		if (!hasLevelEndProcessed) {
			hasLevelEndProcessed = true;
			if (GameController.Instance.debug) {
				PoolController.Instance.Dump();
				DropManager.Instance.Dump();
			}
			// Needs a MissionObjectivesController on the same object; Awake only warns when it is
			// missing.
			if (missionObjectives.IsMissionComplete()) {
				ProcessLevelEnd(true, MissionOverReason.Reason.Success);
			}
			else {
				ProcessLevelEnd(false, MissionOverReason.Reason.ObjectivesIncomplete);
			}
		}
	}

	protected void ProcessLevelEnd(bool isMissionComplete, MissionOverReason.Reason reason) {
		// Pauses first so gameplay stops before the statistic is finalised and stored.
		GameController.Pause();
		if (isMissionComplete) {
			missionStatistic.status = MissionStatistic.Status.Complete; 
		}
		else {
			missionStatistic.status = MissionStatistic.Status.Incomplete;		
		}

		Debug.Log("Mission Time: " + TextUtil.FormatTimeinMinutes(missionStatistic.MissionElapsedTime));

		CampaignAndMissionRepository.Instance.UpdateMissionStatistic(missionStatistic);
		Messenger<bool>.Broadcast("Mission Ended", isMissionComplete);
		if (!isMissionComplete) {
			Messenger.Broadcast("Mission Failure");			
		}
		ProcessData(isMissionComplete); // this method should take place after the mission end broadcast (for all achievements to be in place)
		GameController.SaveGameData();
		Analytics.MissionEnded(mission.Name, isMissionComplete, reason);
		HUDPanelsController.Instance.DisplaySummaryPanel();
	}

	protected void ProcessData(bool isLevelComplete) {
		List<MobStat> mobsSummary = new List<MobStat>();
		// Copies the per-mob statistics into a list for the summary.
		foreach(KeyValuePair<string, MobStat> item in missionStatistic.MobTable) {
			MobStat ms = (MobStat)item.Value;
			mobsSummary.Add(ms);
		}
		
		List<string> missionAchievements = new List<string>();

		// Only the achievements listed on this mission are checked against the statistic, while
		// every career achievement is checked.
		foreach(string maName in mission.GetMissionAchievements()) {
			bool reportAchievement = AchievementController.Instance.CheckMissionAchievement(maName, missionStatistic);
			if (reportAchievement) {
				missionAchievements.Add(maName);
			}
		}
		
		List<string> campaignAchievements = new List<string>();
		List<Achievement> allCareerAchievements = AchievementManager.Instance.ListCareerAchievements();
		foreach(Achievement ca in allCareerAchievements) {
			bool reportAchievement = AchievementController.Instance.CheckCareerAchievement(ca.name);
			if (reportAchievement) {
				campaignAchievements.Add(ca.name);
			}
		}

		bool medalWon = false;
		Medal medal = null;
		bool promotionWon = false;
		if (isLevelComplete) {
			// Only on success; the first medal in repository order that reports a win is kept, so
			// at most one medal is awarded.
			IList<Medal> medalsRepo = MedalRepository.Instance.GetMedalList();
			foreach(Medal m in medalsRepo) {
				if (m.CheckIfWonMedal()) {
					medalWon = true;
					medal = m;
					break;
				}
			}
			if (CareerRepository.Instance.GetCareer().CheckForPromotion()) {
				promotionWon = true;
			}
		}

		SummaryController.Instance.SetSummary(isLevelComplete, missionStatistic.GetNumberOfWingsWon(), missionStatistic.GetScore(), mobsSummary, missionAchievements, campaignAchievements, medalWon, medal, promotionWon);
	}

	public void InformDroneLinkLost() {
		Analytics.DroneDestoyed(mission.Name, missionStatistic.MissionElapsedTime, GameBoxMovement.Instance.gameObject.transform.localPosition);
		if (dronesAvailable > 0 ) {
			StartCoroutine(ActivateNewDroneLink());
		}
		else {
			StartCoroutine(DeactivateDroneLink());
		}
	}

	protected IEnumerator DeactivateDroneLink() {
		yield return new WaitForSeconds(2);
		ProcessLevelEnd(false, MissionOverReason.Reason.Death);
	}

	protected IEnumerator ActivateNewDroneLink() {
		// The decrement and HUD update happen before the wait, so the count shown changes
		// immediately.
		dronesAvailable--;
		HUDController.Instance.UpdateDronesAvailable(dronesAvailable);
		Camera.main.transform.localPosition = initialCameraPosition;
		
		yield return new WaitForSeconds(secondsToNewDroneLink);
		drone = DroneSpawnController.Instance.SpawnNewDrone();
		droneTransform = drone.transform;
		playerShip = drone.GetComponent<Drone>();
		
		Collider playerCollider = drone.GetComponent<Collider>();
		// The collider is off for secondsInvulnerableOnSpawn while Blink runs for the same time in
		// parallel.
		playerCollider.enabled = false;
		
		StartCoroutine(VisualFXUtil.Blink(secondsInvulnerableOnSpawn, drone));
		yield return new WaitForSeconds(secondsInvulnerableOnSpawn);
		playerCollider.enabled = true;
	}

	public void InformEnemyKill(string name, int scoreValue, Destructible.MobType mobType) {
		missionStatistic.AddKill(name, scoreValue, mobType);
		HUDController.Instance.UpdateScore(missionStatistic.GetScore());
	}

	public void InformEnemySpawn(string name, int scoreValue, Destructible.MobType mobType) {
		missionStatistic.AddSpawn(name, scoreValue, mobType);
	}
	
	public void InformBossDestruction(float elapsedTime) {
		missionStatistic.BossFightElapsedTime = elapsedTime;
	}
	
	private void RestartMovement() {
		GameBoxMovement.Instance.MovementSpeed = gameBoxMovementSpeed;
	}

	public GameObject GetDrone() {
		// Unity's overloaded == treats a destroyed drone as null, so a destroyed drone yields
		// null.
		if (drone != null) {
			return drone;
		}
		return null;
	}

	public Transform GetDroneTransform() {
		return droneTransform;
	}
	
	public Vector3 GetDronePosition() {
		// Returns Vector3.zero when there is no live drone.
		if (drone != null) {
			return droneTransform.position;
		}
		return Vector3.zero;
	}
	
	public Mission GetMission() {
		return mission;
	}
	
	public MissionStatistic GetMissionStatistic() {
		return missionStatistic;
	}
	
	public MissionObjectivesController GetMissionObjectives() {
		return missionObjectives;
	}
}
