namespace LanmeLia.Helpers;

/// <summary>
/// The server environment the app talks to: its name and its API address (the stored Settings.DisplayUrlApi).
/// </summary>
public static class EnvironmentSettings
{
	const string CurrentEnvironmentKey = "current_environment";

	public record ServerEnvironment(string Name, string UrlApi);

	public static ServerEnvironment CurrentEnvironment
	{
		get => new(AppPreferences.Get(CurrentEnvironmentKey, Settings.IsOnDev ? "Staging" : "Production"), Settings.DisplayUrlApi);
		set
		{
			AppPreferences.Set(CurrentEnvironmentKey, value.Name);
			Settings.DisplayUrlApi = value.UrlApi;
		}
	}

	public static string DisplayUrlApi => Settings.DisplayUrlApi;
}
