/*
 * A mission objective progress bar and count label. For example, 7 of 12 sets the slider to about
 * 0.58 and shows "07 / 12".
 */
using UnityEngine;

public class MissionObjectiveHUD : MonoBehaviour {
	
	public UISlider 		progressBar;
	public UIFilledSprite 	progresBarSprite;
	public UILabel 			countLabel;
	public UISprite 		objectiveSprite;
	public Color 			progresBarColor = Color.white;
	
	// Use this for initialization
	void Start () {
		progresBarSprite.color = progresBarColor;
	}
	
	public void UpdateValue(int currentValue, int maxValue) {
		float progress = (float) currentValue / (float) maxValue;
		progressBar.sliderValue = progress;
		
		string currentValue2 = currentValue.ToString();
		string maxValue2 = maxValue.ToString();
		
		countLabel.text = string.Format ("{0} / {1}", currentValue2.PadLeft(2,'0'), maxValue2.PadLeft(2,'0') );
	}
	
}
