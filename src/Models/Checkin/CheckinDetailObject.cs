namespace LanmeLia.Models.Checkin;

/// <summary>
/// The visits of one day to one place: check-in and check-out times as text.
/// </summary>
public class CheckinDetailObject
{
	public string CheckPlaceStr { get; set; }
	public string VisitDates { get; set; }
	public string VisitCheckouts { get; set; }
}
