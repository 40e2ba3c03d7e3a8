/*
 * Per-mission record of play, holding flags and timers, a per-mob table of spawn and kill counts,
 * and a base score built from kills. Scores shown to the player pass through the game controller's
 * difficulty modifier. The share of the best possible score decides how many wings, one to three,
 * a completed mission earns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MissionStatistic
{
	private int baseMisionScore = 0;
		
	public enum Status {
		NeverPlayed = 1,
		Incomplete = 2,
		Complete = 3
	}
	
	public Status status = Status.NeverPlayed;
		
	private Dictionary<string, MobStat> _mobTable = new Dictionary<string, MobStat>();

	public MissionStatistic(Mission mission)
	{
		this.Name = mission.Name;
		this.LastPlayedDate = System.DateTime.Now;
	}

	public string Name { get; set;}
	public DateTime LastPlayedDate { get; set;}
	public float MissionElapsedTime {get;set;}
	public float BossFightElapsedTime {get;set;}

	public Dictionary<string, MobStat> MobTable {
		get { return _mobTable; }
	}
	
	public bool UsedExtraDrone { get; set; }
	public bool UsedBlastCannon { get; set; }
	public bool UsedMiniDrones { get; set; }
	public bool TookCollisionDamage { get; set; }
	public bool TookRayGunDamage { get; set; }
	public bool TookGridRayDamage { get; set; }
	
	public float NpcShipHullIntegrity { get; set; }
	public bool NpcShipBombed { get; set; }
	
	public bool BossLaunched { get; set; }
	
	public int EnergyCellsCollected { get; set; }
	public int ScienceCellsCollected { get; set; }
	
	public bool AllDefenseObjectsAlive { get; set; }	
	
	public void AddSpawn(string mobName, int scoreValue, Destructible.MobType mobType) {
		MobStat ms;
		
		// A mob's score value and type are fixed by the first spawn recorded; later spawns only
		// raise its count.
		if ( MobTable.ContainsKey( mobName ) ) {
			ms = MobTable[mobName];	
			
		} else {
			ms = new MobStat( mobName, scoreValue );
			ms.mobType = mobType;
			MobTable.Add( mobName, ms );
		}
		
		ms.AddSpawnCount();
	}
	
	public void AddKill(string mobName, int mobScoreValue, Destructible.MobType mobType) {
		baseMisionScore += mobScoreValue;
		
		// A kill for a mob that never spawned registers the mob first, which also counts one
		// spawn.
		if ( !MobTable.ContainsKey(mobName) ) {
			AddSpawn( mobName, mobScoreValue, mobType ); 
		}
		
		MobStat ms = MobTable[mobName];
		ms.AddKillCount();
		Messenger<string, int>.Broadcast( "Mob Destroyed", ms.name, ms.killCount );
	}
	
	
	/// <summary>
	/// Gets the score of this mission, censidering the current game difficulty level modifier
	/// </summary>
	/// <returns>The adjusted score.</returns>
	public int GetScore() {
		return CalculateScore(this.baseMisionScore);
	}
	
	public int GetBaseMissionScore() {
		return baseMisionScore;
	}
	
	public void SetBaseMissionScore(int newMissionScore) {
		this.baseMisionScore = newMissionScore;
	}
	
	private int CalculateScore(int baseScore) {
		// Floors after scaling: base 150 with modifier 1.5 gives 225, and with 0.75 gives 112.
		return Mathf.FloorToInt(baseScore * GameController.Instance.GetScoreModifier());
	}
	
	public float GetScoreCompletionPercentage() {
		float percentage = 0.0f;
		int maxScore = 0;
		foreach(MobStat ms in this._mobTable.Values) {
			// The maximum assumes every spawned mob is killed, each scaled on its own; 4 spawns
			// worth 100 at modifier 1 give 400.
			maxScore += CalculateScore(ms.baseScoreValue) * ms.spawnCount;
		}
		
		if(GetScore() > 0) {
			// Integer math truncates, so a score of 300 out of a maximum of 400 gives 75; with no
			// score the result stays 0.
			percentage = GetScore() * 100 / maxScore;
		}
		
		return percentage;
	}
	
	public MobStat GetMobStat(string mobName) {
		if( this._mobTable.ContainsKey( mobName )) {
			return this._mobTable[mobName];
		}
		return null;	
	}
	
	public int GetNumberOfWingsWon() {
		if( this.status != Status.Complete) {
			return 0;
		}
		
		float missionScorePercentage = GetScoreCompletionPercentage();
		// 50% or less earns one wing, up to 85% earns two, and anything above earns three; 75%
		// earns two.
		if(missionScorePercentage <= 50) {
			return 1;
		} else if( missionScorePercentage <= 85) {
			return 2;
		} else {
			return 3;
		}
	}
}
