using System.ComponentModel;

namespace LanmeLia.Models;

/// <summary>
/// The kinds of absence a user can request. The request page's dropdown lists them in order
/// (skipping None), so its index is the member's value: keep them contiguous from 0.
/// </summary>
public enum EUserVacationType
{
	[Description("Selecione")]
	None,
	[Description("Férias")]
	Vacation,
	[Description("Atestado médico")]
	MedicalCertificate,
	[Description("Licença maternidade")]
	MaternityLeave,
	[Description("Licença paternidade")]
	PaternityLeave,
	[Description("Licença casamento")]
	MarriageLeave,
	[Description("Licença nojo")]
	BereavementLeave,
	[Description("Outro")]
	Other,
}

/// <summary>
/// Where a request was made.
/// </summary>
public enum EFromWhere
{
	DeviceOnline,
	DeviceOffline,
	Web,
}

/// <summary>
/// What an uploaded file is for.
/// </summary>
public enum APIImageType
{
	Solicitation,
}

/// <summary>
/// A category for clock-ins made by exception; the server lists the company's categories.
/// </summary>
public class PointSporadicInfo
{
	public string Id { get; set; }
	public string Description { get; set; }

	public override string ToString() => Description;
}

/// <summary>
/// The body of an absence request (POST v1/absence/request).
/// </summary>
public class UserVacationRequestCommand
{
	public DateTime InitDate { get; set; }
	public DateTime EndDate { get; set; }
	public EFromWhere FromWhere { get; set; }
	public string ImageUri { get; set; }
	public string RequestNotes { get; set; }
	public EUserVacationType UserVacationType { get; set; }
	public string SporadicCategoryId { get; set; }
}
