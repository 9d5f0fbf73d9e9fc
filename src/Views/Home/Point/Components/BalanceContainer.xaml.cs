/*
 * A reusable view that shows a title, a value string and an optional coloured icon, set by the
 * hosting page through bindable properties. The constructor points the inner Content's
 * BindingContext at the control, so its XAML binds straight to these properties. ShowIcon and the
 * title layout values are computed and have no bindable property, so their change notices are
 * raised by hand when Icon, IconColor or LeftAligned change. A tap bounces the view and is passed
 * on through Tapped.
 */
using System.Runtime.CompilerServices;

namespace LanmeLia.Views.Home.Point.Components;

public partial class BalanceContainer
{
    public BalanceContainer()
    {
        InitializeComponent();
        // Only the inner Content is rebound; the control's own BindingContext stays as inherited
        // from the page.
        Content.BindingContext = this;
    }
    
    public static readonly BindableProperty TitleProperty = BindableProperty.Create(
        nameof(Title), typeof(string), typeof(BalanceContainer), null, BindingMode.TwoWay);
    
    public static readonly BindableProperty ValueProperty = BindableProperty.Create(
        nameof(Value), typeof(string), typeof(BalanceContainer), null, BindingMode.TwoWay);
    
    public static readonly BindableProperty IconProperty = BindableProperty.Create(
        nameof(Icon), typeof(string), typeof(BalanceContainer), string.Empty, BindingMode.TwoWay, propertyChanged: OnIconChanged);
    
    public static readonly BindableProperty IconColorProperty = BindableProperty.Create(
        nameof(IconColor), typeof(Color), typeof(BalanceContainer), Helpers.Utils.GetAppColor(Helpers.Enums.EAppColor.nMainBlue), BindingMode.TwoWay, propertyChanged: OnIconChanged);
    
    public static readonly BindableProperty ValueColorProperty = BindableProperty.Create(
        nameof(ValueColor), typeof(Color), typeof(BalanceContainer), Colors.Black, BindingMode.TwoWay);
    
    public static readonly BindableProperty LeftAlignedProperty = BindableProperty.Create(
        nameof(LeftAligned), typeof(bool), typeof(BalanceContainer), false, BindingMode.TwoWay);
    
    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }
    
    public string Value
    {
        get => (string)GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }
    
    public string Icon
    {
        get => (string)GetValue(IconProperty);
        set => SetValue(IconProperty, value);
    }
    
    public Color IconColor
    {
        get => (Color)GetValue(IconColorProperty);
        set => SetValue(IconColorProperty, value);
    }
    
    public Color ValueColor
    {
        get => (Color)GetValue(ValueColorProperty);
        set => SetValue(ValueColorProperty, value);
    }
    
    public bool LeftAligned
    {
        get => (bool)GetValue(LeftAlignedProperty);
        set => SetValue(LeftAlignedProperty, value);
    }
    
    /// <summary>
    /// This is computed, so it updates only through the notice raised in OnIconChanged.
    /// </summary>
    public bool ShowIcon => !string.IsNullOrEmpty(Icon);
    
    private static void OnIconChanged(BindableObject bindable, object? oldValue, object? newValue)
    {
        var view = (BalanceContainer) bindable;
        
        view.OnPropertyChanged(nameof(ShowIcon));
        view.OnPropertyChanged(nameof(IconColor));
    }
    
    public LayoutOptions TitleAlignment => LeftAligned ? LayoutOptions.Start : LayoutOptions.Center;
    public Thickness TitleMargin => LeftAligned ? new Thickness(8, 0, 0, 0) : default;
    /// <summary>
    /// With LeftAligned true, the title gets 8 units on the left from both margin and padding; with
    /// false, it gets no margin and 8 units of padding on each side.
    /// </summary>
    public Thickness TitlePadding => LeftAligned ? new Thickness(8, 0, 0, 0) : new Thickness(8, 0);
    
    public event EventHandler<TappedEventArgs>? Tapped;
    
    protected override void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        base.OnPropertyChanged(propertyName);

        // The three layout properties depend only on LeftAligned; the nested calls pass other
        // names, so this branch does not recurse.
        if (propertyName == nameof(LeftAligned))
        {
            OnPropertyChanged(nameof(TitleAlignment));
            OnPropertyChanged(nameof(TitleMargin));
            OnPropertyChanged(nameof(TitlePadding));
        }
    }
    
    private void Content_Tapped(object? sender, TappedEventArgs e)
    {
        Helpers.Utils.AnimateBounceIn(sender);
        // Handlers receive this control as sender, not the inner element that was tapped.
        Tapped?.Invoke(this, e);
    }
}
