namespace LanmeLia.Models;

/// <summary>
/// One work day of the signed-in user: its date, status and worked against required time.
/// </summary>
public class DayDetail
{
	public DateTime Date { get; set; }
	public string DayStatusStr { get; set; }
	public Color UserPointDayStatusColor { get; set; }
	public TimeSpan Worked { get; set; }
	public TimeSpan NeedWork { get; set; }
	public Shift.Period Period { get; set; }
}

/// <summary>
/// One clock record of a day as the server lists it ("08:00", "Entrada").
/// </summary>
public class DayPunch
{
	public string Time { get; set; }
	public string Type { get; set; }
}

/// <summary>
/// One row of the day's hours summary.
/// </summary>
public class WorkingHoursData
{
	public string Label { get; set; }
	public string Hours { get; set; }
	public Color Color { get; set; }
	public bool ShowSeparator { get; set; } = true;
}

public class DayTimeLinesContainer
{
}

public enum SelectedDayFilter
{
}

public interface IGeocodingService
{
}
