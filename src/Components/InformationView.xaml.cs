/*
 * Places a caller's view beside the info icon declared in XAML.
 */
namespace LanmeLia.Components;

/// <summary>
/// The blue information box: an info icon beside <see cref="InnerContent"/>. The inner content
/// keeps the caller's BindingContext.
/// </summary>
public partial class InformationView : ContentView
{
    /// <summary>
    /// The change callback moves the new view into contentHost; passing null empties it.
    /// </summary>
    public static readonly BindableProperty InnerContentProperty =
        BindableProperty.Create(nameof(InnerContent), typeof(View), typeof(InformationView), null,
            propertyChanged: (b, o, n) => ((InformationView)b).contentHost.Content = (View)n);

    /// <summary>
    /// A change callback runs only when the value differs from the current one, so until a caller
    /// sets this the icon keeps the vertical options given in the XAML.
    /// </summary>
    public static readonly BindableProperty IconVerticalOptionsProperty =
        BindableProperty.Create(nameof(IconVerticalOptions), typeof(LayoutOptions), typeof(InformationView), LayoutOptions.Start,
            propertyChanged: (b, o, n) => ((InformationView)b).icon.VerticalOptions = (LayoutOptions)n);

    public View InnerContent { get => (View)GetValue(InnerContentProperty); set => SetValue(InnerContentProperty, value); }
    public LayoutOptions IconVerticalOptions { get => (LayoutOptions)GetValue(IconVerticalOptionsProperty); set => SetValue(IconVerticalOptionsProperty, value); }

    public InformationView()
    {
        InitializeComponent();
    }
}
