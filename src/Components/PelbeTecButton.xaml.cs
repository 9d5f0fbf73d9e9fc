/*
 * Draws a button from XAML parts and restyles them from its own and inherited properties. The four
 * properties here, and Text and Color from the base, share the base's change callback. A change to
 * any of them reruns Refresh, which updates the frame, the label and whichever icon part applies.
 */
namespace LanmeLia.Components;

/// <summary>
/// A full-size button with an optional left icon: an image name when <see cref="IsImage"/> is
/// set, otherwise a Material glyph. Filled with <see cref="Color"/>, or outlined in it when
/// <see cref="IsOutline"/> is set.
/// </summary>
public partial class PelbeTecButton : PelbeTecButtonBase
{
    public static readonly BindableProperty LeftIconProperty =
        BindableProperty.Create(nameof(LeftIcon), typeof(string), typeof(PelbeTecButton), string.Empty, propertyChanged: OnChanged);

    public static readonly BindableProperty IsImageProperty =
        BindableProperty.Create(nameof(IsImage), typeof(bool), typeof(PelbeTecButton), false, propertyChanged: OnChanged);

    public static readonly BindableProperty TextColorProperty =
        BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(PelbeTecButton), Colors.White, propertyChanged: OnChanged);

    public static readonly BindableProperty IsOutlineProperty =
        BindableProperty.Create(nameof(IsOutline), typeof(bool), typeof(PelbeTecButton), false, propertyChanged: OnChanged);

    public string LeftIcon { get => (string)GetValue(LeftIconProperty); set => SetValue(LeftIconProperty, value); }
    public bool IsImage { get => (bool)GetValue(IsImageProperty); set => SetValue(IsImageProperty, value); }
    public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
    public bool IsOutline { get => (bool)GetValue(IsOutlineProperty); set => SetValue(IsOutlineProperty, value); }

    public PelbeTecButton()
    {
        // InitializeComponent creates frame, label, image and icon, so it has to run before
        // Refresh touches them.
        InitializeComponent();
        Refresh();
    }

    protected override void Refresh()
    {
        var hasIcon = !string.IsNullOrEmpty(LeftIcon);
        frame.Stroke = Color;
        // Outline mode keeps the stroke in Color but clears the fill, so the text then sits on
        // whatever is behind the button.
        frame.BackgroundColor = IsOutline ? Colors.Transparent : Color;
        label.Text = Text;
        label.TextColor = TextColor;
        // With LeftIcon "nav_finger.png" and IsImage set, the image shows that file; with IsImage
        // clear, the same text would go into the glyph label; an empty LeftIcon hides both.
        image.IsVisible = hasIcon && IsImage;
        image.Source = image.IsVisible ? ImageSource.FromFile(LeftIcon) : null;
        icon.IsVisible = hasIcon && !IsImage;
        icon.Text = icon.IsVisible ? LeftIcon : string.Empty;
        icon.TextColor = TextColor;
    }
}
