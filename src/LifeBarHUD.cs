/*
 * A life bar with an optional countdown and name label, shown or hidden as a whole by DisplayHUD.
 * HUDController attaches it and feeds it values.
 */
using UnityEngine;

public class LifeBarHUD : MonoBehaviour {
	
	public UISlider 		vitalBar;
	public UISprite 		lifeBarSprite;
	public UILabel 			countdownLabel;
	public UISprite			countdownFrameSprite;
	public UILabel 			destructibleNameLabel;
	public UISprite			destructibleFrameSprite;
	public bool 			startEnabled = true; 
	public bool 			displayTimer = true; 
	public bool 			displayName = true;
	public Color 			lifeBarColor = Color.white;
	
	void Start () {
		DisplayHUD(startEnabled, displayTimer);
	}
	
	public void UpdateValue(string name, int currentValue, int maxValue, float secondsToOverload, float secondsElapsed) {
		float progress = (float) currentValue / (float) maxValue;
		vitalBar.sliderValue = progress;
		
		// Remaining seconds are truncated, and a negative value shows 00:00. For example, 130.7 to
		// overload with 5 elapsed gives 125, shown as "02:05".
		int secsToOverload = (int) ( secondsToOverload - secondsElapsed );
		int minutes = 0;
		int secs = 0;
		
		if(secsToOverload > 0) {
			minutes = secsToOverload / 60;
			secs = secsToOverload % 60;
		}
		
		string mintues = minutes.ToString();
		string secs2 = secs.ToString();
		
		countdownLabel.text = string.Format ("{0}:{1}", mintues.PadLeft(2,'0'), secs2.PadLeft(2,'0') );
		destructibleNameLabel.text = name.ToUpper();
	}
	
	public void DisplayHUD(bool isEnabled, bool displayCountdown) {
		lifeBarSprite.color = lifeBarColor;
		displayTimer = displayCountdown;
		
		// Toggles every widget first, then turns the countdown and name parts back off according
		// to their flags.
		UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
		foreach (UIWidget widget in widgets) {
			widget.enabled = isEnabled;
		}
		
		if(isEnabled) {
			countdownLabel.enabled = displayTimer;
			countdownFrameSprite.enabled = displayTimer;
			destructibleNameLabel.enabled = displayName;
			destructibleFrameSprite.enabled = displayName;
		}
		
	}

}
