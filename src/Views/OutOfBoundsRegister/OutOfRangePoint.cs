namespace LanmeLia.Views.OutOfBoundsRegister;

/// <summary>
/// A clock-in of the manager's team made outside the employee's area.
/// </summary>
public class OutOfRangePoint
{
	public string Id { get; set; }
	public string Name { get; set; }
	public string Photo { get; set; }
	public string TeamName { get; set; }
	public string AreaName { get; set; }
	public DateTime Date { get; set; }
	public double Latitude { get; set; }
	public double Longitude { get; set; }
	public int Meters { get; set; }

	public string DisplayAreaName => $"Área: {AreaName}";
	public string DisplayMeters => $"{Meters} m fora da área";
}
