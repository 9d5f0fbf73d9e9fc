/*
 * Holds the properties, the enabled look and the tap handling shared by the app's buttons, and
 * leaves drawing to subclasses. Text and Color changes call the subclass's Refresh. Command and
 * CommandParameter need no callback because they are read only when a tap reaches Button_Tapped.
 */
using System.Windows.Input;
using LanmeLia.Helpers;
using LanmeLia.Helpers.Enums;

namespace LanmeLia.Components;

/// <summary>
/// What <see cref="PelbeTecButton"/> and <see cref="PelbeTecThinButton"/> share: text and colour, half
/// opacity while disabled, and a tap that, while enabled, raises <see cref="Clicked"/> and runs <see cref="Command"/>.
/// </summary>
public abstract class PelbeTecButtonBase : ContentView
{
    public static readonly BindableProperty TextProperty =
        BindableProperty.Create(nameof(Text), typeof(string), typeof(PelbeTecButtonBase), string.Empty, propertyChanged: OnChanged);

    public static readonly BindableProperty ColorProperty =
        BindableProperty.Create(nameof(Color), typeof(Color), typeof(PelbeTecButtonBase), Utils.GetAppColor(EAppColor.nMainBlue), propertyChanged: OnChanged);

    public static readonly BindableProperty CommandProperty =
        BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(PelbeTecButtonBase), null);

    public static readonly BindableProperty CommandParameterProperty =
        BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(PelbeTecButtonBase), null);

    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
    public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
    public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

    public event EventHandler Clicked;

    protected static void OnChanged(BindableObject bindable, object oldValue, object newValue)
        => ((PelbeTecButtonBase)bindable).Refresh();

    /// <summary>Shows the current property values.</summary>
    protected abstract void Refresh();

    /// <summary>
    /// Every property change passes through here, so the IsEnabled check catches it however it was
    /// set.
    /// </summary>
    protected override void OnPropertyChanged(string propertyName = null)
    {
        base.OnPropertyChanged(propertyName);
        // Disabled buttons dim to half opacity and go back to full when enabled again.
        if (propertyName == nameof(IsEnabled))
            Opacity = IsEnabled ? 1 : 0.5;
    }

    protected void Button_Tapped(object sender, TappedEventArgs e)
    {
        // A disabled button does nothing on tap: neither the event nor the command runs.
        if (!IsEnabled)
            return;

        // Clicked is raised before the command, and the command runs only if it is set and
        // CanExecute returns true for the current parameter.
        Clicked?.Invoke(this, EventArgs.Empty);
        if (Command?.CanExecute(CommandParameter) == true)
            Command.Execute(CommandParameter);
    }
}
