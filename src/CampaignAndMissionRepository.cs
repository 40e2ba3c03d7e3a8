/*
 * Keeps the fixed catalog of campaigns and missions plus the player's per-mission results, and
 * moves those results to and from PlayerPrefs. The single instance is built on first access to
 * Instance, whose constructor runs Create to fill the catalog. Campaigns after the first are added
 * only when GameController.Instance.isFree is false at that moment. Results enter memory through
 * UpdateMissionStatistic or RetrieveMissionsStatistics, and reach disk only through
 * PersistMissionsStatistics. CleanPersistedData wipes them from both places and rebuilds the
 * catalog. Every stored key starts with the mission name, so mission names serve both as
 * dictionary keys and as save-key prefixes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CampaignAndMissionRepository
{
	/// <summary>
	/// Suffixes for per-mission keys, joined as name + "_" + suffix, for example "Bomb
	/// Run_MISSION_SCORE". Changing a value here leaves earlier saves under keys that nothing reads
	/// any more.
	/// </summary>
	private const String DATE_ACHIEVED = "DATE_ACHIEVED";
	private const String MISSION_STATUS = "MISSION_STATUS";
	private const String MISSION_SCORE = "MISSION_SCORE";

	/// <summary>
	/// Suffixes for per-mob rows, keyed as mission name + "_" + row index + "_" + suffix, for
	/// example "Tail_0_KILL_STAT_NAME". The keys are built from the stored strings, not from the
	/// constant names. Two of these strings differ from their constant names and must stay as they
	/// are for old saves to load.
	/// </summary>
	private const String MOB_STAT_NAME = "KILL_STAT_NAME";
	private const String MOB_STAT_SPAWN_COUNT = "MOB_STAT_SPAWN_COUNT";
	private const String MOB_STAT_KILL_COUNT = "KILL_STAT_COUNT";
	private const String MOB_STAT_SCORE_VALUE = "MOB_STAT_SCORE_VALUE";
	
	/// <summary>
	/// Campaigns by Name; only Create adds to it, and Clear empties it.
	/// </summary>
	private Dictionary<String, Campaign> campaignsRepository = new Dictionary<String, Campaign>();
	/// <summary>
	/// Missions by Name across every campaign that was built. RetrieveMissionsStatistics looks up
	/// saved results only for missions found here.
	/// </summary>
	private Dictionary<String, Mission> missionRepository = new Dictionary<String, Mission>();
	/// <summary>
	/// Player results by mission name, at most one per mission. It stays empty until
	/// UpdateMissionStatistic or RetrieveMissionsStatistics adds entries.
	/// </summary>
	private Dictionary<String, MissionStatistic> missionStatisticsRepository = new Dictionary<String, MissionStatistic>();
	
	/// <summary>
	/// Mission names, used as keys in missionRepository and missionStatisticsRepository and as
	/// PlayerPrefs key prefixes. Renaming one orphans its saved results, and two equal names would
	/// make Create throw.
	/// </summary>
	public const String CP01_M01 = "Basic Shootout";
	public const String CP01_M02 = "Move and Maneuver";
	public const String CP01_M03 = "Turkey Shoot";
	public const String CP01_M04 = "Bomb Run";
	public const String CP01_M05 = "Shields Up";
	public const String CP01_M06 = "Rocket 'em";

	public const String CP02_M01 = "Deep Scan";
	public const String CP02_M02 = "Tail";
	public const String CP02_M03 = "Crash Site";
	public const String CP02_M04 = "Runaway";
	
	public const String CP03_M01 = "Knock Knock";
	public const String CP03_M02 = "Paveway";
	public const String CP03_M03 = "Eagle's Nest";
	
	public const String CP04_M01 = "Strike 'em All";
	public const String CP04_M02 = "Death from Above";
	public const String CP04_M03 = "Last One Standing";
	
	
	/// <summary>
	/// Private so that Instance is the only way to get the repository; the catalog is complete as
	/// soon as the object exists.
	/// </summary>
	private CampaignAndMissionRepository ()
	{
		Create();
	}
	
	private static CampaignAndMissionRepository _instance = null;
	
	/// <summary>
	/// Created lazily on first read and kept for the rest of the run. Later changes to
	/// GameController.Instance.isFree do not change the catalog until Create runs again through
	/// CleanPersistedData.
	/// </summary>
	public static CampaignAndMissionRepository Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new CampaignAndMissionRepository();
			}
			return _instance;
		}
	}
	
	/// <summary>
	/// Builds every campaign and its missions in code and registers them. Each mission gets a
	/// global Order that keeps counting across campaigns: 1 to 6 in the first, 7 to 16 after it.
	/// This lets GetMissions and GetNextMission treat all missions as one sequence. Dictionary.Add
	/// throws on a name already present, so Create must run only on empty dictionaries. The
	/// constructor and CleanPersistedData (after Clear) both meet that rule.
	/// </summary>
	private void Create()
	{
		// Tutorial
		Campaign campaign01 = new Campaign("Awakening","[PLACEHOLDER - FUTURE USE]","[PLACEHOLDER - FUTURE USE]","[PLACEHOLDER - FUTURE USE]","[PLACEHOLDER - FUTURE USE]",1);
		
		Mission campaign01_Mission01 = new Mission(
			CP01_M01,
			"Shoot everything! I wish life was that simple.",
			"Welcome to your first basic training flying a combat Drone rookie. My name is Derek 'The Owl' McKnight and I am your Mission Commander. Your first mission is to end the course alive. Shoot all enemy ships and keep your drone in one piece. In this mission you will be flying a Fighter Drone. Learn the power and how to use your primary weapons. Fighters are fast and deadly if you can avoid enemy fire. Keep moving. If they can't hit you they will be dead pretty fast.",
			"[PLACEHOLDER - FUTURE USE]",
			campaign01.Name,
			1
			);
		campaign01_Mission01.AddAchievement("Perfect Shootout");
		
		Mission campaign01_Mission02 = new Mission(
			CP01_M02,
			"Swing around rookie. Shoot and Move! (or the other way around)",
			"Rookie, in this mission you must dodge or destroy the asteroids in your path. Your Drone will be equipped with limited fire power, use your resources well, don't make me look bad. If you can't break 'em avoid 'em. Final advice: Please, don???t try to overrun those big rocks.",
			"[PLACEHOLDER - FUTURE USE]",
			campaign01.Name,
			2
			);
		// Each mission after the first depends on the one just before it, forming a single chain
		// through the campaign.
		campaign01_Mission02.AddMissionDependency(campaign01_Mission01);		
		campaign01_Mission02.AddAchievement("Sneaky");
		campaign01_Mission02.AddAchievement("Training is Over");
		
		Mission campaign01_Mission03 = new Mission(
			CP01_M03,
			"Did you learn anything Rookie? Dodge, Kill, Dodge Kill!",
			"Basic training is over. This is your chance to show us that you have learned some tricks. Stay alive while enemy ships try to recycle you. In the last mission those proximity mines were not in the script, so keep both eyes open for anything unusual.",
			"[PLACEHOLDER - FUTURE USE]",
			campaign01.Name,
			3
			);
		campaign01_Mission03.AddMissionDependency(campaign01_Mission02);		
		campaign01_Mission03.AddAchievement("None Shall Pass");
		
		Mission campaign01_Mission04 = new Mission(
			CP01_M04,
			"You've got the power. You have BOMBS!",
			"The Aliens presence in this sector is getting stronger and we are still building our defenses. We have detected an unusual activity in one of our old mining sites. You will be flying a Gunship Drone in this one. Gunships are tough, and powerful but large and slow. Keep your shields up if you can and make your enemies suffer with your firepower. Spaceships aren't your only enemies. This is will be your first time using bombs; you will have to learn how to use them as fast as you can. Clean up any ground defenses you spot. Bombing is an Art. Let's see if you can Rock 'em while burning their spaceships.",
			"[PLACEHOLDER - FUTURE USE]",
			campaign01.Name,
			4
			);
		campaign01_Mission04.AddMissionDependency(campaign01_Mission03);		
		campaign01_Mission04.AddAchievement("Long Shot");
		
		Mission campaign01_Mission05 = new Mission(
			CP01_M05,
			"Take some bullets or die trying.",
			"You are a luck one I must say. The Power Generator Facility you destroyed is vital for both sides. We now know that these Bugs have serious business in this sector. We are preparing our forces to hide deeper into the Asteroid Field. Before we leave you must aid one of our Survey Ships to gather any Intel left inside the Power Generator. Gunships have powerful shields and a hard hull. Use that to keep the Survey Ship alive. Captain Evelyn 'Whispers' McKnight will be in charge of the salvage operation. Don't come back if you fail this one pilot.",
			"[PLACEHOLDER - FUTURE USE]",
			campaign01.Name,
			5
			);
		campaign01_Mission05.AddMissionDependency(campaign01_Mission04);		
		campaign01_Mission05.AddAchievement("The Shield");
		
		Mission campaign01_Mission06 = new Mission(
			CP01_M06,
			"Buy us some time. Prove me that you have what it takes to be a Drone Pilot.",
			"We are being overrun pilot. We abandoned our last outpost in a hurry and we are leaving this sector for good. The Intel recovered in your last mission revealed their attack plans and much more.  The Fighter Drone isn't the most powerful ship you will fly, but with our limited resources, you must make the best with it. Buy us some precious time taking down the Enemy Battleship in charge of this attack and you will earn your wings. Make me proud.",
			"[PLACEHOLDER - FUTURE USE]",
			campaign01.Name,
			6
			);
		campaign01_Mission06.AddMissionDependency(campaign01_Mission05);		
		campaign01_Mission06.AddAchievement("Air Superiority");
		
		
		// Registered by Name, so each CP constant must be distinct or Add throws and construction
		// of the repository fails.
		missionRepository.Add(campaign01_Mission01.Name, campaign01_Mission01);
		missionRepository.Add(campaign01_Mission02.Name, campaign01_Mission02);
		missionRepository.Add(campaign01_Mission03.Name, campaign01_Mission03);
		missionRepository.Add(campaign01_Mission04.Name, campaign01_Mission04);
		missionRepository.Add(campaign01_Mission05.Name, campaign01_Mission05);
		missionRepository.Add(campaign01_Mission06.Name, campaign01_Mission06);
		
		campaignsRepository.Add(campaign01.Name, campaign01);
		
		// Campaign 2
		if(!GameController.Instance.isFree)
		{
			Campaign campaign02 = new Campaign("Knowledge is Power","[PLACEHOLDER - FUTURE USE]","[PLACEHOLDER - FUTURE USE]","[PLACEHOLDER - FUTURE USE]","[PLACEHOLDER - FUTURE USE]",2);

			// Order 7 follows campaign 1's last mission. So in the full catalog
			// GetNextMission("Rocket 'em") returns this mission.
			Mission campaign02_Mission01 = new Mission(
				CP02_M01,
				"It's time to make some money on Alien Trash.",
				"This mission is of great importance for us Pilot. After the last battle we managed to hide the Colony deep within the Asteroid field. While we regroup, your mission is to go back to the last battle sector and collect every piece of scrap that contains any valuable Technology or Intel about the Alien activity in that sector so we can find out what they are up to next.",
				"[PLACEHOLDER - FUTURE USE]",
				campaign02.Name,
				7
				);
			// The dependency crosses campaigns, tying this campaign's first mission to the
			// previous campaign's last. Campaigns 3 and 4 begin the same way.
			campaign02_Mission01.AddMissionDependency(campaign01_Mission06);
			campaign02_Mission01.AddAchievement("Science Sweep");

			Mission campaign02_Mission02 = new Mission(
				CP02_M02,
				"It's time for some Old School ops. Chase the chasers.",
				"The Intel recovered in your last mission told us that an Alien Convoy heading to that Sector is carrying something valuable for them. We don't know where the drop point of this Convoy is. Your objective is to tail their Armored Transport without destroying her until she reaches her destination. Further instructions will be transmitted then.",
				"[PLACEHOLDER - FUTURE USE]",
				campaign02.Name,
				8
				);
			campaign02_Mission02.AddMissionDependency(campaign02_Mission01);
			campaign02_Mission02.AddAchievement("Delayed Kill");
			
			Mission campaign02_Mission03 = new Mission(
				CP02_M03,
				"So our Alien 'friends' dropped some goodies. Go fetch some for us.",
				"The Armored Transport crashed on the yard of our old Outpost. Your mission is to protect our Survey Ship so she has enough time to inspect and retrieve what she can from the crash site. After that, escort her to the Outpost limits so you both can escape. We are expecting heavy resistance on this one Pilot. There must be something really valuable there.",
				"[PLACEHOLDER - FUTURE USE]",
				campaign02.Name,
				9
				);
			campaign02_Mission03.AddMissionDependency(campaign02_Mission02);
			campaign02_Mission03.AddAchievement("Bombs Forbidden");

			Mission campaign02_Mission04 = new Mission(
				CP02_M04,
				"Sometimes the better strategy is 'Run for Your Life!'",
				"The Survey Ship is on her way with precious Intel. Once again you must slow down our enemies and give her a chance to survive. I will not lie to you, you are bait here. You must fight for your life and for the precious information that was transmitted to your Drone before you were separated. It's imperative that one of you return to the Colony with the Data collected. The Aliens will not give up so easily. Be ready to a lot of action.",
				"[PLACEHOLDER - FUTURE USE]",
				campaign02.Name,
				10
				);
			campaign02_Mission04.AddMissionDependency(campaign02_Mission03);
			campaign02_Mission04.AddAchievement("Not a Target");
			
			missionRepository.Add(campaign02_Mission01.Name, campaign02_Mission01);
			missionRepository.Add(campaign02_Mission02.Name, campaign02_Mission02);
			missionRepository.Add(campaign02_Mission03.Name, campaign02_Mission03);
			missionRepository.Add(campaign02_Mission04.Name, campaign02_Mission04);
			
			campaignsRepository.Add(campaign02.Name, campaign02);
			
			// Campaign 3
			Campaign campaign03 = new Campaign("Warmachine","[PLACEHOLDER - FUTURE USE]","[PLACEHOLDER - FUTURE USE]","[PLACEHOLDER - FUTURE USE]","[PLACEHOLDER - FUTURE USE]",3);
			
			Mission campaign03_Mission01 = new Mission(
				CP03_M01,
				"Knock on the Devils door.",
				"After decoding the encrypted data collected from the Alien Crash Site we were able to map all their activities in this system. We now have the higher ground in this war. They don't know where we are hiding and we know exactly where they are most vulnerable. It's payback time, pilot. Let's pay our neighbours a visit.",
				"[PLACEHOLDER - FUTURE USE]",
				campaign03.Name,
				11
				);
			campaign03_Mission01.AddMissionDependency(campaign02_Mission04);
			campaign03_Mission01.AddAchievement("Old School");
			
			Mission campaign03_Mission02 = new Mission(
				CP03_M02,
				"There isn't such thing as few bombs when there are so many targets.",
				"If we want to get rid of these bugs we must destroy it's industrial capacity. In the planetoid where you are going you must locate and destroy the Alien Factory. Within their production facility we will find more about their plans in this system. We must take them out now or they will turn us into star dust pretty soon.",
				"[PLACEHOLDER - FUTURE USE]",
				campaign03.Name,
				12
				);
			campaign03_Mission02.AddMissionDependency(campaign03_Mission01);
			campaign03_Mission02.AddAchievement("Primary Target Only");
			
			Mission campaign03_Mission03 = new Mission(
				CP03_M03,
				"If you can fly, you can't Fight.",
				"There is an Alien Launch Base that we must take out before we cripple our Enemy for good. This is a bold and necessary move that I am sure you can handle. Your last mission left us with limited resources to back you up. You will be flying a Gunship Bomber Drone on this mission, use its heavy armor and powerful weapons setup to clear your way to their Base. Once there, make sure that no Alien Ship comes out from this base ever again.",
				"[PLACEHOLDER - FUTURE USE]",
				campaign03.Name,
				13
				);
			campaign03_Mission03.AddMissionDependency(campaign03_Mission02);
			campaign03_Mission03.AddAchievement("Big Ships Can't Fly");
			
			missionRepository.Add(campaign03_Mission01.Name, campaign03_Mission01);
			missionRepository.Add(campaign03_Mission02.Name, campaign03_Mission02);
			missionRepository.Add(campaign03_Mission03.Name, campaign03_Mission03);
			
			campaignsRepository.Add(campaign03.Name, campaign03);
			
			// Campaign 4 --- New World
			Campaign campaign04 = new Campaign("Oblivion (New World)","[PLACEHOLDER - FUTURE USE]","[PLACEHOLDER - FUTURE USE]","[PLACEHOLDER - FUTURE USE]","[PLACEHOLDER - FUTURE USE]",4);
			
			Mission campaign04_Mission01 = new Mission(
				CP04_M01,
				"You must take the war to the enemy. You must attack and go on attacking all the time.",
				"Their Flagship is moving towards Hera IV. You will bring death upon their aerial defenses and will create a breach so we can strike them deeper. Without her, what is left of them will be easy preys to our Drones. This is our only chance for survival. Let's strike them all.",
				"[PLACEHOLDER - FUTURE USE]",
				campaign04.Name,
				14
				);
			campaign04_Mission01.AddMissionDependency(campaign03_Mission03);
			campaign04_Mission01.AddAchievement("Grid Dancer");
			
			Mission campaign04_Mission02 = new Mission(
				CP04_M02,
				"Make your bombs fall like rain drops in a storm.",
				"The colony is suffering heavy losses while we keep our command center operational. Pilot, you must hurry. That thing is huge but her front door is open. Move into her heart, bomb everything in your path, level everything to the ground and maybe Hera IV will have a chance to scape. Make every shot count.",
				"[PLACEHOLDER - FUTURE USE]",
				campaign04.Name,
				15
				);
			campaign04_Mission02.AddMissionDependency(campaign04_Mission01);
			campaign04_Mission02.AddAchievement("Rays Forbidden");
			
			Mission campaign04_Mission03 = new Mission(
				CP04_M03,
				"Make sure the Last One Standing is you.",
				"You have proven to be one of our best, Pilot. You made this happen and now you must end it.  We can't hold them anymore. They are not retreating as we have expected and we are moving you and the remaining Drone Pilots inside the Survey Ship. From there we hope that you and the others will have enough time to strike a final blow to their Flagship. Make sure that you succeed.",
				"[PLACEHOLDER - FUTURE USE]",
				campaign04.Name,
				16
				);
			campaign04_Mission03.AddMissionDependency(campaign04_Mission02);
			
			missionRepository.Add(campaign04_Mission01.Name, campaign04_Mission01);
			missionRepository.Add(campaign04_Mission02.Name, campaign04_Mission02);
			missionRepository.Add(campaign04_Mission03.Name, campaign04_Mission03);
			
			campaignsRepository.Add(campaign04.Name, campaign04);
		}
	}
	
	/// <summary>
	/// Empties all three dictionaries without touching PlayerPrefs. It runs before Create so that
	/// Create's Add calls meet no existing keys.
	/// </summary>
	private void Clear()
	{
		campaignsRepository.Clear();
		missionRepository.Clear();
		missionStatisticsRepository.Clear();
	}
	
	/// <summary>
	/// Deletes the saved keys of every statistic currently in memory, then resets memory to a fresh
	/// catalog with no statistics. Results saved on disk for missions absent from
	/// missionStatisticsRepository are not touched, because the loop only sees loaded entries.
	/// </summary>
	public void CleanPersistedData()
	{
		foreach(MissionStatistic missionStat in missionStatisticsRepository.Values)
		{
			PlayerPrefs.DeleteKey(missionStat.Name+"_"+DATE_ACHIEVED);
			PlayerPrefs.DeleteKey(missionStat.Name+"_"+MISSION_STATUS);
			PlayerPrefs.DeleteKey(missionStat.Name+"_"+MISSION_SCORE);
			// mobId rebuilds the row numbers 0 to n-1 the same way PersistMissionStatistic assigns
			// them. A stored record with more rows than the in-memory table keeps its extra rows.
			int mobId = 0;
			foreach(MobStat mobStat in missionStat.MobTable.Values)
			{
				PlayerPrefs.DeleteKey(missionStat.Name+"_"+mobId+"_"+MOB_STAT_NAME);
				PlayerPrefs.DeleteKey(missionStat.Name+"_"+mobId+"_"+MOB_STAT_SPAWN_COUNT);
				PlayerPrefs.DeleteKey(missionStat.Name+"_"+mobId+"_"+MOB_STAT_KILL_COUNT);
				PlayerPrefs.DeleteKey(missionStat.Name+"_"+mobId+"_"+MOB_STAT_SCORE_VALUE);
				mobId++;
			}
		}
		// Flushes the deletions before memory is reset, so the disk no longer holds results for
		// the statistics that were loaded.
		PlayerPrefs.Save();

		// Clear must come first, because Create adds with Dictionary.Add, which would throw on the
		// names still present.
		Clear();
		Create();
	}

	/// <summary>
	/// Writes every in-memory statistic to PlayerPrefs. Each PersistMissionStatistic call ends with
	/// its own PlayerPrefs.Save, so the disk is flushed once per mission.
	/// </summary>
	public void PersistMissionsStatistics()
	{
		foreach(MissionStatistic missionStat in missionStatisticsRepository.Values)
		{
			PersistMissionStatistic(missionStat);
		}
	}

	/// <summary>
	/// Writes one mission's record: date, status and base score under the mission name, then one
	/// row per mob, numbered from 0.
	/// </summary>
	private void PersistMissionStatistic(MissionStatistic missionStat)
	{
		// ToLongDateString keeps only the date, in the current culture's long format, so after
		// reloading the time of day is midnight. A non-empty string here is also what marks the
		// mission as saved when RetrieveMissionsStatistics reads.
		PlayerPrefs.SetString(missionStat.Name+"_"+DATE_ACHIEVED, missionStat.LastPlayedDate.ToLongDateString());
		// Status is stored as its enum integer, and reading compares it against the same enum
		// values. Reordering the Status members would therefore change the meaning of old saves.
		PlayerPrefs.SetInt(missionStat.Name+"_"+MISSION_STATUS, (int)missionStat.status);
		// The base score is kept: the reader restores it as the base, and the modifier applies on reading.
		PlayerPrefs.SetInt(missionStat.Name+"_"+MISSION_SCORE, missionStat.GetBaseMissionScore());
		
		// Row indexes follow MobTable's enumeration order and run from 0 to n-1 with no gaps.
		// RetrieveMissionsStatistics stops reading at the first missing index.
		int mobId = 0;
		foreach(MobStat mobStat in missionStat.MobTable.Values)
		{
			PlayerPrefs.SetString(missionStat.Name+"_"+mobId+"_"+MOB_STAT_NAME, mobStat.name);
			PlayerPrefs.SetInt(missionStat.Name+"_"+mobId+"_"+MOB_STAT_SPAWN_COUNT, mobStat.spawnCount);
			PlayerPrefs.SetInt(missionStat.Name+"_"+mobId+"_"+MOB_STAT_KILL_COUNT, mobStat.killCount);
			PlayerPrefs.SetInt(missionStat.Name+"_"+mobId+"_"+MOB_STAT_SCORE_VALUE, mobStat.baseScoreValue);
			mobId++;
		}
		// A longer record saved before leaves rows past this one; the empty name ends the read here.
		PlayerPrefs.DeleteKey(missionStat.Name+"_"+mobId+"_"+MOB_STAT_NAME);
		
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Rebuilds missionStatisticsRepository from PlayerPrefs and replaces whatever was in memory.
	/// </summary>
	public void RetrieveMissionsStatistics()
	{
		// Clearing first discards in-memory results that PersistMissionsStatistics has not yet
		// written. It also lets the later Add calls meet no existing names.
		missionStatisticsRepository.Clear();
		
		// Only catalog missions are checked. Results saved for campaigns that Create skipped stay
		// on disk but are not loaded.
		foreach(Mission mission in missionRepository.Values)
		{
			// A mission counts as saved only if its date key holds a non-empty string. Missions
			// without one get no statistic at all, so HasStatistic reports false for them.
			if(!String.IsNullOrEmpty(PlayerPrefs.GetString(mission.Name+"_"+DATE_ACHIEVED)))
			{
				MissionStatistic ms = new MissionStatistic(mission);
				
				DateTime dateAchieved = new DateTime ();
				// If the stored text does not parse, for example when written under another
				// culture, TryParse yields DateTime.MinValue and the record still loads.
				DateTime.TryParse (PlayerPrefs.GetString(mission.Name+"_"+DATE_ACHIEVED), out dateAchieved);
				ms.LastPlayedDate = dateAchieved;

				// A NeverPlayed value or an unknown stored value leaves status as MissionStatistic's
				// constructor set it.
				switch(PlayerPrefs.GetInt(mission.Name+"_"+MISSION_STATUS))
				{
					case (int)MissionStatistic.Status.Complete:
						ms.status = MissionStatistic.Status.Complete;
						break;
					
					case (int)MissionStatistic.Status.Incomplete:
						ms.status = MissionStatistic.Status.Incomplete;
						break;
					
					case (int)MissionStatistic.Status.NeverPlayed:
						Debug.LogError("Levels que nunca foram jogados nao deveriam estar persistidos.");
						break;
				}
				
				// Restores the base score written by PersistMissionStatistic; a missing key reads
				// as 0.
				ms.SetBaseMissionScore(PlayerPrefs.GetInt(ms.Name+"_"+MISSION_SCORE));
				
				// Reads rows 0, 1, 2 and so on until the first index whose name key is empty or
				// absent. With two saved rows, index 2 ends the loop.
				for(int mobId=0 ; mobId < int.MaxValue; mobId++)
				{
					if(!String.IsNullOrEmpty(PlayerPrefs.GetString(mission.Name+"_"+mobId+"_"+MOB_STAT_NAME)))
					{
						String name = PlayerPrefs.GetString(mission.Name+"_"+mobId+"_"+MOB_STAT_NAME);
						int killCount = PlayerPrefs.GetInt(mission.Name+"_"+mobId+"_"+MOB_STAT_KILL_COUNT);
						int spawnCount = PlayerPrefs.GetInt(mission.Name+"_"+mobId+"_"+MOB_STAT_SPAWN_COUNT);
						int baseScoreValue = PlayerPrefs.GetInt(mission.Name+"_"+mobId+"_"+MOB_STAT_SCORE_VALUE);
						// Each row becomes a MobStat keyed by its stored name, with spawn count,
						// kill count and base score value read from the same index.
						ms.MobTable.Add(name, new MobStat(name, spawnCount,killCount, baseScoreValue) );
					}
					else
					{
						break;
					}
				}
				
				missionStatisticsRepository.Add(ms.Name,ms);
			}
		}
	}
	
	/// <summary>
	/// Changes memory only; PersistMissionsStatistics writes to disk. A new entry is stored
	/// whatever its status. An existing entry is replaced only by a Complete run: always when the
	/// kept run is not complete, else when it scores at least as much. A tie also replaces it, which
	/// refreshes the date and mob table, while an Incomplete run never does.
	/// </summary>
	public void UpdateMissionStatistic(MissionStatistic missionStat)
	{
		if(missionStatisticsRepository.ContainsKey(missionStat.Name))
		{
			// Overriding mission stat, makes sure that we override only if the new score is better than before. 
			MissionStatistic existentMissionStat = missionStatisticsRepository[missionStat.Name];
			if(missionStat.status == MissionStatistic.Status.Complete && 
			   (existentMissionStat.status != MissionStatistic.Status.Complete ||
			    missionStat.GetScore() >= existentMissionStat.GetScore()))
			{	
				missionStatisticsRepository[missionStat.Name] = missionStat;
			}
		}
		else
		{
			// New Mission Stat
			missionStatisticsRepository.Add(missionStat.Name,missionStat);
		}
	}
	
	/// <summary>
	/// Returns a new list sorted ascending by Order. Changing the list leaves the repository
	/// untouched, though the Campaign objects themselves are shared.
	/// </summary>
	public List<Campaign> GetCampaigns()
	{
		List<Campaign> campaigns = new List<Campaign>();
		foreach(Campaign campaign in campaignsRepository.Values)
		{
			campaigns.Add(campaign);
		}
		
		campaigns.Sort(CompareCampaignOrder);
		
		return campaigns;
	}
	
	/// <summary>
	/// Indexer lookup: an unknown name throws KeyNotFoundException rather than returning null.
	/// </summary>
	public Campaign GetCampaign(String campaignName)
	{
		return campaignsRepository[campaignName];
	}
	
	/// <summary>
	/// As with GetCampaign, an unknown name throws; valid names are the CP constants of the
	/// campaigns that were built.
	/// </summary>
	public Mission GetMission(String missionName)
	{
		return missionRepository[missionName];
	}

	/// <summary>
	/// Missions of one campaign, sorted by Order. The match is exact, case-sensitive string
	/// equality on CampaignName, and an unknown campaign gives an empty list.
	/// </summary>
	public List<Mission> GetMissions(String campaingName)
	{
		List<Mission> missions = new List<Mission>();
		foreach(Mission mission in missionRepository.Values)
		{
			if(mission.CampaignName == campaingName)
			{
				missions.Add(mission);
			}
		}
		
		missions.Sort(CompareMissionOrder);
		
		return missions;
	}

	/// <summary>
	/// All catalog missions in one list sorted by their global Order. That is Order 1 to 16 in the
	/// full catalog, or 1 to 6 when only campaign 1 exists.
	/// </summary>
	public List<Mission> GetMissions()
	{
		List<Mission> missions = new List<Mission>();
		foreach(Mission mission in missionRepository.Values)
		{
			missions.Add(mission);
		}
		
		missions.Sort(CompareMissionOrder);
		
		return missions;
	}
	
	/// <summary>
	/// Copies the statistics in dictionary enumeration order, with no sorting by mission Order.
	/// </summary>
	public List<MissionStatistic> GetMissionStatistics()
	{
		List<MissionStatistic> missionStatistics = new List<MissionStatistic>();
		foreach(MissionStatistic missionStatistic in missionStatisticsRepository.Values)
		{
			missionStatistics.Add(missionStatistic);
		}
		return missionStatistics;
	}
	
	/// <summary>
	/// Walks the globally sorted list and returns the mission right after the named one. Because
	/// the flag is tested before the name, the match itself is never returned. Tracing "Bomb Run"
	/// (Order 4): the flag is set on it, and the next pass returns "Shields Up" (Order 5).
	/// </summary>
	public Mission GetNextMission(String currentMissionName)
	{
		List<Mission> missions = this.GetMissions();
		bool foundCurrentMission = false;
		foreach(Mission mission in missions)
		{
			if(foundCurrentMission)
			{
				return mission;
			}
			
			if(mission.Name == currentMissionName)
			{
				foundCurrentMission = true;
			}
		}
		// Reached when the name belongs to the last mission in the catalog or is not in the
		// catalog at all.
		return null;		
	}
	
	/// <summary>
	/// True only for missions with a result that was loaded or added through
	/// UpdateMissionStatistic.
	/// </summary>
	public bool HasStatistic(String missionName)
	{
		return missionStatisticsRepository.ContainsKey(missionName);
	}
	
	/// <summary>
	/// Unlike GetMission, a missing name returns null rather than throwing.
	/// </summary>
	public MissionStatistic GetMissionStatistic(String missionName)
	{
		if(missionStatisticsRepository.ContainsKey(missionName))
		{
			return missionStatisticsRepository[missionName];
		}
		else
		{
			return null;
		}
	}
	
	
	/// <summary>
	/// Comparison for List.Sort that orders campaigns ascending by Order; a null first argument
	/// sorts before a non-null second. Equal Orders return 0, and List.Sort is not stable, so tied
	/// campaigns may come back in any order.
	/// </summary>
	protected int CompareCampaignOrder(Campaign campaignA, Campaign campaignB)
	{
		if(campaignA == null){
			if(campaignB == null)
			{
				return 0;
			}
			else
			{
				return -1;
			}
		}
		else
		{
			if(campaignA.Order > campaignB.Order)
			{
				return 1;
			}
			else if(campaignA.Order < campaignB.Order)
			{
				return -1;
			}
			else
			{
				return 0;
			}
		}
	}
	
	/// <summary>
	/// The same ascending Order comparison for missions, used by both GetMissions overloads. The
	/// distinct Orders 1 to 16 set in Create mean the built catalog produces no ties.
	/// </summary>
	protected int CompareMissionOrder(Mission missionA, Mission missionB)
	{
		if(missionA == null){
			if(missionB == null)
			{
				return 0;
			}
			else
			{
				return -1;
			}
		}
		else
		{
			if(missionA.Order > missionB.Order)
			{
				return 1;
			}
			else if(missionA.Order < missionB.Order)
			{
				return -1;
			}
			else
			{
				return 0;
			}
		}
	}
}
