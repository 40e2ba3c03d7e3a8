using UnityEngine;

public class SummaryNavigationButton : NavigationButton {
	
	public TweenScale summaryDataTween;
	public TweenScale promotionDataTween;
	public TweenScale medalDataTween;
	public UIButton nextBtn;
	public UIButton controlRoomBtn;
	
	
	public bool missionSuccessful = false;
	
	public bool GotPromoted = false;
	private bool displayedPromotionData = false;
	
	public bool WonMedal = false;
	private bool displayedMedalData = false;
	private bool displayedSummaryData = false;
	
	private void Start()
	{
		// Deactivate the control room button at the beginning
		// because the player has to click the next button
		// in order to be sure he saw the player promotion/medal information
		controlRoomBtn.isEnabled = false;
		
		if (WonMedal)
		{
			this.DisplayMedalData();
		}
		else if(GotPromoted)
		{
			this.DisplayPromotionData();
		}
		else
		{
			this.DisplaySummaryData();
		}
	}
	
	/// <summary>
	/// Each click moves forward one panel. Only after the summary has been shown does a click
	/// navigate away.
	/// </summary>
	protected override void OnClick () {
		if(GotPromoted && !displayedPromotionData)
		{
			DisplayPromotionData();
			return;	
		}
		// Promotion is checked before the medal here. With both set, the medal shows first from
		// Start, and the next click shows the promotion.
		if(WonMedal && !displayedMedalData)
		{
			DisplayMedalData();
			return;	
		}
		if(!displayedSummaryData)
		{
			DisplaySummaryData();
			return;	
		}
		
			
		Mission nextMission = CampaignAndMissionRepository.Instance.GetNextMission(Application.loadedLevelName);
		// A locked next mission sends the player to the "Game Screen" instead.
		if(nextMission != null) {
			if(!nextMission.Locked) {
				levelToLoad = nextMission.Name;
			} else {
				levelToLoad = "Game Screen";
			}
		} else {
			// With no next mission, a success goes to the credits. A failure disables the next
			// button and stays on this screen.
			if(missionSuccessful) {
				levelToLoad = "Credits Screen";
			} else {
				nextBtn.isEnabled = false;
				return;
			}
		}
		
		base.OnClick ();
	}
	
	private void DisplayPromotionData()
	{
		displayedPromotionData = true;
		
		summaryDataTween.Play(false);
		promotionDataTween.Play(true);
		medalDataTween.Play(false);	
	}
	
	private void DisplayMedalData()
	{
		displayedMedalData = true;
		
		summaryDataTween.Play(false);
		promotionDataTween.Play(false);
		medalDataTween.Play(true);
	}
	
	private void DisplaySummaryData()
	{
		// The control room button is enabled only once the summary panel has been reached.
		controlRoomBtn.isEnabled = true;
		displayedSummaryData = true;
	
		summaryDataTween.Play(true);
		promotionDataTween.Play(false);
		medalDataTween.Play(false);
		
		if(!missionSuccessful) {
			// Disable the next button if you have failed the mission
			// it will toggle the collider
			nextBtn.isEnabled = false;
		}
	}
	
}
