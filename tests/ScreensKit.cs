using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Shared steps of the screen, career and catalogue tests: start or restart the game on a level of the host,
/// click as NGUI does, read the console, build the few widgets a screen the host lacks needs, record a played mission.
/// </summary>
static class Kit
{
	/// <summary>A first run: fresh world and PlayerPrefs, then the level (the main screen by default) and one frame.</summary>
	public static void Fresh(string level = Levels.MainScreen, bool isFree = false, System.Action setup = null)
	{
		TestWorld.Fresh();
		Boot(level, isFree, setup);
	}

	/// <summary>A later run: an empty world that keeps the PlayerPrefs file, then the level.</summary>
	public static void Restart(string level = Levels.MainScreen, bool isFree = false, System.Action setup = null)
	{
		TestWorld.Restart();
		Boot(level, isFree, setup);
	}

	static void Boot(string level, bool isFree, System.Action setup)
	{
		Levels.Register();
		((GameObject)Resources.Load(MainGameControllerPrefab.NAME)).GetComponent<GameController>().isFree = isFree;
		if (setup != null) setup();
		Engine.LoadLevel(level);
		Engine.Step();
	}

	public static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

	/// <summary>A click as NGUI delivers it: nothing on a disabled button. True when it went through.</summary>
	public static bool Click(GameObject button, Component receiver = null, string function = "OnClick") =>
		Ui.Click(button, receiver == null ? null : receiver.gameObject, function);
	public static bool Click(Component button, Component receiver = null, string function = "OnClick") =>
		Click(button.gameObject, receiver, function);

	/// <summary>A click on the button called `name` below the panel, sent to the panel's `function` (a UIButtonMessage).</summary>
	public static bool Click(Component panel, string name, string function) => Click(Ui.Find(panel.gameObject, name), panel, function);

	/// <summary>Runs the action (and the frame after it) and returns what the game wrote to the console.</summary>
	public static string Log(System.Action action, bool step = true)
	{
		TextWriter old = System.Console.Out;
		StringWriter log = new StringWriter();
		System.Console.SetOut(log);
		try { action(); if (step) Engine.Step(); }
		finally { System.Console.SetOut(old); }
		return log.ToString();
	}

	/// <summary>Saves a played mission in the repository, as LevelController does at a mission's end.</summary>
	public static MissionStatistic Played(string mission, bool complete, int kills = 0, int spawns = 0, int scoreValue = 100)
	{
		MissionStatistic ms = new MissionStatistic(CampaignAndMissionRepository.Instance.GetMission(mission));
		for (int i = 0; i < spawns; i++) ms.AddSpawn("Alien Fighter", scoreValue, Destructible.MobType.Ship);
		for (int i = 0; i < kills; i++) ms.AddKill("Alien Fighter", scoreValue, Destructible.MobType.Ship);
		ms.status = complete ? MissionStatistic.Status.Complete : MissionStatistic.Status.Incomplete;
		CampaignAndMissionRepository.Instance.UpdateMissionStatistic(ms);
		return ms;
	}

	public static T Add<T>(string name, GameObject parent = null) where T : Component => Levels.Obj(name, parent).AddComponent<T>();

	public static string Text(GameObject row, string child) => Ui.Find(row, child).GetComponent<UILabel>().text;
}
