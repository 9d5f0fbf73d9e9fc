namespace LanmeLia.Service;

/// <summary>
/// The app's server calls; a relative url goes to Settings.DisplayUrlApi.
/// </summary>
public static class ApiService
{
	static readonly HttpClientService Http = new();

	public static Task<string> GetAsync(string url, bool isFullUrl) => Http.SendAsync(HttpMethod.Get, url, null, isFullUrl);

	public static Task<string> PostAsync(string data, string url, bool isFullUrl) => Http.SendAsync(HttpMethod.Post, url, data ?? "", isFullUrl);

	public static Task<string> PutAsync(string data, string url, bool isFullUrl) => Http.SendAsync(HttpMethod.Put, url, data ?? "", isFullUrl);
}
