/*
 * Code-behind for a view whose content comes only from its XAML, loaded by InitializeComponent.
 */
namespace LanmeLia.Components.StateViews;

public partial class LoadingStateView : ContentView
{
    public LoadingStateView()
    {
        InitializeComponent();
    }
}
