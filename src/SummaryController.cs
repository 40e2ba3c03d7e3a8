/*
 * Builds and shows the end-of-mission summary. SetSummary is the entry point: it shows the summary
 * UI and clears earlier state with Reset. It then stores the results and builds the title,
 * subtitle, score, kill lines and merged achievement IDs, and sets the wing badges, medal panel
 * and promotion panel. UpdateSummaryText writes it all to the labels and the table. The out button
 * is told about success, a medal and a promotion so it can step through those panels.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;

public class SummaryController : MonoBehaviour {
	
		/// <summary>
		/// Set in Awake; the most recently awakened controller replaces any earlier one.
		/// </summary>
		public static SummaryController Instance;
		public GameObject summaryUI;
		
		public UILabel title;
		public UILabel subtitle;
		public UILabel score;
		public GameObject summaryTable;
		public GameObject summaryHeaderPrefab;
		public GameObject killListPrefab;
		public GameObject achievementListPrefab;
		
		public UISprite wingMedal1;
		public UISprite wingMedal2;
		public UISprite wingMedal3;
		
		public UISprite newRankBadgeSprite;
		public UILabel newRankName;
		public UILabel newRankDescription;
		
		public UISprite wonMedalSprite;
		public UILabel wonMedalName;
		public UILabel wonMedalDescription;
		
		public SummaryNavigationButton outButton;
		public NavigationButton retryButton;
		
		private bool wonMedal = false;
		private Medal medalWon = null;
		private bool gotPromoted = false;
		
		private string titleItem = string.Empty;
		private string subTitleItem = string.Empty;
		private string scoreItem = string.Empty;
		
		private int missionWingsWon = 0;
		
		private string wonWingSpriteName = "wing_medal";
		private string greyWingSpriteName = "wing_medal_grey";
		
		/// <summary>
		/// SetSummary replaces these with the caller's lists, so the Reset at the start of a later
		/// call clears the lists an earlier caller passed in.
		/// </summary>
		private List<MobStat> mobStatList = new List<MobStat>();
		private List<string> missionAchievementList = new List<string>();
		private List<string> careerAchievementList = new List<string>();
		
		private List<string> mobItems = new List<string>();
		private List<string> allAchievementList = new List<string>();
		
		private void Awake () {
				Instance = this;
		}
		
		// Use this for initialization
		private void Start () {
			// Retry reloads the scene that is open now.
			retryButton.levelToLoad = Application.loadedLevelName;
			Reset();
		}
		
		public void SetSummary(bool isLevelComplete, int missionWings, int score, List<MobStat> mobStatList, List<string> missionAchievementList, List<string> careerAchievementList, bool wonMedal, Medal medalWon, bool gotPromoted) {
				// The summary UI may start inactive, so it is switched on before it is filled.
				if (!summaryUI.activeSelf) {
						summaryUI.SetActive(true);
				}
				
				// Reset must come before the assignments below, or it would clear the lists just
				// passed in.
				Reset();
				this.missionWingsWon = missionWings;
				this.mobStatList = mobStatList;
				this.missionAchievementList = missionAchievementList;
				this.careerAchievementList = careerAchievementList;
				this.wonMedal = wonMedal;
				this.medalWon = medalWon;
				this.gotPromoted = gotPromoted;
								
				if (isLevelComplete) {
					AddTitleItem ("SUCCESS");
					outButton.missionSuccessful = true;
				} else {
					AddTitleItem ("FAILURE");
				}
				
				// The subtitle is the current mission's name, taken from the level controller.
				AddSubTitleItem (LevelController.Instance.GetMission().Name);
				AddScoreItem (score);
				AddMobItems ();
				AddAchievementItems ();
				UpdateScoreBadges ();
				UpdateMedalWonData();
				UpdateNewRankData();
				UpdateSummaryText ();
		}
		protected void AddTitleItem(string title) {
			titleItem = title;
		}
		protected void AddSubTitleItem(string subTitle) {
			subTitleItem = subTitle;
		}
		protected void AddScoreItem(int score) {
			// Wraps the score in NGUI colour tags: 1500 becomes "[009900]1500[-]", which is green
			// and then the colour reset.
			scoreItem = "[009900]" + score + "[-]";
		}
		protected void AddMobItems() {
			foreach(MobStat stat in mobStatList) {
				// For example, a mob named Scout with 3 of 5 spawns killed gives "- Scout: (3 /
				// 5)".
				string item = "- " + stat.name + ": (" + stat.killCount + " / " + stat.spawnCount + ")";
				mobItems.Add(item);
			}
		}
		protected void AddAchievementItems() {
			// Mission achievements come first, then career ones.
			allAchievementList.AddRange(this.missionAchievementList);
			allAchievementList.AddRange(this.careerAchievementList);
		}
		protected void UpdateMedalWonData() {
			if (wonMedal) {
				this.outButton.WonMedal = wonMedal;
				// When wonMedal is true, medalWon must be non-null.
				wonMedalSprite.spriteName = medalWon.IconName;
				wonMedalName.text = medalWon.Name;
				wonMedalDescription.text = medalWon.Description;
			}
		}
		protected void UpdateNewRankData() {
			if (gotPromoted) {
				this.outButton.GotPromoted = gotPromoted;
				Career career = CareerRepository.Instance.GetCareer();
				// The rank's enum value indexes the badge, energy and science arrays, so each
				// array needs an entry for every rank. Rank value 2, for example, reads index 2 of
				// all three.
				newRankBadgeSprite.spriteName = GameController.Instance.rankBadgesSpriteNames[(int)career.PilotRank];
				newRankName.text = career.GetRankName();
				string description = "You have been Promoted." + Environment.NewLine
							+ "You won " + GameController.Instance.energyCellsPerRank[(int)career.PilotRank] + " Energy Cells and " + GameController.Instance.scienceCellsPerRank[(int)career.PilotRank] + " Science Cells to customize your Drone.";
				newRankDescription.text = description;
			}
		}
		/// <summary>
		/// Reads only the state SetSummary built; called before that, it writes empty text.
		/// </summary>
		public void UpdateSummaryText () {
				title.text = titleItem;
				subtitle.text = subTitleItem;
				score.text = scoreItem;
				AddAchievementList();
				AddKillList ();
				RepositionTable ();
		}
		private void RepositionTable() {
			UITable table = summaryTable.GetComponent<UITable>();
			table.Reposition();
		}
		/// <summary>
		/// Joins the kill lines into one label, each line ending in a newline. With no mobs,
		/// neither the header nor the row is added.
		/// </summary>
		private void AddKillList() {
				StringBuilder strBuilder = new StringBuilder();
				foreach (string str in mobItems) {
						strBuilder.Append(str).Append(Environment.NewLine);
				}
				
				if (strBuilder.ToString() != string.Empty) {
					AddSummaryHeader("KILLS");
					GameObject item = (GameObject)GameObject.Instantiate(killListPrefab);
					item.name = "Item 01";
					UILabel label = item.GetComponentInChildren<UILabel>();
					label.text = strBuilder.ToString();
					// The row is instantiated without a parent, so it is parented here with zero
					// local position and unit scale before the table lays it out.
					item.transform.parent = summaryTable.transform;
					item.transform.localPosition = new Vector3(0,0,0);
					item.transform.localScale = new Vector3(1f,1f,1f);
					
				}

		}
		/// <summary>
		/// Adds one header, then one row per achievement ID, each looked up through the achievement
		/// manager.
		/// </summary>
		private void AddAchievementList() {
				if (allAchievementList.Count > 0) {
					AddSummaryHeader("ACHIEVEMENTS UNLOCKED");
					int count = 0;
					foreach (string ach in allAchievementList) {
					GameObject item = NGUITools.AddChild(this.summaryTable, this.achievementListPrefab);
					item.name = "Item 01";
					SummaryAchievementItem label = item.GetComponentInChildren<SummaryAchievementItem>();
					label.SetData(AchievementManager.Instance.GetAchievement(ach));
					count++;
					}
				}

		}
		private void AddSummaryHeader(string labelText) {
				GameObject item = NGUITools.AddChild(this.summaryTable, this.summaryHeaderPrefab);
				item.name = "Item 01";
				UILabel label = item.GetComponentInChildren<UILabel>();
				label.text = labelText;
		}
		/// <summary>
		/// All three badges are set grey, and then one is lit per wing won. For example, 1 lights
		/// only the first; 3 or more lights all three.
		/// </summary>
		private void UpdateScoreBadges() {
				this.wingMedal1.spriteName = this.wonWingSpriteName;
				this.wingMedal1.spriteName = this.greyWingSpriteName;
				this.wingMedal2.spriteName = this.greyWingSpriteName;
				this.wingMedal3.spriteName = this.greyWingSpriteName;
				
				if(this.missionWingsWon >= 1) {
					wingMedal1.spriteName = this.wonWingSpriteName;
				}
				if(this.missionWingsWon >= 2) {
					wingMedal2.spriteName = this.wonWingSpriteName;
				}
				if(this.missionWingsWon >= 3) {
					wingMedal3.spriteName = this.wonWingSpriteName;
				}
				MarkWingsAsChanged();
		}
		
		private void MarkWingsAsChanged() {
			wingMedal1.MarkAsChanged();
			wingMedal2.MarkAsChanged();
			wingMedal3.MarkAsChanged();
		}
		
		/// <summary>
		/// Clears the lists, flags and text built for a summary. Labels and table rows already
		/// created are left as they are.
		/// </summary>
		public void Reset() {
			mobStatList.Clear();
			missionAchievementList.Clear();
			careerAchievementList.Clear();
			allAchievementList.Clear();
			wonMedal = false;
			medalWon = null;
			gotPromoted = false;
			titleItem = string.Empty;
			subTitleItem = string.Empty;
			scoreItem = string.Empty;
			missionWingsWon = 0;
			mobItems.Clear();
		}
		
}
