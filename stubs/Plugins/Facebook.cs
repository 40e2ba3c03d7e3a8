// Stand-in for the Facebook SDK (sign-in service, not rebuilt: always "not logged in"); only IntegrationManager calls it.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class FB {
	/// <summary>Scores passed to PublishScore, in call order.</summary>
	public static List<int> publishedScores = new List<int>();

	public static bool IsLoggedIn { get { return false; } }

	/// <summary>Answers callback(false): not logged in.</summary>
	public static void Login(string permissions, Action<bool> callback) {
		if (callback != null) callback(false);
	}

	public static void PublishScore(int score) {
		publishedScores.Add(score);
		Debug.Log("Facebook: publish score " + score);
	}
}
