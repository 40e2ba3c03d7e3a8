using System;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A fresh start for each test, as a new run of the game: an empty engine world, its own PlayerPrefs file,
/// no listeners and no repository singletons left from the previous test.
/// </summary>
static class TestWorld
{
	public static string PrefsPath { get; private set; }

	public static void Fresh()
	{
		if (PrefsPath != null) File.Delete(PrefsPath);
		PrefsPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".prefs");
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS_PATH", PrefsPath);
		Restart();
	}

	/// <summary>A later run of the game: an empty world that keeps the PlayerPrefs file.</summary>
	public static void Restart()
	{
		Engine.Reset();
		Messenger.Cleanup();
		Forget();
	}

	/// <summary>Drops the repositories kept in memory, so the next access reads PlayerPrefs again (a restart).</summary>
	public static void Forget()
	{
		foreach (Type t in new[] { typeof(CareerRepository), typeof(CampaignAndMissionRepository), typeof(MedalRepository), typeof(SettingsRepository), typeof(Settings) })
			t.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}
}
