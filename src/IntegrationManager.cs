using UnityEngine;

/// <summary>
/// The game's link to the social services: Facebook (login, score) and Google Play (achievements).
/// </summary>
public class IntegrationManager : MonoBehaviour {

	public static IntegrationManager Instance;

	public string facebookPermissions = "publish_actions";

	void Awake() {
		Instance = this;
	}

	public void Login() {
		FB.Login(facebookPermissions, OnLogin);
	}

	private void OnLogin(bool isLoggedIn) {
		Debug.Log("Facebook login: " + (isLoggedIn ? "logged in" : "not logged in"));
	}

	/// <summary>
	/// Publishes the career's total score; does nothing unless logged in.
	/// </summary>
	public void PublishScore() {
		if (FB.IsLoggedIn) {
			FB.PublishScore(CareerRepository.Instance.GetCareer().GetCompletedMissionsTotalScore());
		}
	}

	/// <summary>
	/// Reports every unlocked achievement to Google Play, then calls the callback, if any.
	/// </summary>
	public void SynchronizeAchievements(System.Action callback) {
		foreach (Achievement achievement in AchievementManager.Instance.ListAchievements()) {
			if (achievement.CurrentStatus == Achievement.Status.Unlocked) {
				PlayGameServices.unlockAchievement(achievement.googleGameServiceID, false);
			}
		}
		if (callback != null) {
			callback();
		}
	}
}
