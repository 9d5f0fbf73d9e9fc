using System.Globalization;

namespace LanmeLia.Views.Benefits;

/// <summary>
/// A category of a benefit card: its art, its marketing text and the points it gives.
/// </summary>
public class CategoryDescription
{
	public string Marketing_description { get; set; }
	public double Points { get; set; }
	public Color Color { get; set; }
	public string Icon { get; set; }
}

/// <summary>
/// The card pages' palette.
/// </summary>
public enum QHRColor
{
	Secondary700,
	White,
}

public static class QHRColorExtensions
{
	public static Color ToColor(this QHRColor color) => color switch
	{
		QHRColor.Secondary700 => Color.FromArgb("#3A4459"),
		_ => Colors.White,
	};
}

/// <summary>
/// True when the bound number is greater than zero.
/// </summary>
public class NumberIsPositiveConverter : IValueConverter
{
	public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
		value != null && System.Convert.ToDouble(value, culture) > 0;

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
		throw new NotSupportedException();
}
