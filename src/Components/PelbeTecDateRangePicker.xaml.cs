namespace LanmeLia.Components;

/// <summary>
/// Two date fields, start and end, side by side.
/// </summary>
public partial class PelbeTecDateRangePicker : ContentView
{
    public static readonly BindableProperty StartDateProperty =
        BindableProperty.Create(nameof(StartDate), typeof(DateTime), typeof(PelbeTecDateRangePicker), default(DateTime), BindingMode.TwoWay,
            defaultValueCreator: _ => DateTime.Today);

    public static readonly BindableProperty EndDateProperty =
        BindableProperty.Create(nameof(EndDate), typeof(DateTime), typeof(PelbeTecDateRangePicker), default(DateTime), BindingMode.TwoWay,
            defaultValueCreator: _ => DateTime.Today);

    public DateTime StartDate { get => (DateTime)GetValue(StartDateProperty); set => SetValue(StartDateProperty, value); }
    public DateTime EndDate { get => (DateTime)GetValue(EndDateProperty); set => SetValue(EndDateProperty, value); }

    public PelbeTecDateRangePicker()
    {
        InitializeComponent();
        Content.BindingContext = this;
    }
}
