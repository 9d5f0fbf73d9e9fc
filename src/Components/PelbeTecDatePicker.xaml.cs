namespace LanmeLia.Components;

/// <summary>
/// A labelled date field (dd/MM/yyyy), the date sibling of <see cref="PelbeTecTimePicker"/>.
/// </summary>
public partial class PelbeTecDatePicker : ContentView
{
    public static readonly BindableProperty TitleProperty =
        BindableProperty.Create(nameof(Title), typeof(string), typeof(PelbeTecDatePicker), "Data");

    public static readonly BindableProperty DateProperty = CreateDateProperty(nameof(Date), typeof(PelbeTecDatePicker));

    public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
    public DateTime Date { get => (DateTime)GetValue(DateProperty); set => SetValue(DateProperty, value); }

    public PelbeTecDatePicker()
    {
        InitializeComponent();
        Content.BindingContext = this;
    }

    /// <summary>
    /// A two-way date property that starts at today, for this field and the controls made of it.
    /// </summary>
    internal static BindableProperty CreateDateProperty(string name, Type owner) =>
        BindableProperty.Create(name, typeof(DateTime), owner, default(DateTime), BindingMode.TwoWay, defaultValueCreator: _ => DateTime.Today);
}
