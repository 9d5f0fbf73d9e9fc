/*
 * Handles a tap on a bag in the transfer source view: records its id, and hands the bag to
 * StepDone only when it is enabled.
 */
namespace LanmeLia.Views.Benefits.Transfer;

using LanmeLia.Models;

public partial class TransferSourceView : ContentView
{
    public TransferSourceView()
    {
        this.InitializeComponent();
    }

    void Benefit_Clicked(object sender, EventArgs e)
    {
        BenefitTransfer vm = this.BindingContext as BenefitTransfer;

        // Clicked stops repeat taps while one tap is handled.
        if (vm.Clicked)
        {
            return;
        }

        vm.Clicked = true;

        Bag? bag = (sender as View)?.BindingContext as Bag;

        // SelectedId is set even when the bag is disabled.
        vm.SelectedId = bag!.BalanceUserCategoryId;

        if (bag.Enabled)
        {
            vm.StepDone(bag);
        }

        vm.Clicked = false;
    }
}
