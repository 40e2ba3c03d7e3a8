/*
 * Holds the player's career profile: callsign, difficulty, rank and running counters. It derives
 * totals from the mission statistics in the shared repository: the summed scores of completed
 * missions, their count, and kill counts merged per mob name. CheckForPromotion passes the total
 * score to the game controller to pick a rank, and broadcasts a promotion when that rank differs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Career
{
	public enum Difficulty
	{
		Easy = 1,
		Medium = 2,
		Hard = 3
	}

	public enum Rank
	{
		Cadet = 0,
		SecondLieutenant = 1,
		Lieutenant = 2
	}
	
	/// <summary>
	/// The name of the dude playing.
	/// </summary>
	public string Callsign { get; set; }
	
	public DateTime CreationDate { get; set; }
	
	private Difficulty _difficultyLevel = Difficulty.Medium;
	public Difficulty DifficultyLevel 
	{
		get { return _difficultyLevel; }
		set { _difficultyLevel = value; }
	}
	
	private Rank _pilotRank;

	public int TargetsBombed;
	public int TargetsDisabled;
	public int TargetsGunned;
	public int ItemsCollected;
	public int TargetsBlastWithOneShot;
	public int MissionsInARollWithoutDeath;
	public int MissionsInARollWithoutCollision;
	public bool FailedAnyMission;

	public Rank PilotRank
	{	
		get { return _pilotRank; }
		set { _pilotRank = value; }
	}
	
	public string GetRankName() {
		string rank = PilotRank.ToString();
		string humanizedRank = TextUtil.SplitCamelCase( rank );
		return humanizedRank;
	}


	public int GetCompletedMissionsTotalScore() {
		int score = 0;
		// Only Complete statistics count, and each score already includes the difficulty modifier
		// applied in MissionStatistic.GetScore.
		foreach( MissionStatistic ms in CampaignAndMissionRepository.Instance.GetMissionStatistics()) {
			if ( ms.status == MissionStatistic.Status.Complete ) {
				score += ms.GetScore();
			}
		}
		
		return score;
	}
	
	public int GetCompletedMissionsCount() {
		
		List<Mission> allMissions = CampaignAndMissionRepository.Instance.GetMissions();		
		int completedMissionsCount = 0;
		
		foreach( Mission m in allMissions) {
			// Walks the mission list rather than the statistics, so missions with no statistic (a
			// null result) are skipped.
			MissionStatistic ms = CampaignAndMissionRepository.Instance.GetMissionStatistic(m.Name);
			if( ms != null && ms.status == MissionStatistic.Status.Complete ) {
				completedMissionsCount++;
			}
		}
		
		return completedMissionsCount;
	}

	public Dictionary<string, int> GetCompletedMissionsKillList() {
		
		Dictionary<string, int> killList = new Dictionary<string, int>();

		List<MissionStatistic> missionStatistics = CampaignAndMissionRepository.Instance.GetMissionStatistics();
		
		foreach( MissionStatistic ms in missionStatistics) {
			if ( ms.status == MissionStatistic.Status.Complete ) {

				Dictionary<string, MobStat> mobTable = ms.MobTable;
				foreach(MobStat mob in mobTable.Values)
				{
					string mobName = mob.name;
					int killCount = 0;
					// Counts for the same mob name are summed across missions, so 3 kills in one
					// mission and 2 in another give 5.
					if(killList.ContainsKey(mobName)) {
						killCount = mob.killCount + killList[mobName];
						killList[mobName] = killCount;
					} else {
						killCount = mob.killCount;
						killList.Add(mobName, killCount);
					}
				}
			}
		}
		
		return killList;
	}
	
	public bool CheckForPromotion() {
		
		Rank oldRank = this.PilotRank;
		// Rank is judged on the total completed score, and the new rank is written to the
		// repository's career, which need not be this object.
		Rank newRank = GameController.Instance.CheckPilotRank( GetCompletedMissionsTotalScore());

		if( oldRank != newRank ) {
			CareerRepository.Instance.GetCareer().PilotRank = newRank;
			Messenger<Rank>.Broadcast("Pilot Promoted", newRank );
			return true;
		}
		else {
			return false;
		}
	}
}
