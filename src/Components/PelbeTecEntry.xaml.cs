/*
 * Wraps an entry declared in XAML, binds it to this control's properties, and adds masking and a
 * search mode. Each change to the inner text passes through Entry_TextChanged, which reformats it
 * to fit Mask. The keyboard's return key and the search glyph feed Completed and OnSearch.
 */
namespace LanmeLia.Components;

/// <summary>
/// A labelled entry. <see cref="Mask"/> formats the typed characters into its 'X' slots
/// ("XXX.XXX.XXX-XX"). In <see cref="EEntryMode.Search"/> mode a search glyph is shown, and it
/// or the keyboard's return key raises <see cref="OnSearch"/>.
/// </summary>
public partial class PelbeTecEntry : ContentView
{
    public enum EEntryMode
    {
        Default,
        Search
    }

    public static readonly BindableProperty TitleProperty =
        BindableProperty.Create(nameof(Title), typeof(string), typeof(PelbeTecEntry), string.Empty);

    public static readonly BindableProperty TextProperty =
        BindableProperty.Create(nameof(Text), typeof(string), typeof(PelbeTecEntry), string.Empty, BindingMode.TwoWay);

    public static readonly BindableProperty PlaceholderProperty =
        BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(PelbeTecEntry), string.Empty);

    public static readonly BindableProperty KeyboardProperty =
        BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(PelbeTecEntry), Keyboard.Default);

    public static readonly BindableProperty MaskProperty =
        BindableProperty.Create(nameof(Mask), typeof(string), typeof(PelbeTecEntry), string.Empty);

    /// <summary>
    /// The callback shows the search glyph only in Search mode; since it runs only on a change, the
    /// glyph keeps its XAML visibility until Mode is first set.
    /// </summary>
    public static readonly BindableProperty ModeProperty =
        BindableProperty.Create(nameof(Mode), typeof(EEntryMode), typeof(PelbeTecEntry), EEntryMode.Default,
            propertyChanged: (b, o, n) => ((PelbeTecEntry)b).searchIcon.IsVisible = (EEntryMode)n == EEntryMode.Search);

    public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    public string Placeholder { get => (string)GetValue(PlaceholderProperty); set => SetValue(PlaceholderProperty, value); }
    public Keyboard Keyboard { get => (Keyboard)GetValue(KeyboardProperty); set => SetValue(KeyboardProperty, value); }
    public string Mask { get => (string)GetValue(MaskProperty); set => SetValue(MaskProperty, value); }
    public EEntryMode Mode { get => (EEntryMode)GetValue(ModeProperty); set => SetValue(ModeProperty, value); }

    public event EventHandler Completed;

    public event EventHandler OnSearch;

    public PelbeTecEntry()
    {
        InitializeComponent();
        Content.BindingContext = this;
    }

    /// <summary>
    /// Puts the letters and digits of <paramref name="text"/> into the 'X' slots of
    /// <paramref name="mask"/>, stopping when they run out: "1234" with "XXX.XXX" gives "123.4".
    /// </summary>
    static string ApplyMask(string text, string mask)
    {
        // Separators typed by the user or added earlier by the mask are dropped first, so masking
        // already formatted text starts again from the bare characters.
        var chars = text.Where(char.IsLetterOrDigit).ToList();
        var result = new System.Text.StringBuilder();
        var next = 0;
        foreach (var slot in mask)
        {
            // Stopping here adds no trailing literal: "123" with "XXX.XXX" gives "123", not
            // "123.", and characters past the last slot are dropped, so "1234567" gives "123.456".
            if (next >= chars.Count)
                break;
            result.Append(slot == 'X' ? chars[next++] : slot);
        }
        return result.ToString();
    }

    void Entry_TextChanged(object sender, TextChangedEventArgs e)
    {
        // With no mask, or no new text, the input stays as typed.
        if (string.IsNullOrEmpty(Mask) || e.NewTextValue is null)
            return;

        var masked = ApplyMask(e.NewTextValue, Mask);
        // Writing entry.Text raises this handler again; with punctuation literals such as
        // "XXX.XXX.XXX-XX" the second pass yields the same text and stops here.
        if (masked != e.NewTextValue)
            entry.Text = masked;
    }

    void Entry_Completed(object sender, EventArgs e)
    {
        // Completed is raised in both modes; Search mode adds OnSearch after it.
        Completed?.Invoke(this, EventArgs.Empty);
        if (Mode == EEntryMode.Search)
            OnSearch?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Raises OnSearch without checking Mode; the glyph it is tied to is shown only in Search mode.
    /// </summary>
    void Search_Tapped(object sender, TappedEventArgs e)
        => OnSearch?.Invoke(this, EventArgs.Empty);
}
