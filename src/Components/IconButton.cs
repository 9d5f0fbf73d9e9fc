/*
 * Shows a round tappable glyph and turns taps into a Clicked event. The disc and the tap handler
 * are built once in the constructor. Icon and Size changes rerun Refresh, which resizes the disc
 * and the glyph together.
 */
using LanmeLia.Helpers;
using LanmeLia.Helpers.Enums;
using Microsoft.Maui.Controls.Shapes;

namespace LanmeLia.Components;

/// <summary>
/// A round button showing one Material glyph. Without an Icon it shows a chevron.
/// </summary>
public class IconButton : ContentView
{
    public static readonly BindableProperty IconProperty =
        BindableProperty.Create(nameof(Icon), typeof(string), typeof(IconButton), "\uE5CC", propertyChanged: OnChanged);

    public static readonly BindableProperty SizeProperty =
        BindableProperty.Create(nameof(Size), typeof(double), typeof(IconButton), 40d, propertyChanged: OnChanged);

    public string Icon { get => (string)GetValue(IconProperty); set => SetValue(IconProperty, value); }
    public double Size { get => (double)GetValue(SizeProperty); set => SetValue(SizeProperty, value); }

    public event EventHandler Clicked;

    readonly Label glyph = new()
    {
        FontFamily = "MaterialOutlined",
        TextColor = Colors.White,
        HorizontalTextAlignment = TextAlignment.Center,
        VerticalTextAlignment = TextAlignment.Center,
    };

    readonly Border circle = new()
    {
        StrokeThickness = 0,
        Padding = 0,
        HorizontalOptions = LayoutOptions.Center,
        VerticalOptions = LayoutOptions.Center,
    };

    public IconButton()
    {
        // The fill is set here and is not bindable, so every IconButton uses the same main blue.
        circle.BackgroundColor = Utils.GetAppColor(EAppColor.nMainBlue);
        circle.Content = glyph;
        var tap = new TapGestureRecognizer();
        tap.Tapped += (s, e) =>
        {
            // Taps are ignored while IsEnabled is false, so Clicked is never raised for a disabled
            // button.
            if (!IsEnabled)
                return;
            Clicked?.Invoke(this, EventArgs.Empty);
        };
        circle.GestureRecognizers.Add(tap);
        Content = circle;
        Refresh();
    }

    static void OnChanged(BindableObject bindable, object oldValue, object newValue)
        => ((IconButton)bindable).Refresh();

    void Refresh()
    {
        glyph.Text = Icon;
        // The glyph takes half the diameter: the default 40 gives a 20 font and a 20 radius, a
        // full circle.
        glyph.FontSize = Size / 2;
        circle.WidthRequest = Size;
        circle.HeightRequest = Size;
        circle.StrokeShape = new RoundRectangle { CornerRadius = Size / 2 };
    }
}
