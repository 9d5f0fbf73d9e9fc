/*
 * The signed-in user as the server describes it, with the permissions that decide what the app
 * shows.
 */
namespace LanmeLia.Models;

public class User
{
	public string Id { get; set; }
	public string Name { get; set; }
	public string Photo { get; set; }
	public string ActualStatus { get; set; }
	public string Email { get; set; }
	public string Role { get; set; }
	public string CompanyId { get; set; }
	public string CompanyName { get; set; }
	/// <summary>
	/// Starts as an empty UserPermissions, so its checks read false instead of failing on null
	/// until it is replaced.
	/// </summary>
	public UserPermissions Permissions { get; set; } = new();
	public UserProfile Profile { get; set; }
}

/// <summary>
/// What the server lets the user see in the app.
/// </summary>
public class UserPermissions
{
	public bool CanSeeTeamInfos { get; set; }
	public bool CanSeeHoursBalance { get; set; }
	public bool DisplayRefund { get; set; }
	public bool DisplayDocument { get; set; }
	public bool UseSporadic { get; set; }
	public bool DisplayOutOfRangePoints { get; set; }
	public string ModuleType { get; set; }
}
