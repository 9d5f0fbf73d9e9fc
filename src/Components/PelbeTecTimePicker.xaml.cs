/*
 * Implements a MAUI time-picker view with a title label that floats above the field. Bindable
 * properties hold the title, colors, required flag and selected time. The constructor binds the
 * XAML content to the control itself so the template can read these properties. Focus changes and
 * time selection all lead to Refresh, which moves and scales the label depending on whether a time
 * is set, then sets border and label colors from focus.
 */
using LanmeLia.Helpers;
using LanmeLia.Helpers.Enums;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Graphics.Text;
using Microsoft.Maui.Devices;

namespace LanmeLia.Components;

public partial class PelbeTecTimePicker : ContentView
{
    /// <summary>
    /// When no Title is set, the label shows the default "Hora".
    /// </summary>
    public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(PelbeTecTimePicker), "Hora");
    /// <summary>
    /// These default colors come from the app palette and are evaluated once, when the class is
    /// initialized.
    /// </summary>
    public static readonly BindableProperty FocusedColorProperty = BindableProperty.Create(nameof(FocusedColor), typeof(Color), typeof(PelbeTecTimePicker), Utils.GetAppColor(EAppColor.nMainBlue));
    public static readonly BindableProperty UnfocusedColorProperty = BindableProperty.Create(nameof(UnfocusedColor), typeof(Color), typeof(PelbeTecTimePicker), Utils.GetAppColor(EAppColor.nMediumGray));
    public static readonly BindableProperty BackgroundCutoutColorProperty = BindableProperty.Create(nameof(BackgroundCutoutColor), typeof(Color), typeof(PelbeTecTimePicker), Colors.White);
    public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(PelbeTecTimePicker), Colors.Black);
    public static readonly BindableProperty IsRequiredProperty = BindableProperty.Create(nameof(IsRequired), typeof(bool), typeof(PelbeTecTimePicker), default(bool));
    public static readonly BindableProperty TimeProperty = BindableProperty.Create(nameof(Time), typeof(TimeSpan), typeof(PelbeTecTimePicker), TimeSpan.Zero);

    public TimeSpan Time { get => (TimeSpan)GetValue(TimeProperty); set => SetValue(TimeProperty, value); }
    public Color FocusedColor { get => (Color)GetValue(FocusedColorProperty); set => SetValue(FocusedColorProperty, value); }
    public Color UnfocusedColor { get => (Color)GetValue(UnfocusedColorProperty); set => SetValue(UnfocusedColorProperty, value); }
    public Color BackgroundCutoutColor { get => (Color)GetValue(BackgroundCutoutColorProperty); set => SetValue(BackgroundCutoutColorProperty, value); }
    public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
    public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
    public bool IsRequired { get => (bool)GetValue(IsRequiredProperty); set => SetValue(IsRequiredProperty, value); }
    /// <summary>
    /// A time of exactly 00:00 counts as no value, so choosing midnight leaves the label unfloated.
    /// </summary>
    public bool HasValue => Time != TimeSpan.Zero;

    public PelbeTecTimePicker()
	{
        InitializeComponent();
        // Setting BindingContext here makes the template's bindings read this control's properties
        // instead of inheriting the page's binding context.
        Content.BindingContext = this;

        entry.Focused += (s, e) => Refresh();
        entry.Unfocused += (s, e) => Refresh();
    }
	public async Task Refresh()
	{
        // Returns early if the named XAML elements have not been assigned yet.
        if (labelFill is null || entry is null)
            return;

        labelFill.Opacity = HasValue ? 1 : 0;
        labelFill.ScaleX = HasValue ? 1 : 0;
        labelFill.Opacity = 1;
        // With a time set, the label moves up 24 units and is scaled to 0.85. With no time it
        // stays at offset 0 and scale 1, inside the field.
        labelFill.TranslationY = HasValue ? -24 : 0;
        label.TextColor = entry.IsFocused ? FocusedColor : UnfocusedColor;
        labelFill.Scale = HasValue ? .85 : 1;
        RefreshColors();
    }
    void RefreshColors()
    {
        // While the entry has focus, the focused color is used whether or not a time is set.
        frame.Stroke = entry.IsFocused ? FocusedColor : UnfocusedColor;
        label.TextColor = entry.IsFocused ? FocusedColor : UnfocusedColor;
    }
    async void AnimatedFocusView()
    {
    }
    void AnimatedUnfocusView()
    {
    }
    void FocusView()
    {
        Refresh();
    }
    void UnfocusView()
    {
        Refresh();
    }
    void Control_Focused(object sender, FocusEventArgs e)
        => FocusView();
    void Control_Unfocused(object sender, FocusEventArgs e)
        => UnfocusView();
    /// <summary>
    /// Refreshing on a time change lets the label float as soon as a non-zero time is picked.
    /// </summary>
    void Time_Selected(object sender, TimeChangedEventArgs e)
        => Refresh();
}
