using UnityEngine;

/// <summary>
/// The game's master controller on the "_Main Game Controller" object, kept across levels. Loads
/// the saved data when it wakes and holds the game-wide tables (ranks, difficulty settings).
/// </summary>
public class GameController : MonoBehaviour {

	public static GameController Instance;

	public bool isFree = false;
	public bool debug = false;

	/// <summary>
	/// Parallel per-rank arrays, indexed by (int)Career.Rank: cells awarded on reaching the rank
	/// (index 0 is the starting inventory), badge sprite and minimum total score.
	/// </summary>
	public int[] energyCellsPerRank = { 10, 15, 25 };
	public int[] scienceCellsPerRank = { 5, 10, 20 };
	public string[] rankBadgesSpriteNames = { "rank_cadet", "rank_second_lieutenant", "rank_lieutenant" };
	public int[] minimumScorePerRank = { 0, 3000, 10000 };

	/// <summary>
	/// Per-difficulty arrays, indexed by (int)Career.Difficulty (Easy 1, Medium 2, Hard 3); index 0
	/// matches no difficulty and holds the Medium values.
	/// </summary>
	public int[] dronesAvailable = { 3, 5, 3, 2 };
	public int[] energyRetentionPercent = { 50, 75, 50, 25 };
	public float[] scoreModifier = { 1.5f, 1.0f, 1.5f, 2.0f };

	/// <summary>
	/// How much the drop chances grow per second of mission time: 0.005 doubles them after 200 s.
	/// </summary>
	public float dropChanceGrowthPerSecond = 0.005f;

	public string fullGameURL = "http://www.example.com/full-game";
	public string defaultCallsign = "Rookie";

	/// <summary>
	/// Instance is set before anything is loaded: the mission and medal repositories read isFree
	/// when they are first built.
	/// </summary>
	void Awake() {
		Instance = this;
		DontDestroyOnLoad(gameObject);

		SettingsRepository.Instance.Retrieve();
		Settings.Instance.ApplySoundOptions();
		CareerRepository.Instance.Retrieve();
		CampaignAndMissionRepository.Instance.RetrieveMissionsStatistics();
		MedalRepository.Instance.Retrieve();
		AchievementManager.Instance.Retrieve();
	}

	/// <summary>
	/// The highest rank whose minimum score is reached.
	/// </summary>
	public Career.Rank CheckPilotRank(int totalScore) {
		Career.Rank rank = Career.Rank.Cadet;
		for (int i = 0; i < minimumScorePerRank.Length; i++) {
			if (totalScore >= minimumScorePerRank[i]) {
				rank = (Career.Rank)i;
			}
		}
		return rank;
	}

	public int GetNumberOfDronesAvailable(Career.Difficulty difficulty) {
		return dronesAvailable[(int)difficulty];
	}

	public int GetEnergyRetentionPercent(Career.Difficulty difficulty) {
		return energyRetentionPercent[(int)difficulty];
	}

	public float GetScoreModifier() {
		return scoreModifier[(int)CareerRepository.Instance.GetCareer().DifficultyLevel];
	}

	/// <summary>
	/// 1 at the start of a mission (and outside missions), growing with the mission's elapsed time.
	/// </summary>
	public float GetDropChanceModifier() {
		if (LevelController.Instance == null) {
			return 1f;
		}
		return 1f + LevelController.Instance.GetMissionStatistic().MissionElapsedTime * dropChanceGrowthPerSecond;
	}

	public string GetFullGameURL() {
		return fullGameURL;
	}

	public static void SaveGameData() {
		SettingsRepository.Instance.Persist();
		CareerRepository.Instance.Persist();
		CampaignAndMissionRepository.Instance.PersistMissionsStatistics();
		MedalRepository.Instance.Persist();
		AchievementManager.Instance.PersistData();
	}

	public static void Pause() {
		Time.timeScale = 0f;
	}

	public static void Resume() {
		Time.timeScale = 1f;
	}

	public static bool IsPaused() {
		return Time.timeScale == 0f;
	}

	/// <summary>
	/// Wipes the saved career (settings and achievements survive, see CareerRepository.NewCareer)
	/// and starts a new one under the default callsign.
	/// </summary>
	public static void NewGame() {
		CareerRepository.Instance.NewCareer();
		Career career = CareerRepository.Instance.GetCareer();
		career.CreationDate = System.DateTime.Now;
		career.Callsign = Instance.defaultCallsign;
		SaveGameData();
	}

	public static void Quit() {
		SaveGameData();
		Application.Quit();
	}
}
