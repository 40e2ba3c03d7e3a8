/*
 * Keeps the game's medals in memory, keyed by name, and saves each medal's status and award date
 * to PlayerPrefs. The single shared instance is built the first time Instance is read. Its
 * constructor fills the dictionary, so which medals exist depends on
 * GameController.Instance.isFree at that moment. Retrieve copies stored values onto the medals
 * already in the dictionary and Persist writes them back; neither adds or removes medals. Callers
 * read medals through GetMedal or the Order-sorted GetMedalList.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Note: this object is actually created with the first call to it's static Instance property
/// </summary>
public class MedalRepository {
	private MedalRepository() 
	{
		CreateMedals();
	}
	
	#region create_medals
	/// <summary>
	/// Free builds get only Rising Star, and the other three are added when isFree is false. The
	/// last constructor argument (1 to 4) is the Order that GetMedalList sorts by.
	/// </summary>
	void CreateMedals() {
        Medal medalRisingStar = new Medal(MEDAL_RISING_STAR, "Awarded to those who completed the 'Awakening' campaign Missions", "medal_Risingstar", 1);
        medalRisingStar.AddMissionDependency("Rocket 'em");
        Add(medalRisingStar);

        if (!GameController.Instance.isFree)
        {
            Medal medalMasterScout = new Medal(MEDAL_MASTER_SCOUT, "Awarded to those who completed the 'Knowledge is Power' campaign Missions", "medal_Masterscout", 2);
            medalMasterScout.AddMissionDependency("Runaway");
            Add(medalMasterScout);

            Medal medalWarbringer = new Medal(MEDAL_WARBRINGER, "Awarded to those who completed the 'Warmachine' campaign Missions", "medal_Warbringer", 3);
            medalWarbringer.AddMissionDependency("Eagle's Nest");
            Add(medalWarbringer);

            Medal medalSunWarrior = new Medal(MEDAL_SUN_WARRIOR, "Awarded to those who completed the 'Oblivion' campaign Missions", "medal_Sunwarrior", 4);
            medalSunWarrior.AddMissionDependency("Last One Standing");
            Add(medalSunWarrior);
        }
	}
	#endregion
	
	void Add(Medal medal)
	{
		// Dictionary.Add throws ArgumentException on a duplicate name, so names must be unique and
		// CreateMedals must not run again without Clear first.
		medalDictionary.Add(medal.Name, medal);	
	}
	
	void Clear() {
		medalDictionary.Clear();
	}
	
	#region data_persistence
	//clear any stored data to defaults
	public void CleanPersistedData() {
		foreach (Medal medal in medalDictionary.Values) {
			// Each key is the medal name plus a suffix, for example "Rising Star_MEDAL_STATUS".
			PlayerPrefs.DeleteKey(medal.Name + "_" + MEDAL_WON_DATE);
			PlayerPrefs.DeleteKey(medal.Name + "_" + MEDAL_STATUS);
		}
		PlayerPrefs.Save();
		// The keys are deleted before Clear because deleting needs the current medal names.
		// Rebuilding afterwards resets in-memory status and dates.
		Clear();
		CreateMedals();
	}
	
	public void Persist() {
		foreach (Medal medal in medalDictionary.Values) {
			// ToLongDateString keeps only the date, so the time of day is lost, and the text
			// follows the current culture.
			PlayerPrefs.SetString(medal.Name + "_" + MEDAL_WON_DATE, medal.DateWon.ToLongDateString());
			PlayerPrefs.SetInt(medal.Name + "_" + MEDAL_STATUS, (int)medal.CurrentStatus);
		}
		PlayerPrefs.Save();
	}
	
	public void Retrieve()	{
		foreach (Medal medal in medalDictionary.Values) {
			if (PlayerPrefs.GetInt(medal.Name + "_" + MEDAL_STATUS) == (int)Medal.Status.Won) {
				DateTime dateWonResult = new DateTime();
				// If the stored text does not parse, TryParse leaves DateTime.MinValue in the
				// result.
				DateTime.TryParse(PlayerPrefs.GetString(medal.Name + "_" + MEDAL_WON_DATE), out dateWonResult);
				medal.DateWon = dateWonResult;				
			}

			switch (PlayerPrefs.GetInt(medal.Name + "_" + MEDAL_STATUS))
			{
				case (int)Medal.Status.Won:
					medal.CurrentStatus = Medal.Status.Won;
					break;
				
				case (int)Medal.Status.Incomplete:
					medal.CurrentStatus = Medal.Status.Incomplete;
					break;
				
				// A missing key reads as 0. Any value other than Won or Incomplete keeps the
				// medal's current status.
				default:
                    break;
            }
        }
    }
	#endregion
	
    public List<Medal> GetMedalList()
    {
        var results = new List<Medal>();
		
        foreach (Medal medal in medalDictionary.Values) {
            results.Add(medal);
        }
		
		// Medals are sorted ascending by Order, so Rising Star (1) comes before Warbringer (3).
		// List.Sort is not stable, so medals with equal Order may come in any order.
		results.Sort(CompareMedalOrder);
		return results;
    }

    public Medal GetMedal(string medalName) {
        if (medalDictionary.ContainsKey(medalName))
            return medalDictionary[medalName];

        // Unknown names give null rather than throwing.
        return null;
    }
	
	
	#region helper methods
	//resort to C user defined function for internal and system comparer implementation
    //see http://msdn.microsoft.com/en-us/library/3ef8s4e9(v=vs.71).aspx
    protected int CompareMedalOrder(Medal medalA, Medal medalB)  {
        // A null medalA sorts before any medal, and two nulls compare equal.
        if (medalA == null) {
            if (medalB == null) {				
	            return 0;
		    } else {
                return -1;
		    }
        } 
		
        if (medalA.Order > medalB.Order) {
            return 1;
        } else if (medalA.Order < medalB.Order) {
            return -1;
        } else {
            return 0;   // Equal.
        }
    }
	#endregion
	
	#region fields
	private Dictionary<string, Medal> medalDictionary = new Dictionary<string, Medal>();	
	
    //repository key constants
    private const string MEDAL_WON_DATE = "MEDAL_WON_DATE";
    private const string MEDAL_STATUS = "MEDAL_STATUS";
	#endregion
	
    #region singleton implementation
    private static MedalRepository _instance = null;
    public static MedalRepository Instance {
		get {
			if (_instance == null) {
				_instance = new MedalRepository();
			}
			return _instance;
		}
	}
	#endregion
	
	#region medal names and references
	public const string MEDAL_RISING_STAR = "Rising Star";
    public const string MEDAL_MASTER_SCOUT = "Master Scout";
    public const string MEDAL_WARBRINGER = "Warbringer";
    public const string MEDAL_SUN_WARRIOR = "Sun Warrior";
	#endregion
}
