namespace LanmeLia.Models.Shift;

public class Period
{
	public T As<T>() where T : Period => this as T;
}

public class WorkPeriod : Period
{
	public TimeSpan StartTime { get; set; }
	public TimeSpan EndTime { get; set; }
}

/// <summary>
/// The two slots a new adjustment row starts with.
/// </summary>
public class CollegialPeriod : Period
{
	public WorkPeriod School { get; set; }
	public WorkPeriod College { get; set; }
}
