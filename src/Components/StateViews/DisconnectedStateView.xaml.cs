/*
 * Code-behind for a XAML view whose constructor only builds its markup.
 */
namespace LanmeLia.Components.StateViews;
using Microsoft.Maui.Controls;

public partial class DisconnectedStateView : ContentView
{
    public DisconnectedStateView()
    {
        InitializeComponent();
    }
}
