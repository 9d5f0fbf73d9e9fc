namespace LanmeLia.Models;

/// <summary>
/// The entries of the home menu.
/// </summary>
public enum EMenuItem
{
	Profile,
	Team,
	Vacation,
	Benefits,
	UsageLog,
	PendingPoints,
	OutOfBoundsPoints,
}
