using LanmeLia.Helpers;
using LanmeLia.Helpers.Enums;

namespace LanmeLia.Models;

/// <summary>
/// A member's profile as the server sends it (v1/user/{id}/profile).
/// </summary>
public class UserProfile
{
	public string Id { get; set; }
	public string Name { get; set; }
	public string Photo { get; set; }
	public string Email { get; set; }
	public string CompanyName { get; set; }
	public ProfileOverview OverviewData { get; set; } = new();
	/// <summary>
	/// The bags of the benefit wallet.
	/// </summary>
	public IList<BenefitBag> Benefits { get; set; }
}

/// <summary>
/// The point overview of a profile: hours balance, absences, occurrences and requests.
/// </summary>
public class ProfileOverview
{
	public int BalanceMinutes { get; set; }
	public string BalanceString { get; set; }
	public Color BalanceColor => Utils.GetAppColor(BalanceMinutes < 0 ? EAppColor.nMainRed : EAppColor.nLightGreen);
	public int Absences { get; set; }
	public int Occurrences { get; set; }
	public int Requests { get; set; }
	public string LastAbsenceDate { get; set; }
	public string LastOccurrenceDate { get; set; }
}
