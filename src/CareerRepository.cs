/*
 * Holds the single in-memory Career and maps its fields to fixed PlayerPrefs keys. Persist writes
 * those fields, Retrieve reads them back, and NewCareer wipes saved progress while writing back
 * settings, achievement data and the target and mission counters.
 */
using UnityEngine;
using System;

public class CareerRepository
{
	private const String PLAYER_NAME = "PLAYER_NAME";
	private const String CREATION_DATE = "GAME_CREATION_DATE";
	
	private const String DIFFICULTY_LEVEL = "DIFFICULTY_LEVEL";
	private const String PILOT_RANK = "PILOT_RANK";
	
	/// <summary>
	/// Counter keys. CleanPersistedData leaves these alone, so they survive a new career.
	/// </summary>
	private const String TARGETS_BOMBED = "TARGETS_BOMBED";
	private const String TARGETS_DISABLED = "TARGETS_DISABLED";
	private const String TARGETS_GUNNED = "TARGETS_GUNNED";
	private const String ITEMS_COLLECTED = "ITEMS_COLLECTED";
	private const String TARGETS_BLAST_WHITH_ONE_SHOT = "TARGETS_BLAST_WHITH_ONE_SHOT";
	private const String MISSIONS_WITHOUT_DEATH = "MISSIONS_WITHOUT_DEATH";
	private const String MISSIONS_WITHOUT_COLLISION = "MISSIONS_WITHOUT_COLLISION";
	private const String FAILED_ANY_MISSION = "FAILED_ANY_MISSION";
	
	
	private Career career;
	
	/// <summary>
	/// Starts with a fresh Career; Retrieve must be called to load saved values into it.
	/// </summary>
	private CareerRepository()
	{
		career = new Career();	
	}
	
	private static CareerRepository _instance = null;
	
	public static CareerRepository Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new CareerRepository();
			}
			return _instance;
		}
	}
	
	/// <summary>
	/// DeleteAll erases every key, so the steps after it write back what must survive: settings and
	/// achievement data from memory, and the counters of the career being replaced. The cleanup
	/// calls then delete and reset campaign, medal and inventory state. The new Career is created
	/// last, so a later Persist overwrites the saved counters with its values, while Retrieve would
	/// load the old ones.
	/// </summary>
	public void NewCareer ()
	{
		PlayerPrefs.DeleteAll ();
		SettingsRepository.Instance.Persist ();
		AchievementManager.Instance.PersistData ();
		SavePersistentStatistics();
		CleanPersistedData();
		CampaignAndMissionRepository.Instance.CleanPersistedData ();
		MedalRepository.Instance.CleanPersistedData ();
		InventoryManager.Instance.CleanPersistedData();
		this.career = new Career();
	}
	
	/// <summary>
	/// Removes only name, creation date, difficulty, rank and the failure flag; the counter keys
	/// stay.
	/// </summary>
	public void CleanPersistedData()
	{
		PlayerPrefs.DeleteKey(PLAYER_NAME);
		PlayerPrefs.DeleteKey(CREATION_DATE);
		PlayerPrefs.DeleteKey(DIFFICULTY_LEVEL);
		PlayerPrefs.DeleteKey(PILOT_RANK);
		PlayerPrefs.DeleteKey(FAILED_ANY_MISSION);
		PlayerPrefs.Save();		
	}
	
	/// <summary>
	/// Writes the whole career. SavePersistentStatistics saves once for the counters, and the final
	/// Save covers the rest.
	/// </summary>
	public void Persist()
	{
		PlayerPrefs.SetString(PLAYER_NAME, career.Callsign);
		PlayerPrefs.SetString(CREATION_DATE, career.CreationDate.ToLongDateString());
		PlayerPrefs.SetInt(DIFFICULTY_LEVEL, (int)career.DifficultyLevel);
		PlayerPrefs.SetInt(PILOT_RANK, (int)career.PilotRank);
		PlayerPrefsX.SetBool(FAILED_ANY_MISSION, career.FailedAnyMission);
		SavePersistentStatistics();
		PlayerPrefs.Save();
	}
	
	private void SavePersistentStatistics(){
		PlayerPrefs.SetInt(TARGETS_BOMBED, career.TargetsBombed);
		PlayerPrefs.SetInt(TARGETS_DISABLED, career.TargetsDisabled);
		PlayerPrefs.SetInt(TARGETS_GUNNED, career.TargetsGunned);
		PlayerPrefs.SetInt(ITEMS_COLLECTED, career.ItemsCollected);
		PlayerPrefs.SetInt(TARGETS_BLAST_WHITH_ONE_SHOT, career.TargetsBlastWithOneShot);
		PlayerPrefs.SetInt(MISSIONS_WITHOUT_DEATH, career.MissionsInARollWithoutDeath);
		PlayerPrefs.SetInt(MISSIONS_WITHOUT_COLLISION, career.MissionsInARollWithoutCollision);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Missing keys read as an empty string or 0, and an unparsable date gives DateTime.MinValue. A
	/// stored difficulty or rank that matches none of the listed members leaves the current value
	/// untouched.
	/// </summary>
	public void Retrieve()
	{
		career.Callsign = PlayerPrefs.GetString(PLAYER_NAME);

		DateTime creationDate = new DateTime();
		DateTime.TryParse(PlayerPrefs.GetString(CREATION_DATE),out creationDate);
		career.CreationDate = creationDate;
		
		switch((Career.Difficulty)PlayerPrefs.GetInt(DIFFICULTY_LEVEL))
		{
			case Career.Difficulty.Easy:
				career.DifficultyLevel = Career.Difficulty.Easy;
				break;
			case Career.Difficulty.Medium:
				career.DifficultyLevel = Career.Difficulty.Medium;
				break;
			case Career.Difficulty.Hard:
				career.DifficultyLevel = Career.Difficulty.Hard;
				break;
		}
		
		switch((Career.Rank)PlayerPrefs.GetInt(PILOT_RANK))
		{
			case Career.Rank.Cadet:
				career.PilotRank = Career.Rank.Cadet;
				break;
			case Career.Rank.SecondLieutenant:
				career.PilotRank = Career.Rank.SecondLieutenant;
				break;
			case Career.Rank.Lieutenant:
				career.PilotRank = Career.Rank.Lieutenant;
				break;
				
		}
		
		career.TargetsBombed = PlayerPrefs.GetInt(TARGETS_BOMBED);
		career.TargetsDisabled = PlayerPrefs.GetInt(TARGETS_DISABLED);
		career.TargetsGunned = PlayerPrefs.GetInt(TARGETS_GUNNED);
		career.ItemsCollected = PlayerPrefs.GetInt(ITEMS_COLLECTED);
		career.TargetsBlastWithOneShot = PlayerPrefs.GetInt(TARGETS_BLAST_WHITH_ONE_SHOT);
		career.MissionsInARollWithoutDeath = PlayerPrefs.GetInt(MISSIONS_WITHOUT_DEATH);
		career.MissionsInARollWithoutCollision = PlayerPrefs.GetInt(MISSIONS_WITHOUT_COLLISION);
		career.FailedAnyMission = PlayerPrefsX.GetBool(FAILED_ANY_MISSION);
	}
	
	public Career GetCareer()
	{
		return career;
	}
}
