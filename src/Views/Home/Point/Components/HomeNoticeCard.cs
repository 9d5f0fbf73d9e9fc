using System.Windows.Input;

namespace LanmeLia.Views.Home.Point.Components;

/// <summary>
/// A notice on the home screen; urgent ones carry the "!" mark.
/// </summary>
public class HomeNoticeCard
{
	public string Icon { get; set; }
	public string Title { get; set; }
	public string Description { get; set; }
	public Color ThemeColor { get; set; }
	public bool IsUrgent { get; set; }
	public ICommand Command { get; set; }
}
