using System.Collections.Generic;


/// <summary>
/// Mission definition with unlock dependencies and achievement names.
/// </summary>
public class Mission
{	
	private string _name;
	private string _shortDescription;
	private string _completeDescription;
	private string _largeIconName;
	private string _campaignName;
	private int _order;
		
	/// <summary>
	/// List of Missions that need to be completed before this one is unlocked.
	/// </summary>
	private List<string> missionDependencyList = new List<string>();
	
	private List<string> achievementList = new List<string>();
	
	/// <summary>
	/// Initializes a new instance of the <see cref="Mission"/> class.
	/// </summary>
	/// <param name="name">Mission name.</param>
	/// <param name="shortDescription">Mission short description.</param>
	/// <param name="completeDescription">Mission complete description.</param>
	/// <param name="largeIconName">Mission icon used in Galaxy Map (Sprite Name ]).</param>
	/// <param name="campaignName">Name of the campaign the mission belongs to.</param>
	/// <param name="order">Mission order.</param>
	public Mission(string name, string shortDescription, string completeDescription, string largeIconName, string campaignName, int order)
	{
		_name = name;
		_shortDescription = shortDescription;
		_completeDescription = completeDescription;
		_largeIconName = largeIconName;
		_campaignName = campaignName;
		_order = order;
	}
	
	public string Name {get{return _name;}}
	public string ShortDescription {get{return _shortDescription;}}
	public string CompleteDescription {get{return _completeDescription;}}
	public string LargeIconName {get{return _largeIconName;}}
	public string CampaignName {get{return _campaignName;}}
	public int Order {get{return _order;}}
	
	public bool Locked {
		get {
			// Locked while any dependency has no statistic or is not Complete; a mission with no
			// dependencies is always unlocked.
			foreach(string missionName in this.missionDependencyList) {
				if ( !CampaignAndMissionRepository.Instance.HasStatistic( missionName ) || 
				    CampaignAndMissionRepository.Instance.GetMissionStatistic( missionName ).status != MissionStatistic.Status.Complete) {
					
					return true;
				}
			}
			return false;
		}
	}
	
	/// <summary>
	/// Adds the mission to the list.
	/// </summary>
	/// <param name="mission">Mission dependency</param>
	public void AddMissionDependency(Mission mission) {
		// Only the name is stored, so renaming a mission breaks the dependency.
		missionDependencyList.Add(mission.Name);
	}
	
	/// <summary>
	/// Adds the name of the achievement to the list.
	/// </summary>
	/// <param name="achievementName">Achievement name</param>
	public void AddAchievement(string achievementName) {
		// Duplicates are allowed.
		achievementList.Add(achievementName);
	}
	
	public List<string> GetMissionAchievements() {
		// Returns the live list, so changes made by callers affect this mission.
		return achievementList;
	}
}
