/*
 * Card view whose content tap runs the bound HomeNoticeCard's command through TapGuard, passing
 * Settings.TAP_DELAY.
 */
using LanmeLia.Components;
using LanmeLia.Helpers;
using LanmeLia.Views.Home.Point.Components;

namespace LanmeLia.Views.Home.Point.Components;

public partial class NoticeCard : ContentView
{
	public NoticeCard()
	{

         InitializeComponent();

	}

    private async void Content_Tapped(object sender, TappedEventArgs e)
    {
        // Other binding contexts ignore the tap; a null Command runs nothing.
        if (BindingContext is HomeNoticeCard card)
        {
            await TapGuard.RunAsync(this, async () => card.Command?.Execute(null), Settings.TAP_DELAY);
        }
    }
}
