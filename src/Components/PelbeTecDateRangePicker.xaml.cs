/*
 * Binds two date fields in XAML to this control's StartDate and EndDate.
 */
namespace LanmeLia.Components;

/// <summary>
/// Two date fields, start and end, side by side.
/// </summary>
public partial class PelbeTecDateRangePicker : ContentView
{
    /// <summary>
    /// Made by the date picker's helper, so both dates are two-way and start at today.
    /// </summary>
    public static readonly BindableProperty StartDateProperty = PelbeTecDatePicker.CreateDateProperty(nameof(StartDate), typeof(PelbeTecDateRangePicker));

    public static readonly BindableProperty EndDateProperty = PelbeTecDatePicker.CreateDateProperty(nameof(EndDate), typeof(PelbeTecDateRangePicker));

    public DateTime StartDate { get => (DateTime)GetValue(StartDateProperty); set => SetValue(StartDateProperty, value); }
    public DateTime EndDate { get => (DateTime)GetValue(EndDateProperty); set => SetValue(EndDateProperty, value); }

    public PelbeTecDateRangePicker()
    {
        InitializeComponent();
        // Only the inner content's context is this control, so bindings set on the control itself
        // still use the caller's context.
        Content.BindingContext = this;
    }
}
