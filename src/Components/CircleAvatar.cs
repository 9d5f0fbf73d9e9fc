/*
 * Draws a round avatar that shows either a photo or initials. Every bindable property shares one
 * change callback that reruns Refresh, so the image, the initials label and the border are rebuilt
 * together from the current values. The constructor runs Refresh once so the defaults are drawn
 * before any property is set.
 */
using LanmeLia.Helpers;
using LanmeLia.Helpers.Enums;
using Microsoft.Maui.Controls.Shapes;

namespace LanmeLia.Components;

/// <summary>
/// A round photo. When <see cref="Source"/> is empty it shows the initials of
/// <see cref="Name"/> on a <see cref="Color"/> disc.
/// </summary>
public class CircleAvatar : ContentView
{
    public static readonly BindableProperty NameProperty =
        BindableProperty.Create(nameof(Name), typeof(string), typeof(CircleAvatar), string.Empty, propertyChanged: OnChanged);

    /// <summary>
    /// An ImageSource; a URL or file name string converts to one.
    /// </summary>
    public static readonly BindableProperty SourceProperty =
        BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(CircleAvatar), null, propertyChanged: OnChanged);

    public static readonly BindableProperty SizeProperty =
        BindableProperty.Create(nameof(Size), typeof(double), typeof(CircleAvatar), 48d, propertyChanged: OnChanged);

    public static readonly BindableProperty ColorProperty =
        BindableProperty.Create(nameof(Color), typeof(Color), typeof(CircleAvatar), Utils.GetAppColor(EAppColor.nMainBlue), propertyChanged: OnChanged);

    public static readonly BindableProperty ShowBorderProperty =
        BindableProperty.Create(nameof(ShowBorder), typeof(bool), typeof(CircleAvatar), false, propertyChanged: OnChanged);

    public string Name { get => (string)GetValue(NameProperty); set => SetValue(NameProperty, value); }
    public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
    public double Size { get => (double)GetValue(SizeProperty); set => SetValue(SizeProperty, value); }
    public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
    public bool ShowBorder { get => (bool)GetValue(ShowBorderProperty); set => SetValue(ShowBorderProperty, value); }

    readonly Label initials = new()
    {
        TextColor = Colors.White,
        FontFamily = "MontserratBold",
        HorizontalTextAlignment = TextAlignment.Center,
        VerticalTextAlignment = TextAlignment.Center,
    };

    readonly Image photo = new() { Aspect = Aspect.AspectFill };

    readonly Border circle = new()
    {
        Padding = 0,
        Stroke = Colors.White,
        HorizontalOptions = LayoutOptions.Center,
        VerticalOptions = LayoutOptions.Center,
    };

    public CircleAvatar()
    {
        // Both children sit in the same grid cell; Refresh makes exactly one of them visible, so
        // they never show at the same time.
        circle.Content = new Grid { Children = { initials, photo } };
        Content = circle;
        Refresh();
    }

    static void OnChanged(BindableObject bindable, object oldValue, object newValue)
        => ((CircleAvatar)bindable).Refresh();

    /// <summary>
    /// The first letters of the first and last words, upper case: "Maria da Silva" gives "MS".
    /// </summary>
    static string GetInitials(string name)
    {
        // Null is read as empty and runs of spaces are dropped, so every remaining word has at
        // least one character and the [..1] slices below cannot fail.
        var words = (name ?? string.Empty).Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return string.Empty;
        var first = words[0][..1];
        // A one-word name gives a single letter: "Maria" yields "M".
        var last = words.Length > 1 ? words[^1][..1] : string.Empty;
        return (first + last).ToUpperInvariant();
    }

    void Refresh()
    {
        // A source counts as a photo only when it is set and not empty; otherwise the initials
        // show on the coloured disc.
        var hasPhoto = Source is not null && !Source.IsEmpty;

        photo.Source = hasPhoto ? Source : null;
        photo.IsVisible = hasPhoto;
        initials.Text = GetInitials(Name);
        // Font and corner scale with Size: the default 48 gives a 19.2 font and a radius of 24,
        // which turns the square border into a full circle.
        initials.FontSize = Size * 0.4;
        initials.IsVisible = !hasPhoto;

        circle.BackgroundColor = Color;
        circle.WidthRequest = Size;
        circle.HeightRequest = Size;
        // The stroke is white from the field setup; ShowBorder only switches its thickness between
        // 2 and 0.
        circle.StrokeThickness = ShowBorder ? 2 : 0;
        circle.StrokeShape = new RoundRectangle { CornerRadius = Size / 2 };
    }
}
