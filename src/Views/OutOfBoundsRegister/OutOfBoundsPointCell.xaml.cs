/*
 * Displays a cell for a bound OutOfRangePoint; clicking its button plays a bounce animation and
 * then raises ViewOnMapClicked with that point for subscribers to handle.
 */
using LanmeLia.Helpers;

namespace LanmeLia.Views.OutOfBoundsRegister;

public partial class OutOfBoundsPointCell : ContentView
{

    /// <summary>
    /// Defaults to true and updates one-way from its binding source.
    /// </summary>
    public static readonly BindableProperty ShowButtonProperty =
            BindableProperty.Create(nameof(ShowButton), typeof(bool), typeof(OutOfBoundsPointCell), true, BindingMode.OneWay);
    public bool ShowButton
    {
        get => (bool)GetValue(ShowButtonProperty);
        set => SetValue(ShowButtonProperty, value);
    }

    public event EventHandler<OutOfRangePoint> ViewOnMapClicked;

    public OutOfBoundsPointCell()
    {
        InitializeComponent();
    }

    private void ViewOnMap_Clicked(object sender, EventArgs e)
    {
        Utils.AnimateBounceIn(sender);

        // The event fires only when the binding context is an OutOfRangePoint; otherwise the click
        // just animates.
        if (BindingContext is OutOfRangePoint)
            ViewOnMapClicked?.Invoke(this, BindingContext as OutOfRangePoint);
    }
}
