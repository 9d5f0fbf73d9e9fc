using LanmeLia.Helpers;
using LanmeLia.Service;

namespace LanmeLia.Services;

/// <summary>
/// Server lists the pages read without waiting, kept as JSON in the preferences.
/// </summary>
public static class Cache
{
	const string PointSporadicKey = "cache_point_sporadic";

	/// <summary>
	/// JSON array of PointSporadicInfo, the company's sporadic clock-in categories.
	/// </summary>
	public static string PointSporadicCache
	{
		get => AppPreferences.Get(PointSporadicKey, "[]");
		private set => AppPreferences.Set(PointSporadicKey, value);
	}

	public static async Task RefreshPointSporadicAsync() =>
		PointSporadicCache = await ApiService.GetAsync("v1/point/sporadic-categories", false);
}
