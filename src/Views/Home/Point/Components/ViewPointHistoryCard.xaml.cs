/*
 * Card view that raises its own OnTapped event, with itself as sender, when its content is tapped.
 */
namespace LanmeLia.Views.Home.Point.Components;

public partial class ViewPointHistoryCard : ContentView
{
    public event EventHandler OnTapped;

	public ViewPointHistoryCard()
	{
        InitializeComponent();
        
    }

    private void Content_Tapped(object sender, TappedEventArgs e)
    {
        this.OnTapped?.Invoke(this, e);
    }
}
