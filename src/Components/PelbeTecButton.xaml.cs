using LanmeLia.Helpers;
using LanmeLia.Helpers.Enums;

namespace LanmeLia.Components;

/// <summary>
/// A full-size button with an optional left icon: an image name when <see cref="IsImage"/> is
/// set, otherwise a Material glyph. Filled with <see cref="Color"/>, or outlined in it when
/// <see cref="IsOutline"/> is set.
/// </summary>
public partial class PelbeTecButton : ContentView
{
    public static readonly BindableProperty TextProperty =
        BindableProperty.Create(nameof(Text), typeof(string), typeof(PelbeTecButton), string.Empty, propertyChanged: OnChanged);

    public static readonly BindableProperty LeftIconProperty =
        BindableProperty.Create(nameof(LeftIcon), typeof(string), typeof(PelbeTecButton), string.Empty, propertyChanged: OnChanged);

    public static readonly BindableProperty IsImageProperty =
        BindableProperty.Create(nameof(IsImage), typeof(bool), typeof(PelbeTecButton), false, propertyChanged: OnChanged);

    public static readonly BindableProperty ColorProperty =
        BindableProperty.Create(nameof(Color), typeof(Color), typeof(PelbeTecButton), Utils.GetAppColor(EAppColor.nMainBlue), propertyChanged: OnChanged);

    public static readonly BindableProperty TextColorProperty =
        BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(PelbeTecButton), Colors.White, propertyChanged: OnChanged);

    public static readonly BindableProperty IsOutlineProperty =
        BindableProperty.Create(nameof(IsOutline), typeof(bool), typeof(PelbeTecButton), false, propertyChanged: OnChanged);

    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    public string LeftIcon { get => (string)GetValue(LeftIconProperty); set => SetValue(LeftIconProperty, value); }
    public bool IsImage { get => (bool)GetValue(IsImageProperty); set => SetValue(IsImageProperty, value); }
    public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
    public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
    public bool IsOutline { get => (bool)GetValue(IsOutlineProperty); set => SetValue(IsOutlineProperty, value); }

    public event EventHandler Clicked;

    public PelbeTecButton()
    {
        InitializeComponent();
        Refresh();
    }

    static void OnChanged(BindableObject bindable, object oldValue, object newValue)
        => ((PelbeTecButton)bindable).Refresh();

    void Refresh()
    {
        var hasIcon = !string.IsNullOrEmpty(LeftIcon);
        frame.Stroke = Color;
        frame.BackgroundColor = IsOutline ? Colors.Transparent : Color;
        label.Text = Text;
        label.TextColor = TextColor;
        image.IsVisible = hasIcon && IsImage;
        image.Source = image.IsVisible ? ImageSource.FromFile(LeftIcon) : null;
        icon.IsVisible = hasIcon && !IsImage;
        icon.Text = icon.IsVisible ? LeftIcon : string.Empty;
        icon.TextColor = TextColor;
    }

    void Button_Tapped(object sender, TappedEventArgs e)
    {
        if (IsEnabled)
            Clicked?.Invoke(this, EventArgs.Empty);
    }
}
