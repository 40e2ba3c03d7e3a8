using UnityEngine;

public class DebugUIController : MonoBehaviour {
	
	public UILabel elapsedTime;
	public UILabel fps;
	private float levelTime = 0;
	
	float accum = 0.0f;
	float frames = 0;
	float timeleft;
	float updateInterval = 0.2f;
	
	// Update is called once per frame
	void Update () {
		levelTime+=Time.deltaTime;
		UpdateElapsedTime();
		UpdateFPS ();
	}
	
	private void UpdateElapsedTime() {
		int minutes = 0;
		int seconds = 0;
		// Whole seconds are split into minutes and seconds. For example, 125.7 s shows as "02:05".
		if(levelTime > 0) {
			minutes = ((int)levelTime) / 60;
			seconds = ((int)levelTime) % 60;
		}
		string min = minutes.ToString();
		string sec = seconds.ToString();
		elapsedTime.text = string.Format("{0}:{1}",min.PadLeft(2, '0'), sec.PadLeft(2,'0'));
	}
	private void UpdateFPS() {
		timeleft -= Time.deltaTime;
		// Adds the instantaneous frame rate scaled by timeScale. A paused game (no frame time) adds 0,
		// so it reads 0.
		accum += Time.deltaTime > 0 ? Time.timeScale/Time.deltaTime : 0;
		frames++;
		
		string lowFPSColor = "[009900]";
		string mediumFPSColor = "[FFFF00]";
		string highFPSColor = "[FF0000]";
		string textColor = string.Empty;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 ) {
			// display two fractional digits (f2 format)
			float val = accum/frames;
			// Note that the colour names are inverted: 10 or below is red, 30 or below is yellow,
			// and anything above is green.
			if(val <= 10.0f) {
				textColor = highFPSColor;
			} else if (val <= 30.0f) {
				textColor = mediumFPSColor;
			} else {
				textColor = lowFPSColor;
			}
			fps.text = textColor + val.ToString("f2") + "[-]";
			// Shows the average every 0.2 s, then resets the accumulators. timeleft starts at 0,
			// so the first frame updates immediately.
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}
}
