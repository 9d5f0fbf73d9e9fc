/*
 * A MAUI dropdown control that shows a floating title label and, when tapped, opens a Shell action
 * sheet listing DropdownValues. The chosen text becomes SelectedItem and its position becomes
 * SelectedIndex, and DropdownChanged reports both. The list can come straight from DropdownValues
 * or be built from an enum type's descriptions. With SkipFirst, that enum's first member is left
 * out of the list but still counted in SelectedIndex, so indexes keep matching enum positions. A
 * PropertyChanged handler keeps the list, the selection and the computed frame colors in step.
 */
using LanmeLia.Helpers;
using LanmeLia.Helpers.Enums;
using System.ComponentModel;

namespace LanmeLia.Components;

public partial class PelbeTecDropdown : ContentView
{
    public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(PelbeTecDropdown), "Dropdown", BindingMode.TwoWay);
    public static readonly BindableProperty DropdownValuesProperty = BindableProperty.Create(nameof(DropdownValues), typeof(string[]), typeof(PelbeTecDropdown), new string[] { "Placeholder" }, BindingMode.TwoWay);
    public static readonly BindableProperty DropdownEnumProperty = BindableProperty.Create(nameof(DropdownEnum), typeof(Type), typeof(PelbeTecDropdown), null, BindingMode.TwoWay);
    public static readonly BindableProperty FocusedColorProperty = BindableProperty.Create(nameof(FocusedColor), typeof(Color), typeof(PelbeTecDropdown), Utils.GetAppColor(EAppColor.nMediumGray), BindingMode.TwoWay);
    public static readonly BindableProperty UnfocusedColorProperty = BindableProperty.Create(nameof(UnfocusedColor), typeof(Color), typeof(PelbeTecDropdown), Utils.GetAppColor(EAppColor.nMediumGray), BindingMode.TwoWay);
    public static readonly BindableProperty BackgroundCutoutColorProperty = BindableProperty.Create(nameof(BackgroundCutoutColor), typeof(Color), typeof(PelbeTecDropdown), Colors.White, BindingMode.TwoWay);
    public static readonly BindableProperty IsRequiredProperty = BindableProperty.Create(nameof(IsRequired), typeof(bool), typeof(PelbeTecDropdown), false, BindingMode.TwoWay);
    public static readonly BindableProperty SkipFirstProperty = BindableProperty.Create(nameof(SkipFirst), typeof(bool), typeof(PelbeTecDropdown), false, BindingMode.TwoWay);
    /// <summary>
    /// Placeholder, SelectedItem and SelectedIndex are OneWayToSource, so the control pushes these
    /// values out to the bound source rather than reading them from it.
    /// </summary>
    public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(PelbeTecDropdown), string.Empty, BindingMode.OneWayToSource);
    public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(string), typeof(PelbeTecDropdown), string.Empty, BindingMode.OneWayToSource);
    public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(PelbeTecDropdown), 0, BindingMode.OneWayToSource);
    public static readonly BindableProperty IsOutlineProperty = BindableProperty.Create(nameof(IsOutline), typeof(bool), typeof(PelbeTecDropdown), false, BindingMode.TwoWay);
    private bool ContainsText => !string.IsNullOrEmpty(SelectedItem);

    public string Title
    {
        get { return (string)GetValue(TitleProperty); }
        set { SetValue(TitleProperty, value); }
    }

    public string[] DropdownValues
    {
        get { return (string[])GetValue(DropdownValuesProperty); }
        set
        {
            SetValue(DropdownValuesProperty, value);
        }
    }

    public Color FocusedColor
    {
        get { return (Color)GetValue(FocusedColorProperty); }
        set { SetValue(FocusedColorProperty, value); }
    }

    public Color UnfocusedColor
    {
        get { return (Color)GetValue(UnfocusedColorProperty); }
        set { SetValue(UnfocusedColorProperty, value); }
    }

    public Color BackgroundCutoutColor
    {
        get { return (Color)GetValue(BackgroundCutoutColorProperty); }
        set { SetValue(BackgroundCutoutColorProperty, value); }
    }

    public string Placeholder
    {
        get { return (string)GetValue(PlaceholderProperty); }
        set { SetValue(PlaceholderProperty, value); }
    }

    public bool IsRequired
    {
        get { return (bool)GetValue(IsRequiredProperty); }
        set
        {
            SetValue(IsRequiredProperty, value);
        }
    }

    /// <summary>
    /// The getter falls back to Placeholder while nothing is selected, so bindings show the
    /// placeholder text in place of an empty string.
    /// </summary>
    public string SelectedItem
    {
        get
        {
            string selectedItem = (string)GetValue(SelectedItemProperty);
            if (string.IsNullOrEmpty(selectedItem))
            {
                return Placeholder;
            }
            return selectedItem;
        }
        set
        {
            // A value not in the current DropdownValues is ignored and the previous selection
            // stays, so callers must take the text from that list.
            if (DropdownValues.Contains(value))
            {
                SetValue(SelectedItemProperty, DropdownValues.FirstOrDefault(x => x == value));
            }
        }
    }

    /// <summary>
    /// Counts positions in the full list, including a first entry dropped by SkipFirst, so it can
    /// be one higher than the position in DropdownValues.
    /// </summary>
    public int SelectedIndex
    {
        get { return (int)GetValue(SelectedIndexProperty); }
        set
        {
            SetValue(SelectedIndexProperty, value);
        }
    }

    public delegate void DropdownEventHandler(int index, string text);

    public event EventHandler<FocusEventArgs>? Focused;

    public event EventHandler<FocusEventArgs>? Unfocused;

    public event DropdownEventHandler DropdownChanged;

    public Type DropdownEnum
    {
        get { return (Type)GetValue(DropdownEnumProperty); }
        set { SetValue(DropdownEnumProperty, value); }
    }

    public bool SkipFirst
    {
        get { return (bool)GetValue(SkipFirstProperty); }
        set { SetValue(SkipFirstProperty, value); }
    }

    public bool IsOutline
    {
        get { return (bool)GetValue(IsOutlineProperty); }
        set { SetValue(IsOutlineProperty, value); }
    }

    /// <summary>
    /// Outline mode gives the frame a filled background and a transparent border, and the other
    /// mode does the reverse.
    /// </summary>
    public Color FrameBackgroundColor => IsOutline ? Utils.GetAppColor(EAppColor.nMediumGray40) : Colors.Transparent;

    public Color FrameBorderColor => IsOutline ? Colors.Transparent : Utils.GetAppColor(EAppColor.nMediumGray40);

    public PelbeTecDropdown()
    {
        // Must run before Refresh, which uses the label and labelFill elements that it creates.
        InitializeComponent();
        // Only the inner template binds to the control itself, so the control's own BindingContext
        // can still come from the page.
        Content.BindingContext = this;
        PropertyChanged += Dropdown_PropertyChanged;
        Refresh();
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();

        // Reapplies the selection once a new binding context has arrived; SelectedIndex already
        // counts the SkipFirst offset.
        SelectItem(SelectedIndex);
    }

    /// <summary>
    /// focused is fixed at true, so the label always sits 24 units higher at 0.85 scale. Only its
    /// color follows IsFocused.
    /// </summary>
    private void Refresh()
    {
        var focused = true;
        labelFill.Opacity = 1.0;
        labelFill.TranslationY = focused ? -24 : 0;
        labelFill.Scale = focused ? 0.85 : 1;
        label.TextColor = IsFocused ? FocusedColor : UnfocusedColor;
    }

    private void Dropdown_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // SelectedItem's getter depends on Placeholder, so bindings to it must read it again.
        if (e.PropertyName == "Placeholder")
        {
            OnPropertyChanged(nameof(SelectedItem));
        }
        else if (e.PropertyName == "SelectedIndex")
        {
            // SelectItem sets SelectedIndex to the same value. A BindableProperty raises no change
            // for an equal value, so this does not loop.
            SelectItem(SelectedIndex);
        }
        else if (e.PropertyName == nameof(DropdownEnum) && DropdownEnum != null)
        {
            // A type that is not an enum leaves the current DropdownValues unchanged.
            if (!DropdownEnum.IsEnum)
                return;

            var enumValues = new List<string>();
            foreach (var value in Enum.GetValues(DropdownEnum))
            {
                enumValues.Add(Utils.GetEnumDescription(value as Enum));
            }

            // For an enum A, B, C with SkipFirst, the list becomes B, C, and picking C later
            // yields SelectedIndex 2, matching C's position in the enum.
            if (SkipFirst)
                enumValues.RemoveAt(0);

            DropdownValues = enumValues.ToArray();
        }
        else if (e.PropertyName == nameof(IsOutline))
        {
            // The frame colors are computed from IsOutline, so their bindings must re-read them.
            OnPropertyChanged(nameof(FrameBackgroundColor));
            OnPropertyChanged(nameof(FrameBorderColor));
        }
    }

    private async void Content_Tapped(object? sender, EventArgs e)
    {
        Focused?.Invoke(this, new FocusEventArgs(this, true));

        // The result is null when the sheet is dismissed and "Cancelar" when the cancel button is
        // used. Neither case changes the selection.
        string action = await Shell.Current.DisplayActionSheet(Title, "Cancelar", null, DropdownValues.ToArray());
        if (!string.IsNullOrEmpty(action) && action != "Cancelar")
        {
            SelectedItem = action;
            // With duplicate texts, IndexOf finds the first match, so the index points at the
            // first duplicate. Setting SelectedIndex here also triggers SelectItem through the
            // property handler.
            SelectedIndex = DropdownValues.ToList().IndexOf(SelectedItem) + (SkipFirst ? 1 : 0);
            DropdownChanged?.Invoke(SelectedIndex, SelectedItem);
        }

        // Raised however the sheet closed, so listeners always leave the focused state.
        Unfocused?.Invoke(this, new FocusEventArgs(this, true));
    }

    public void SelectItem(int index)
    {
        // An empty or null list leaves the selection untouched.
        if (DropdownValues == null || DropdownValues.Length == 0)
        {
            return;
        }
        // The SkipFirst offset is undone here. With SkipFirst, index 2 reads DropdownValues[1],
        // and index 0 gives -1, which is rejected below.
        int actualIndex = index - (SkipFirst ? 1 : 0);
        if (actualIndex < 0 || actualIndex >= DropdownValues.Length)
        {
            return;
        }
        // The index is stored before the item, and the SelectedItem setter accepts the text
        // because it was read from DropdownValues.
        SelectedIndex = index;
        SelectedItem = DropdownValues[actualIndex];
        Refresh();
    }
}
