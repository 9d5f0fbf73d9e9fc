/*
 * Wraps an editor declared in XAML, binds it to this control's Title, Text and Placeholder, and
 * passes on its text changes.
 */
namespace LanmeLia.Components;

/// <summary>
/// The multi-line sibling of <see cref="PelbeTecEntry"/>: a labelled editor whose
/// <see cref="TextChanged"/> passes on the inner editor's changes.
/// </summary>
public partial class PelbeTecEditor : ContentView
{
    public static readonly BindableProperty TitleProperty =
        BindableProperty.Create(nameof(Title), typeof(string), typeof(PelbeTecEditor), string.Empty);

    /// <summary>
    /// Two-way by default, so a binding on Text receives what the user types without naming a mode.
    /// </summary>
    public static readonly BindableProperty TextProperty =
        BindableProperty.Create(nameof(Text), typeof(string), typeof(PelbeTecEditor), string.Empty, BindingMode.TwoWay);

    public static readonly BindableProperty PlaceholderProperty =
        BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(PelbeTecEditor), string.Empty);

    public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    public string Placeholder { get => (string)GetValue(PlaceholderProperty); set => SetValue(PlaceholderProperty, value); }

    public event EventHandler<TextChangedEventArgs> TextChanged;

    public PelbeTecEditor()
    {
        InitializeComponent();
        // Only the inner content points at this control; the control itself keeps the caller's
        // context, so outside bindings to Text still resolve there.
        Content.BindingContext = this;
    }

    /// <summary>
    /// Re-raised with this control as sender and the inner editor's arguments unchanged.
    /// </summary>
    void Editor_TextChanged(object sender, TextChangedEventArgs e)
        => TextChanged?.Invoke(this, e);
}
