/*
 * Tappable card that bounces its content on a tap and then reports the tap through Clicked.
 */
using System;

namespace LanmeLia.Views.Benefits.Transfer
{
    public partial class BenefitTransferCard
    {
        public event EventHandler Clicked;

        public BenefitTransferCard()
        {
            InitializeComponent();
        }

        void Content_Tapped(object sender, EventArgs e)
        {
            Helpers.Utils.AnimateBounceIn(Content);

            // The null-conditional invoke makes a tap with no subscribers harmless.
            Clicked?.Invoke(this, EventArgs.Empty);
        }
    }
}
