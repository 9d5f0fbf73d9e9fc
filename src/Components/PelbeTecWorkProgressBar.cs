/*
 * Shows worked time against required time as a progress bar with two hh:mm labels below it, built
 * in code rather than XAML. Each of the three bindable properties calls OnChanged, which runs
 * Refresh to rewrite the bar's progress and colour and both labels from the current values. The
 * constructor also calls Refresh once, so the defaults show before any binding sets a value.
 */
namespace LanmeLia.Components;

/// <summary>
/// A bar of worked time (<see cref="Current"/>) against required time (<see cref="End"/>) in
/// <see cref="ThemeColor"/>, with both written as hh:mm beneath it.
/// </summary>
public class PelbeTecWorkProgressBar : ContentView
{
    public static readonly BindableProperty CurrentProperty =
        BindableProperty.Create(nameof(Current), typeof(TimeSpan), typeof(PelbeTecWorkProgressBar), TimeSpan.Zero, propertyChanged: OnChanged);

    public static readonly BindableProperty EndProperty =
        BindableProperty.Create(nameof(End), typeof(TimeSpan), typeof(PelbeTecWorkProgressBar), TimeSpan.Zero, propertyChanged: OnChanged);

    public static readonly BindableProperty ThemeColorProperty =
        BindableProperty.Create(nameof(ThemeColor), typeof(Color), typeof(PelbeTecWorkProgressBar), Colors.Gray, propertyChanged: OnChanged);

    public TimeSpan Current { get => (TimeSpan)GetValue(CurrentProperty); set => SetValue(CurrentProperty, value); }
    public TimeSpan End { get => (TimeSpan)GetValue(EndProperty); set => SetValue(EndProperty, value); }
    public Color ThemeColor { get => (Color)GetValue(ThemeColorProperty); set => SetValue(ThemeColorProperty, value); }

    readonly ProgressBar bar = new() { HeightRequest = 8 };
    readonly Label currentLabel = new() { FontFamily = "MontserratBold" };
    readonly Label endLabel = new() { HorizontalOptions = LayoutOptions.End, HorizontalTextAlignment = TextAlignment.End };

    public PelbeTecWorkProgressBar()
    {
        var labels = new Grid { ColumnDefinitions = new ColumnDefinitionCollection(new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Star)) };
        labels.Add(currentLabel, 0);
        labels.Add(endLabel, 1);
        Content = new VerticalStackLayout { Spacing = 8, Children = { bar, labels } };
        Refresh();
    }

    static void OnChanged(BindableObject bindable, object oldValue, object newValue)
        => ((PelbeTecWorkProgressBar)bindable).Refresh();

    /// <summary>
    /// Whole hours are truncated toward zero and can go past 24, and minutes use their absolute
    /// value. For example, 26h05m gives 26:05 and minus 1h30m gives -01:30.
    /// </summary>
    static string Format(TimeSpan time) => $"{(int)time.TotalHours:00}:{Math.Abs(time.Minutes):00}";

    void Refresh()
    {
        // Progress is Current divided by End, clamped to 0..1. For example, 6h of 8h gives 0.75
        // and 10h of 8h gives 1. An End of zero or less shows an empty bar rather than dividing.
        bar.Progress = End > TimeSpan.Zero ? Math.Clamp(Current / End, 0, 1) : 0;
        bar.ProgressColor = ThemeColor;
        currentLabel.Text = Format(Current);
        currentLabel.TextColor = ThemeColor;
        endLabel.Text = Format(End);
    }
}
