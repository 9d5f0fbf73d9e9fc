/*
 * Handles the submit click by advancing the bound BenefitTransfer one step, using its Clicked flag
 * to ignore repeated clicks.
 */
namespace LanmeLia.Views.Benefits.Transfer;

public partial class TransferUserView : ContentView
{
	public TransferUserView()
	{
		InitializeComponent();
	}

    
    private void SubmitCPF_Clicked(object? sender, EventArgs e)
    {
        if (BindingContext is not BenefitTransfer vm)
            return;

        if (vm.Clicked == true)
            return;

        // Clicked stays true while StepDone runs, so a click arriving during that call returns
        // early.
        vm.Clicked = true;
        vm.StepDone(null);
        vm.Clicked = false;
    }
}
