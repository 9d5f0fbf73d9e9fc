/*
 * Code-behind for a view whose content is defined entirely in its XAML, loaded by
 * InitializeComponent.
 */
namespace LanmeLia.Components.StateViews;

public partial class EmptyStateView : ContentView
{
    public EmptyStateView()
    {
        InitializeComponent();
    }
}
