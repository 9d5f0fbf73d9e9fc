using LanmeLia.Models;
using LanmeLia.Service;
using Newtonsoft.Json;

namespace LanmeLia.Services;

/// <summary>
/// Holds the signed-in user as the server describes it.
/// </summary>
public class PelbeTecService
{
	public User LoggedUser { get; set; }

	public async Task<User> LoadUserAsync()
	{
		LoggedUser = JsonConvert.DeserializeObject<User>(await ApiService.GetAsync("v1/user/me", false));
		return LoggedUser;
	}
}
