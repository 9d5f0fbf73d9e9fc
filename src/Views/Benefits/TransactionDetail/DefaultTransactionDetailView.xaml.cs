/*
 * Code-behind for a MAUI content view whose layout comes from XAML.
 */
using Microsoft.Maui.Controls.Xaml;

namespace LanmeLia.Views.Benefits.TransactionDetail;

public partial class DefaultTransactionDetailView : ContentView
{
	public DefaultTransactionDetailView ()
	{
		// Builds the XAML-declared content; skipping it leaves the view empty.
		InitializeComponent ();
	}
}
