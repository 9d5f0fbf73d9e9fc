/*
 * Code-behind for a XAML content view; its constructor only loads the markup-defined layout.
 */
using LanmeLia.Models;
using System.Runtime.CompilerServices;

namespace LanmeLia.Views.Profile;

public partial class ProfilePointDataView : ContentView
{
	public ProfilePointDataView()
	{
		// Named elements from the XAML are unset until this call runs.
		InitializeComponent();
	}
}
