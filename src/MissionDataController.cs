/*
 * Fills the mission detail screen for the mission named by the MISSION_NAME navigation parameter.
 * Start points the play button at the mission and gives the back button the campaign name.
 * SetDescription then adds three rows to the table: description, statistics, and best score with a
 * kill list. A mission with a stored statistic shows date, status, score, kills and lit wing
 * badges; one without shows dashes and the never-played status.
 */
using UnityEngine;
using System;
using System.Text;

public class MissionDataController : MonoBehaviour {
	
		public UILabel missionNameLbl;
		public NavigationButton playButton;
		public NavigationButton backButton;
		public UISprite wingMedal1;
		public UISprite wingMedal2;
		public UISprite wingMedal3;
		public GameObject table;
		public GameObject missionDetailItemPrefab;
		private string wonWingSpriteName = "wing_medal";
		private string greyWingSpriteName = "wing_medal_grey";
		
		private void Start() {
				string missionName = NavigationController.Instance.GetParameter<string>("MISSION_NAME");
				Mission mission = CampaignAndMissionRepository.Instance.GetMission(missionName);
				// The mission name is used as the level the play button loads.
				this.playButton.levelToLoad = mission.Name;
				// The back button passes CAMPAIGN_NAME along when it navigates.
				backButton.AddParameter("CAMPAIGN_NAME", mission.CampaignName);
				this.missionNameLbl.text = mission.Name;
				SetDescription(mission);
		}
		
		private void SetDescription(Mission mission) {
			GameObject item = null;
			DetailItemController cItem = null;
			StringBuilder headerText = new StringBuilder();
			StringBuilder historyText = new StringBuilder();
			
			item = NGUITools.AddChild (table, missionDetailItemPrefab);
			cItem = item.GetComponent<DetailItemController>();
			cItem.SetData("DESCRIPTION", mission.CompleteDescription);

			if (CampaignAndMissionRepository.Instance.HasStatistic(mission.Name)) {
				MissionStatistic statistic = CampaignAndMissionRepository.Instance.GetMissionStatistic(mission.Name);
				UpdateScoreBadges(statistic.GetNumberOfWingsWon());
				
				// The last-played date is written day/month/year.
				headerText.Append("Date Achieved: ").Append(statistic.LastPlayedDate.ToString("dd/MM/yyyy")).Append(Environment.NewLine);
				headerText.Append("Status: ").Append(statistic.status);
				
				historyText.Append("Best Score: ").Append(statistic.GetScore()).Append(Environment.NewLine);
				historyText.Append("Kill List: ").Append(Environment.NewLine);
				// Adds one indented line per mob in the statistic's table, in the dictionary's
				// enumeration order.
				foreach (MobStat stat in statistic.MobTable.Values) {
					historyText.Append("          - ").Append(stat.name).Append(": ").Append(stat.killCount).Append(Environment.NewLine);
				}
			} else {
				headerText.Append("Date Achieved: - ").Append(Environment.NewLine);
				// The status text comes from the NeverPlayed enum name passed through the
				// camel-case splitter.
				headerText.Append("Status: - ").Append(TextUtil.SplitCamelCase(MissionStatistic.Status.NeverPlayed.ToString()));
				
				historyText.Append("Best Score: - ").Append(Environment.NewLine);
				historyText.Append("Kill List: - ");
			}
			
			item = NGUITools.AddChild (table, missionDetailItemPrefab);
			cItem = item.GetComponent<DetailItemController>();
			// The date and status text goes in the STATISTICS row, and the score and kill text
			// goes in the BEST SCORE row below.
			cItem.SetData("STATISTICS", headerText.ToString());
																  
			item = NGUITools.AddChild (table, missionDetailItemPrefab);
			cItem = item.GetComponent<DetailItemController>();
			cItem.SetData("BEST SCORE", historyText.ToString());
				
			UITable tableComponent = table.GetComponent<UITable>();
			// Repositions once, after all three rows exist.
			tableComponent.Reposition();
		}
		
		/// <summary>
		/// All three badges are set grey first, and then one is lit per wing won. For example, 2
		/// lights the first two and leaves the third grey; 3 or more lights all three, and 0 or
		/// less lights none.
		/// </summary>
		private void UpdateScoreBadges(int missionWingsWon) {
				this.wingMedal1.spriteName = this.wonWingSpriteName;
				this.wingMedal1.spriteName = this.greyWingSpriteName;
				this.wingMedal2.spriteName = this.greyWingSpriteName;
				this.wingMedal3.spriteName = this.greyWingSpriteName;
				if(missionWingsWon >= 1) {
					this.wingMedal1.spriteName = this.wonWingSpriteName;
				}
				if(missionWingsWon >= 2) {
					this.wingMedal2.spriteName = this.wonWingSpriteName;
				}
				if(missionWingsWon >= 3) {
					this.wingMedal3.spriteName = this.wonWingSpriteName;
				}
				MarkWingsAsChanged();
		}
		
		/// <summary>
		/// Marks each sprite as changed so the new sprite names are picked up.
		/// </summary>
		private void MarkWingsAsChanged() {
				wingMedal1.MarkAsChanged();
				wingMedal2.MarkAsChanged();
				wingMedal3.MarkAsChanged();
		}
}
