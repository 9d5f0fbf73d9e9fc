using LanmeLia.Models.AdjustmentRequest;
using LanmeLia.Models.Shift;

namespace LanmeLia.Models.Attendances;

/// <summary>
/// One clock record of the day, as handed to the adjustment page.
/// </summary>
public class Schedule
{
	public DateTime Started { get; set; }
	public AdjustmentRequestType? Type { get; set; }
	public Period Period { get; set; }
}
