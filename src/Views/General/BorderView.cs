namespace LanmeLia.Views.General;

/// <summary>
/// A card whose BindingContext is the row it shows; taps on it focus that row.
/// </summary>
public class BorderView : Border
{
}
