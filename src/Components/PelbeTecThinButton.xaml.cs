using System.Windows.Input;
using LanmeLia.Helpers;
using LanmeLia.Helpers.Enums;

namespace LanmeLia.Components;

/// <summary>
/// A thin pill button with an optional glyph: filled with <see cref="Color"/>, or outlined in it.
/// A tap raises <see cref="Clicked"/> and runs <see cref="Command"/>.
/// </summary>
public partial class PelbeTecThinButton : ContentView
{
    public static readonly BindableProperty TextProperty =
        BindableProperty.Create(nameof(Text), typeof(string), typeof(PelbeTecThinButton), string.Empty, propertyChanged: OnChanged);

    public static readonly BindableProperty IconProperty =
        BindableProperty.Create(nameof(Icon), typeof(string), typeof(PelbeTecThinButton), string.Empty, propertyChanged: OnChanged);

    public static readonly BindableProperty ColorProperty =
        BindableProperty.Create(nameof(Color), typeof(Color), typeof(PelbeTecThinButton), Utils.GetAppColor(EAppColor.nMainBlue), propertyChanged: OnChanged);

    public static readonly BindableProperty OutlinedProperty =
        BindableProperty.Create(nameof(Outlined), typeof(bool), typeof(PelbeTecThinButton), false, propertyChanged: OnChanged);

    public static readonly BindableProperty CommandProperty =
        BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(PelbeTecThinButton), null);

    public static readonly BindableProperty CommandParameterProperty =
        BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(PelbeTecThinButton), null);

    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    public string Icon { get => (string)GetValue(IconProperty); set => SetValue(IconProperty, value); }
    public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
    public bool Outlined { get => (bool)GetValue(OutlinedProperty); set => SetValue(OutlinedProperty, value); }
    public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
    public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

    public event EventHandler Clicked;

    public PelbeTecThinButton()
    {
        InitializeComponent();
        Refresh();
    }

    static void OnChanged(BindableObject bindable, object oldValue, object newValue)
        => ((PelbeTecThinButton)bindable).Refresh();

    protected override void OnPropertyChanged(string propertyName = null)
    {
        base.OnPropertyChanged(propertyName);
        if (propertyName == nameof(IsEnabled))
            Opacity = IsEnabled ? 1 : 0.5;
    }

    void Refresh()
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

    void Button_Tapped(object sender, TappedEventArgs e)
    {
        if (!IsEnabled)
            return;

        Clicked?.Invoke(this, EventArgs.Empty);
        if (Command?.CanExecute(CommandParameter) == true)
            Command.Execute(CommandParameter);
    }
}
