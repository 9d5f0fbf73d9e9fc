/*
 * Hands a tap on its content to Utils.AnimateBounceIn, then re-raises it as the view's own Tapped
 * event.
 */
using System;
using LanmeLia.Helpers;
using Microsoft.Maui.Controls.Shapes;

namespace LanmeLia.Views.AdjustmentRequest;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class AdjustmentListItemView : ContentView
{
	public event EventHandler Tapped;
	
	public AdjustmentListItemView()
	{
		InitializeComponent();
	}

	private void Content_Tapped(object sender, TappedEventArgs e)
	{
		Utils.AnimateBounceIn(sender);
		// Sends this view rather than the inner tapped element as sender, and does nothing when no
		// handler is attached.
		Tapped?.Invoke(this, EventArgs.Empty);
	}
}
