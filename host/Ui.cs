using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// The host's hands and eyes on NGUI: clicks as NGUI delivers them (OnClick, or the widget's callback on its
/// receiver, never to a disabled button) and the screen as text (the labels of the shown widgets).
/// </summary>
public static class Ui {

	/// <summary>Where the transcript goes (the game's own Debug output may be sent elsewhere).</summary>
	public static TextWriter Out = Console.Out;

	public static void Say(string line) {
		Out.WriteLine(line);
	}

	/// <summary>
	/// A click on button: nothing when its UIButton is disabled; else OnClick on the button, or the callback
	/// `function` on `receiver` (what a UIButtonMessage sends). Returns whether the click went through.
	/// </summary>
	public static bool Click(GameObject button, GameObject receiver = null, string function = "OnClick") {
		UIButton b = button.GetComponent<UIButton>();
		string name = Text(button);
		if (b != null && !b.isEnabled) {
			Say("  click [" + name + "]: disabled, nothing happens");
			return false;
		}
		Say("  click [" + name + "]" + (receiver != null ? " -> " + receiver.name + "." + function : ""));
		(receiver ?? button).SendMessage(function, SendMessageOptions.DontRequireReceiver);
		return true;
	}

	/// <summary>The first object called `name` below root (inactive ones too).</summary>
	public static GameObject Find(GameObject root, string name) {
		foreach (Transform t in root.GetComponentsInChildren<Transform>(true)) {
			if (t.name == name) {
				return t.gameObject;
			}
		}
		return null;
	}

	/// <summary>Prints what root shows: labels, buttons, loadout rows (and sprite names when asked).</summary>
	public static void Print(string title, GameObject root, bool sprites = false) {
		Say("  +-- " + title);
		Walk(root.transform, sprites);
	}

	static void Walk(Transform t, bool sprites) {
		GameObject go = t.gameObject;
		if (!go.activeSelf || t.localScale.x == 0f) {
			return;
		}
		UIButton button = go.GetComponent<UIButton>();
		if (button != null) {
			Say("  | [" + Text(go) + "]" + (button.isEnabled ? "" : " (disabled)"));
			return;
		}
		DroneConfigItem row = go.GetComponent<DroneConfigItem>();
		if (row != null) {
			Say("  | " + Row(row));
			return;
		}
		UILabel label = go.GetComponent<UILabel>();
		if (label != null && label.enabled && label.text != "") {
			Say("  | " + Clean(label.text).Replace("\n", "\n  |   "));
		}
		UISprite sprite = go.GetComponent<UISprite>();
		if (sprites && sprite != null && sprite.enabled && sprite.spriteName != "") {
			Say("  | (" + go.name + ": " + sprite.spriteName + ")");
		}
		for (int i = 0; i < t.childCount; i++) {
			Walk(t.GetChild(i), sprites);
		}
	}

	/// <summary>A loadout row: name, one box per level (o base, # energized, . empty, x locked), its -/+ buttons.</summary>
	public static string Row(DroneConfigItem row) {
		string boxes = "";
		foreach (UISprite s in row.levelSprites) {
			if (s.enabled) {
				boxes += s.color == row.minimumEnergyColor ? "o" : s.color == row.energizedColor ? "#" : s.color == row.lockedColor ? "x" : ".";
			}
		}
		return (row.equipmentName.text + ":").PadRight(18) + "[" + boxes + "]  "
			+ (row.downgradeButton.isEnabled ? "[-]" : "(-)") + (row.upgradeButton.isEnabled ? "[+]" : "(+)");
	}

	static readonly Dictionary<UILabel, string> shown = new Dictionary<UILabel, string>();

	/// <summary>Prints the labels under root that appeared or changed since the last call.</summary>
	public static void WatchLabels(string prefix, GameObject root) {
		foreach (UILabel label in root.GetComponentsInChildren<UILabel>()) {
			string old;
			if (label.gameObject.activeInHierarchy && label.text != "" && (!shown.TryGetValue(label, out old) || old != label.text)) {
				shown[label] = label.text;
				Say(prefix + Path(label.transform, root.transform) + ": " + Clean(label.text));
			}
		}
	}

	static string Path(Transform t, Transform root) {
		string path = t.name.Replace("(Clone)", "");
		for (t = t.parent; t != null && t != root; t = t.parent) {
			path = t.name.Replace("(Clone)", "") + "/" + path;
		}
		return path;
	}

	/// <summary>The label text of a widget (its own or its first child's), without NGUI colour tags.</summary>
	public static string Text(GameObject go) {
		UILabel label = go.GetComponentInChildren<UILabel>();
		return label != null ? Clean(label.text) : go.name;
	}

	public static string Clean(string text) {
		return Regex.Replace(text ?? "", @"\[([0-9A-Fa-f]{6}|-)\]", "").TrimEnd();
	}
}
