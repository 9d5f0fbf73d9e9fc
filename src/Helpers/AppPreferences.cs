namespace LanmeLia.Helpers;

/// <summary>
/// Typed access to the default Preferences store, the one Settings.Clear() wipes.
/// </summary>
public static class AppPreferences
{
	public static T Get<T>(string key, T defaultValue) => Preferences.Default.Get(key, defaultValue);

	public static void Set<T>(string key, T value) => Preferences.Default.Set(key, value);
}
