namespace LanmeLia.Helpers;

/// <summary>
/// The server environment the app talks to. Its API address is the stored Settings.DisplayUrlApi.
/// </summary>
public static class EnvironmentSettings
{
	const string CurrentEnvironmentKey = "current_environment";

	public static string CurrentEnvironment
	{
		get => AppPreferences.Get(CurrentEnvironmentKey, Settings.IsOnDev ? "Staging" : "Production");
		set => AppPreferences.Set(CurrentEnvironmentKey, value);
	}

	public static string DisplayUrlApi => Settings.DisplayUrlApi;
}
