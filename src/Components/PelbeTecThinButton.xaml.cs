namespace LanmeLia.Components;

/// <summary>
/// A thin pill button with an optional glyph: filled with <see cref="Color"/>, or outlined in it.
/// A tap raises <see cref="Clicked"/> and runs <see cref="Command"/>.
/// </summary>
public partial class PelbeTecThinButton : PelbeTecButtonBase
{
    public static readonly BindableProperty IconProperty =
        BindableProperty.Create(nameof(Icon), typeof(string), typeof(PelbeTecThinButton), string.Empty, propertyChanged: OnChanged);

    public static readonly BindableProperty OutlinedProperty =
        BindableProperty.Create(nameof(Outlined), typeof(bool), typeof(PelbeTecThinButton), false, propertyChanged: OnChanged);

    public string Icon { get => (string)GetValue(IconProperty); set => SetValue(IconProperty, value); }
    public bool Outlined { get => (bool)GetValue(OutlinedProperty); set => SetValue(OutlinedProperty, value); }

    public PelbeTecThinButton()
    {
        InitializeComponent();
        Refresh();
    }

    protected override void Refresh()
    {
        var foreground = Outlined ? Color : Colors.White;
        frame.Stroke = Color;
        frame.BackgroundColor = Outlined ? Colors.Transparent : Color;
        label.Text = Text;
        label.TextColor = foreground;
        icon.Text = Icon;
        icon.TextColor = foreground;
        icon.IsVisible = !string.IsNullOrEmpty(Icon);
    }
}
