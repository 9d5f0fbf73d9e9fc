/*
 * MAUI content view whose layout is declared in its paired XAML.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace LanmeLia.Views.Logging.Components;

public partial class UsageLogPointViewCell : ContentView
{
	public UsageLogPointViewCell()
	{
		// Builds that XAML content.
		InitializeComponent();
    }

}
