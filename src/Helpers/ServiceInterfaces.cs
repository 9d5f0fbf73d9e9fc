using LanmeLia.Database.Entities;

namespace LanmeLia.Helpers;

/// <summary>
/// HTTP calls to the app's server, authenticated with the stored token.
/// </summary>
public interface IHttpClientService
{
	Task<string> SendAsync(HttpMethod method, string url, string json = null, bool isFullUrl = false);
}

/// <summary>
/// The local database on the phone.
/// </summary>
public interface IDatabaseService
{
	Task<bool> ExistLastEnterAsync();
	Task<bool> ExistLastExitAsync();
	Task InsertUsageLogAsync(UsageLogEntity entry);
}

/// <summary>
/// The region the user's company works in.
/// </summary>
public interface IRegionSettingsService
{
}

public class RegionSettingsService : IRegionSettingsService
{
}
