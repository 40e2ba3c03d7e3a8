using System.Text.RegularExpressions;

/// <summary>
/// Text helpers for the UI.
/// </summary>
public static class TextUtil {

	/// <summary>
	/// "SecondLieutenant" gives "Second Lieutenant".
	/// </summary>
	public static string SplitCamelCase(string text) {
		return Regex.Replace(text, "(?<=[a-z0-9])(?=[A-Z])", " ");
	}

	/// <summary>
	/// Whole seconds as "mm:ss", e.g. 125.7 gives "02:05".
	/// </summary>
	public static string FormatTimeinMinutes(float seconds) {
		int totalSeconds = (int)seconds;
		return string.Format("{0:00}:{1:00}", totalSeconds / 60, totalSeconds % 60);
	}
}
