// Stands in for CommunityToolkit.Maui (CommunityToolkit.Maui.Converters): inverts a bool in both directions.
using System.Globalization;

namespace CommunityToolkit.Maui.Converters;

/// <summary>Turns true into false and false into true.</summary>
public class InvertedBoolConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => Invert(value);

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Invert(value);

    static object Invert(object value) => value switch
    {
        bool b => !b,
        null => true, // an unset bool reads as false
        _ => throw new ArgumentException($"Expected a bool, got {value.GetType()}.", nameof(value))
    };
}
