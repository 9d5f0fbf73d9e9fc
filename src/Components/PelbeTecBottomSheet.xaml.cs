namespace LanmeLia.Components;

/// <summary>
/// A sheet over the page: hidden until <see cref="Open"/>, then a dimmed backdrop with
/// <see cref="Title"/>, a close button and <see cref="SheetContent"/> at the bottom.
/// <see cref="Close"/>, the close button and a tap on the backdrop hide it again. The content
/// keeps the caller's BindingContext.
/// </summary>
public partial class PelbeTecBottomSheet : ContentView
{
    public static readonly BindableProperty TitleProperty =
        BindableProperty.Create(nameof(Title), typeof(string), typeof(PelbeTecBottomSheet), string.Empty,
            propertyChanged: (b, o, n) => ((PelbeTecBottomSheet)b).titleLabel.Text = (string)n);

    public static readonly BindableProperty SheetContentProperty =
        BindableProperty.Create(nameof(SheetContent), typeof(View), typeof(PelbeTecBottomSheet), null,
            propertyChanged: (b, o, n) => ((PelbeTecBottomSheet)b).contentHost.Content = (View)n);

    public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
    public View SheetContent { get => (View)GetValue(SheetContentProperty); set => SetValue(SheetContentProperty, value); }

    /// <summary>
    /// The close button in the sheet's header. It closes the sheet; callers may add handlers.
    /// </summary>
    public Button CloseButton => closeButton;

    public PelbeTecBottomSheet()
    {
        InitializeComponent();
        closeButton.Clicked += (s, e) => Close();
    }

    public void Open() => IsVisible = true;

    public void Close() => IsVisible = false;

    /// <summary>
    /// A tap outside the sheet acts as the close button, so the caller's close handlers run too.
    /// </summary>
    void Backdrop_Tapped(object sender, TappedEventArgs e) => closeButton.SendClicked();
}
