namespace LanmeLia.Views.Home;

/// <summary>
/// One row of a menu: icon, text and what it opens.
/// </summary>
public class GeneralMenuOption
{
	public GeneralMenuOption(string icon, string text, Command command)
	{
		Icon = icon;
		Text = text;
		Command = command;
	}

	public string Icon { get; set; }
	public Color Color { get; set; } = Helpers.Utils.GetAppColor(Helpers.Enums.EAppColor.nMainBlue);
	public string FontFamily { get; set; } = "MaterialOutlined";
	public string Text { get; set; }
	public string Subtitle { get; set; }
	public bool DisplaySeparator { get; set; } = true;
	public Command Command { get; set; }
}
