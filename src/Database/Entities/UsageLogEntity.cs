using LanmeLia.Helpers.Enums;
using LanmeLia.Views.Logging;
using SQLite;

namespace LanmeLia.Database.Entities;

/// <summary>
/// A row of the usage log kept on the phone.
/// </summary>
public class UsageLogEntity
{
	[PrimaryKey, AutoIncrement]
	public int Id { get; set; }
	public DateTime Date { get; set; }
	public string ActionName { get; set; }
	public string CompanyName { get; set; }
	public string Notes { get; set; }

	/// <summary>
	/// True for a row written by sending a point; the others are actions of the user.
	/// </summary>
	public bool IsSync { get; set; }
	public bool IsEntry { get; set; }
	public ELogPointStatus Status { get; set; }
	public bool IsConnected { get; set; }
	public long DurationMs { get; set; }
	public string ObjectId { get; set; }

	[Ignore]
	public string ActionDate => Date.ToString("dd/MM/yyyy HH:mm:ss");

	/// <summary>
	/// The row as the sync history sees it, whose rules give the colours and texts.
	/// </summary>
	[Ignore]
	public SyncHistoryData History => new()
	{
		ActionName = ActionName,
		Notes = Notes,
		Date = Date,
		Status = Status,
		IsConnected = IsConnected,
		IsPoint = !IsSync,
		Duration = DurationMs,
	};

	[Ignore] public Color BorderColor => History.BorderColor;
	[Ignore] public bool DisplayCompany => !string.IsNullOrEmpty(CompanyName);
	[Ignore] public bool DisplayNotes => !string.IsNullOrEmpty(Notes);
	[Ignore] public bool DisplayPointStatus => IsSync;
	[Ignore] public string LogPointStatusString => History.StatusDescription;
	[Ignore] public Color StatusColor => History.BorderColor;
	[Ignore] public bool DisplayDuration => IsSync;
	[Ignore] public string Duration => History.DurationDescription;
	[Ignore] public string ConnectionStatus => History.ConnectionDescription;
	[Ignore] public Color ConnectionStatusColor => History.ConnectionColor;
	[Ignore] public bool DisplayObjectID => !string.IsNullOrEmpty(ObjectId);
	[Ignore] public bool DisplayPointTypeIcon => IsSync;
	[Ignore] public string PointTypeIcon => IsEntry ? "\uea77" : "\ue9ba";
}
