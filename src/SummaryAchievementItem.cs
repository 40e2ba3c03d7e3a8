/*
 * Shows one achievement's sprite, name and description. All three are tinted with the achieved
 * colour when the achievement is unlocked, and with the unachieved colour for any other status.
 */
using UnityEngine;

public class SummaryAchievementItem : MonoBehaviour {

    public UISprite achievSprite;
    public UILabel achievNameLabel;
    public UILabel achievDescriptionLabel;
    public Color achievedColor;
    public Color unachievedColor;

    public void SetData(Achievement achiev)
    {
        achievSprite.spriteName = achiev.spriteName;
        achievNameLabel.text = achiev.name;
        achievDescriptionLabel.text = achiev.description;

        if (achiev.CurrentStatus == Achievement.Status.Unlocked)
        {
            achievSprite.color = this.achievedColor;
            achievNameLabel.color = this.achievedColor;
            achievDescriptionLabel.color = this.achievedColor;
        }
        else
        {
            achievSprite.color = this.unachievedColor;
            achievNameLabel.color = this.unachievedColor;
            achievDescriptionLabel.color = this.unachievedColor;
        }

    }
}
