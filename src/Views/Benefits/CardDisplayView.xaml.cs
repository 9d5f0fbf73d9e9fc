/*
 * Content view whose tap handler re-raises each tap as a parameterless Tapped event for
 * subscribers.
 */
namespace LanmeLia.Views.Benefits
{
    public partial class CardDisplayView : ContentView
    {
        public event Action Tapped;

        public CardDisplayView()
        {
            InitializeComponent();
        }

        private void Content_Tapped(object sender, TappedEventArgs e)
        {
            // With no subscribers nothing is called, and the sender and tap arguments are not
            // passed on.
            Tapped?.Invoke();
        }
    }
}
