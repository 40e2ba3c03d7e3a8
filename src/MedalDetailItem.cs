/*
 * Shows a medal's name and description, with its own icon once it is won and the placeholder icon
 * for any other status.
 */
using UnityEngine;

public class MedalDetailItem : DetailItemController {
	public UISprite medalIcon;
	
	public virtual void SetData(Medal medal) {
		base.SetData(medal.Name, medal.Description);
		string icon = "medal_unknown";
		if(medal.CurrentStatus == Medal.Status.Won) {
			icon = medal.IconName;
		}
		medalIcon.spriteName = icon;
	}
}
