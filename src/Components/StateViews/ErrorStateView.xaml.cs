/*
 * A MAUI content view whose entire UI is declared in its XAML.
 */
using Microsoft.Maui.Controls;

namespace LanmeLia.Components.StateViews;
public partial class ErrorStateView : ContentView
{
	public ErrorStateView()
	{
		// Builds the XAML-declared content; without this call the view stays empty.
		InitializeComponent();
	}
}
