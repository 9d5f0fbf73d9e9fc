namespace LanmeLia.Views.AdjustmentAbonoRequest;

/// <summary>
/// The parent of an AdjustmentRequestPage: sends what the page built and closes it.
/// </summary>
public interface IAdjustmentSource
{
	Task SubmitAdjustment(Models.AdjustmentRequest.AdjustmentRequest request);
	Task CloseResourcesRequest();
}

/// <summary>
/// Index of the abono type dropdown: 0 is the "type" placeholder.
/// </summary>
public enum AdjusmentAbonoType
{
	None = 0,
	WholeDay = 1,
	RemainingDay = 2,
	PartialDay = 3,
}

public class AbonoOptions
{
	public bool DisplayHoursBlock { get; set; }
	public bool AllowRemainingHours { get; set; }
}
