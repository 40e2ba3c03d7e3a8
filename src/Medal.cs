/*
 * A medal is won once every mission in its dependency list has a Complete statistic, and winning
 * stamps today's date and broadcasts "Medal Won".
 */
using System;
using System.Collections.Generic;

public class Medal
{
	public enum Status {
		Incomplete = 1,
		Won = 2
	}

	private List<string> dependencyList = new List<string>();
	private Status _currentStatus = Status.Incomplete;
	private DateTime _dateWon;
	
	public Medal(string name, string description, string iconName, int order)
	{
		this.Name = name;
		this.Description = description;
		this.IconName = iconName;
		this.Order = order;
	}
	
	public string Name {get;set;}
	public string Description {get;set;}
	public string IconName {get;set;} // Icon Sprite Name
	public int Order {get;set;}
	
	public void AddMissionDependency(string missionName) {
		dependencyList.Add(missionName);
	}
	
	public bool CheckIfWonMedal() {
		
		// An already-won medal reports false, so the win is announced only once.
		if( CurrentStatus == Status.Won) {
			return false;
		}
		
		// An empty dependency list wins at once, while any missing or unfinished dependency stops
		// the check.
		foreach (string depMission in this.dependencyList) {
			
			MissionStatistic ms = CampaignAndMissionRepository.Instance.GetMissionStatistic(depMission);
			
			if(ms == null || ms.status != MissionStatistic.Status.Complete) {
				return false;
			}
		}
		
		MarkAsWon();
		return true;
	}

	/// <summary>
	/// CurrentStatus also has a public setter, so the status can change without this broadcast.
	/// </summary>
	protected void MarkAsWon() {
		CurrentStatus = Status.Won;
		DateWon = DateTime.Today;
		
		Messenger<Medal>.Broadcast("Medal Won", this );
	}
	
	public Status CurrentStatus {
		get { return _currentStatus;}
		set { _currentStatus = value;}
	}
	
	public DateTime DateWon {
		get {return _dateWon;}
		set {_dateWon = value;}
	}
}
