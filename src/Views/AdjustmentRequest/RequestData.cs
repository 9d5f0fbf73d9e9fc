using LanmeLia.Helpers.Enums;

namespace LanmeLia.Views.AdjustmentRequest;

/// <summary>
/// One row of the adjustment request list, as the server sends it.
/// </summary>
public class RequestData
{
	public string Id { get; set; }
	public string UserId { get; set; }
	public string UserName { get; set; }
	public string UserPhoto { get; set; }
	public bool DisplayPhoto { get; set; }
	public bool DisplayName { get; set; }
	public string PointReferenceDate { get; set; }
	public string UserPointAdjustmentTypeStr { get; set; }
	public string UserPointAdjustmentStatusStr { get; set; }
	public Color UserPointAdjustmentStatusColor => StatusColor(UserPointAdjustmentStatusStr);
	public bool DisplayDateRange => StartDate.Date != EndDate.Date;
	public DateTime StartDate { get; set; }
	public DateTime EndDate { get; set; }
	public string Reason { get; set; }
	public bool DisplayReason => !string.IsNullOrWhiteSpace(Reason);

	/// <summary>
	/// Approved is green, refused red, anything else (pending) yellow.
	/// </summary>
	public static Color StatusColor(string status) => LanmeLia.Helpers.Utils.GetAppColor(status switch
	{
		"Aprovado" => EAppColor.nLightGreen,
		"Recusado" => EAppColor.nMainRed,
		_ => EAppColor.nMainYellow,
	});
}
