using System.Globalization;
using SQLite;

namespace LanmeLia.Database.Entities;

/// <summary>
/// A clock-in or clock-out kept on the phone until the server has it.
/// </summary>
public class PointEntity
{
	[PrimaryKey, AutoIncrement]
	public int Id { get; set; }
	public DateTime Date { get; set; }
	public bool IsEntry { get; set; }
	public bool Synced { get; set; }

	[Ignore]
	public string FormattedDayOfWeek => CultureInfo.GetCultureInfo("pt-BR").DateTimeFormat.GetDayName(Date.DayOfWeek);

	[Ignore]
	public string Hour => Date.ToString("HH:mm");
}
