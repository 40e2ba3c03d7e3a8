// Stand-in for the Prime31 Google Play Game Services plugin (sign-in service, not rebuilt): sign-in always fails, calls are recorded.
using System;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 67 // authenticationSucceededEvent is never raised: there is no Google Play here

public static class GPGManager {
	public static event Action<string> authenticationSucceededEvent;
	public static event Action<string> authenticationFailedEvent;

	internal static void RaiseAuthenticationFailed(string error) {
		if (authenticationFailedEvent != null) authenticationFailedEvent(error);
	}
}

public static class PlayGameServices {
	/// <summary>Ids passed to unlockAchievement, in call order.</summary>
	public static List<string> unlockedAchievements = new List<string>();

	/// <summary>Answers at once through GPGManager.authenticationFailedEvent.</summary>
	public static void authenticate() { GPGManager.RaiseAuthenticationFailed("Google Play Game Services not available"); }

	public static void unlockAchievement(string achievementId, bool showsCompletionNotification) {
		unlockedAchievements.Add(achievementId);
		Debug.Log("Google Play: unlock achievement " + achievementId);
	}
}
