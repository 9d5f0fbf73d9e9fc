/*
 * Posts the user's credentials to the login endpoint. It then copies the returned token, user
 * fields and permission flags into Settings and hands the user to PelbeTecService. The
 * sporadic-point cache is refreshed during sign-in only when the user's permissions enable it. A
 * separate call posts an email address to the forgot-password endpoint.
 */
using LanmeLia.Helpers.Enums;
using LanmeLia.Models;
using LanmeLia.Service;
using LanmeLia.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LanmeLia.Helpers.Security;

/// <summary>
/// Signs the user in and keeps the session in Settings.
/// </summary>
public class AuthService
{
	readonly PelbeTecService pelbeTecService;

	public AuthService(PelbeTecService pelbeTecService)
	{
		this.pelbeTecService = pelbeTecService;
	}

	/// <summary>
	/// Throws with the message to show when the fields are empty or the server refuses them.
	/// </summary>
	public async Task<User> SignInAsync(string email, string password)
	{
		if (string.IsNullOrWhiteSpace(email) || string.IsNullOrWhiteSpace(password))
			throw new ArgumentException("Preencha o e-mail e a senha.");

		var body = JsonConvert.SerializeObject(new { email = email.Trim(), password });
		var response = JObject.Parse(await ApiService.PostAsync(body, "v1/auth/login", false));
		// The user object is read before any Settings value is written, so a response without a
		// user throws here and leaves the stored session untouched.
		var user = response["user"].ToObject<User>();

		Settings.DisplayUserToken = (string)response["token"];
		Settings.DisplayUserTokenType = (string)response["tokenType"];
		Settings.DisplayUserId = user.Id;
		Settings.DisplayUserEmail = user.Email;
		Settings.DisplayUserName = user.Name;
		Settings.DisplayUserAvatar = user.Photo ?? "";
		Settings.DisplayUserCompanyId = user.CompanyId;
		Settings.DisplayUserCompanyName = user.CompanyName;
		Settings.DisplayUserRole = user.Role;
		Settings.LastUserLogin = user.Email;
		Settings.DisplayCanSeeTeamInfos = user.Permissions.CanSeeTeamInfos;
		Settings.DisplayCanSeeHoursBalance = user.Permissions.CanSeeHoursBalance;
		Settings.DisplayRefund = user.Permissions.DisplayRefund;
		Settings.DisplayDocument = user.Permissions.DisplayDocument;
		Settings.UseSporadic = user.Permissions.UseSporadic;
		// The refresh is awaited partway through the Settings writes. If it throws, the
		// out-of-range flag and module type keep their earlier values, and the user is never
		// handed to PelbeTecService.
		if (Settings.UseSporadic)
			await Cache.RefreshPointSporadicAsync();
		Settings.DisplayOutOfRangePoints = user.Permissions.DisplayOutOfRangePoints;
		// A missing or unrecognised module name leaves the stored ModuleType as it was instead of
		// resetting it.
		if (Enum.TryParse<EModuleType>(user.Permissions.ModuleType, out var module))
			Settings.ModuleType = module;

		pelbeTecService.LoggedUser = user;
		return user;
	}

	public Task RequestPasswordResetAsync(string email) =>
		ApiService.PostAsync(JsonConvert.SerializeObject(new { email = email?.Trim() }), "v1/auth/forgot-password", false);

}
