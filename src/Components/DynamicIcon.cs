/*
 * Renders one icon value in one of two ways, chosen per value: a glyph label or an image. Any
 * property change reruns Refresh. Refresh decides the mode from the text alone and pushes size,
 * colour and font onto the children, so either one can take over when Icon changes.
 */
namespace LanmeLia.Components;

/// <summary>
/// Shows <see cref="Icon"/> either as a font glyph (a private-use character drawn with
/// <see cref="IconFontFamily"/>) or as an image name such as "nav_back" or "nav_finger.png",
/// sized <see cref="Size"/> x <see cref="Size"/>.
/// </summary>
public class DynamicIcon : ContentView
{
    public static readonly BindableProperty IconProperty =
        BindableProperty.Create(nameof(Icon), typeof(string), typeof(DynamicIcon), string.Empty, propertyChanged: OnChanged);

    public static readonly BindableProperty ColorProperty =
        BindableProperty.Create(nameof(Color), typeof(Color), typeof(DynamicIcon), Colors.Black, propertyChanged: OnChanged);

    public static readonly BindableProperty SizeProperty =
        BindableProperty.Create(nameof(Size), typeof(double), typeof(DynamicIcon), 24d, propertyChanged: OnChanged);

    public static readonly BindableProperty IconFontFamilyProperty =
        BindableProperty.Create(nameof(IconFontFamily), typeof(string), typeof(DynamicIcon), "MaterialOutlined", propertyChanged: OnChanged);

    public string Icon { get => (string)GetValue(IconProperty); set => SetValue(IconProperty, value); }
    public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
    public double Size { get => (double)GetValue(SizeProperty); set => SetValue(SizeProperty, value); }
    public string IconFontFamily { get => (string)GetValue(IconFontFamilyProperty); set => SetValue(IconFontFamilyProperty, value); }

    readonly Label glyph = new()
    {
        HorizontalTextAlignment = TextAlignment.Center,
        VerticalTextAlignment = TextAlignment.Center,
        HorizontalOptions = LayoutOptions.Center,
        VerticalOptions = LayoutOptions.Center,
    };

    readonly Image image = new()
    {
        Aspect = Aspect.AspectFit,
        HorizontalOptions = LayoutOptions.Center,
        VerticalOptions = LayoutOptions.Center,
    };

    public DynamicIcon()
    {
        Content = new Grid { Children = { glyph, image } };
        Refresh();
    }

    static void OnChanged(BindableObject bindable, object oldValue, object newValue)
        => ((DynamicIcon)bindable).Refresh();

    /// <summary>
    /// A single private-use character is a font glyph; anything else is an image file name.
    /// </summary>
    static bool IsGlyph(string icon)
        => icon.Length == 1 && icon[0] >= '\uE000' && icon[0] <= '\uF8FF';

    void Refresh()
    {
        // Null is read as empty, which passes neither test below, so nothing is shown.
        var icon = Icon ?? string.Empty;
        // The test needs exactly one character in U+E000 to U+F8FF; "nav_back" has eight
        // characters and goes to the image, and a two-character string is never a glyph.
        var isGlyph = IsGlyph(icon);

        glyph.IsVisible = isGlyph;
        glyph.Text = isGlyph ? icon : string.Empty;
        glyph.FontFamily = IconFontFamily;
        glyph.FontSize = Size;
        // Colour applies only to the glyph; an image keeps its own colours.
        glyph.TextColor = Color;

        image.IsVisible = !isGlyph && icon.Length > 0;
        // FromFile takes the name exactly as given; setting null while hidden drops any earlier
        // image.
        image.Source = image.IsVisible ? ImageSource.FromFile(icon) : null;
        // The image is boxed to Size by Size and AspectFit keeps its ratio inside that box, while
        // the glyph is sized through its font instead.
        image.WidthRequest = Size;
        image.HeightRequest = Size;
    }
}
