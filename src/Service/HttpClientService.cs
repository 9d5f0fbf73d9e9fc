/*
 * Sends every server call through one shared HttpClient with a 30-second timeout and adds the
 * stored token. A failed status becomes an HttpRequestException that carries the server's message.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Text;
using LanmeLia.Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LanmeLia.Service;

public class HttpClientService : IHttpClientService
{
	static readonly HttpClient Client = new() { Timeout = TimeSpan.FromSeconds(30) };

	/// <summary>
	/// Resolves a relative url against Settings.DisplayUrlApi, sends it with the stored token and
	/// returns the body; a failed call throws with the server's message.
	/// </summary>
	public async Task<string> SendAsync(HttpMethod method, string url, string json = null, bool isFullUrl = false)
	{
		// A relative url is joined to the base by plain concatenation.
		using var request = new HttpRequestMessage(method, isFullUrl ? url : Settings.DisplayUrlApi + url);
		if (!string.IsNullOrEmpty(Settings.DisplayUserToken))
			request.Headers.Authorization = new AuthenticationHeaderValue(Settings.DisplayUserTokenType, Settings.DisplayUserToken);
		// Null sends no body. ApiService's Post and Put pass "" instead, so they always carry one.
		if (json != null)
			request.Content = new StringContent(json, Encoding.UTF8, "application/json");

		using var response = await Client.SendAsync(request);
		// The body is read before the status check so that an error can quote it.
		var body = await response.Content.ReadAsStringAsync();
		if (!response.IsSuccessStatusCode)
			throw new HttpRequestException(ServerMessage(body, response.StatusCode), null, response.StatusCode);
		return body;
	}

	static string ServerMessage(string body, HttpStatusCode status)
	{
		try
		{
			var message = (string)JObject.Parse(body)["message"];
			if (!string.IsNullOrEmpty(message))
				return message;
		}
		catch (JsonReaderException)
		{
		}
		// A non-JSON or empty body, or one without a message, gives the status code instead: a 500
		// reads "O servidor respondeu 500."
		return $"O servidor respondeu {(int)status}.";
	}
}
