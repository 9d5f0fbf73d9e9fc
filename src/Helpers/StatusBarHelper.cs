namespace LanmeLia.Helpers;

/// <summary>
/// Marks a page that sets its own status bar look; a phone without a status bar ignores it.
/// </summary>
public static class StatusBarHelper
{
	public static readonly BindableProperty AutoStatusBarProperty =
		BindableProperty.CreateAttached("AutoStatusBar", typeof(bool), typeof(StatusBarHelper), false);

	public static bool GetAutoStatusBar(BindableObject view) => (bool)view.GetValue(AutoStatusBarProperty);

	public static void SetAutoStatusBar(BindableObject view, bool value) => view.SetValue(AutoStatusBarProperty, value);
}
