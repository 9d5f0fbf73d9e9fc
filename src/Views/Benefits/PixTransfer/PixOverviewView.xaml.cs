/*
 * Passes a submit click to the page bound as context by calling its StepForward with this view.
 */
namespace LanmeLia.Views.Benefits.PixTransfer;

public partial class PixOverviewView
{
    public PixOverviewView()
    {
        InitializeComponent();
    }

    void Submit_Clicked(object sender, EventArgs e)
    {
        // Clicks are ignored when the binding context is anything else.
        if (BindingContext is PixTransferPage parent)
            parent.StepForward(this, null);
    }
}
