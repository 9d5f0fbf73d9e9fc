using LanmeLia.Models;
using LanmeLia.Service;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LanmeLia.Services;

public static class UploadService
{
	/// <summary>
	/// Sends the file to the server and returns the URI it is kept under.
	/// </summary>
	public static async Task<string> UploadImage(Stream data, APIImageType type, bool isPdf)
	{
		using var memory = new MemoryStream();
		await data.CopyToAsync(memory);
		var body = JsonConvert.SerializeObject(new
		{
			type = type.ToString(),
			contentType = isPdf ? "application/pdf" : "image/jpeg",
			data = Convert.ToBase64String(memory.ToArray()),
		});
		return (string)JObject.Parse(await ApiService.PostAsync(body, "v1/upload", false))["uri"];
	}
}
