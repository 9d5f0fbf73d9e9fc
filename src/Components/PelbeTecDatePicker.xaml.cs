namespace LanmeLia.Components;

/// <summary>
/// A labelled date field (dd/MM/yyyy), the date sibling of <see cref="PelbeTecTimePicker"/>.
/// </summary>
public partial class PelbeTecDatePicker : ContentView
{
    public static readonly BindableProperty TitleProperty =
        BindableProperty.Create(nameof(Title), typeof(string), typeof(PelbeTecDatePicker), "Data");

    public static readonly BindableProperty DateProperty =
        BindableProperty.Create(nameof(Date), typeof(DateTime), typeof(PelbeTecDatePicker), default(DateTime), BindingMode.TwoWay,
            defaultValueCreator: _ => DateTime.Today);

    public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
    public DateTime Date { get => (DateTime)GetValue(DateProperty); set => SetValue(DateProperty, value); }

    public PelbeTecDatePicker()
    {
        InitializeComponent();
        Content.BindingContext = this;
    }
}
