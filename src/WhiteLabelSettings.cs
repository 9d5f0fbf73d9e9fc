using LanmeLia.Helpers;

namespace LanmeLia;

/// <summary>
/// The brand the app is dressed as; kept across Settings.Clear().
/// </summary>
public static class WhiteLabelSettings
{
	const string WhiteLabelKey = "white_label";

	public static string WhiteLabel
	{
		get => AppPreferences.Get(WhiteLabelKey, "LanmeLia");
		set => AppPreferences.Set(WhiteLabelKey, value);
	}
}
