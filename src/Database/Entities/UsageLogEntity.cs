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

	[Ignore]
	public string ActionDate => Date.ToString("dd/MM/yyyy HH:mm:ss");
}
