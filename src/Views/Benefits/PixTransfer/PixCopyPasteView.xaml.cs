/*
 * A view's submit button passes the view itself to StepForward on its binding context, and nested
 * classes hold transfer data. The click does nothing unless the binding context is a
 * PixTransferPage.
 */
namespace LanmeLia.Views.Benefits.PixTransfer;


public partial class PixCopyPasteView : ContentView
{
	public PixCopyPasteView()
	{
		InitializeComponent();
	}

	private void Submit_Clicked(object sender, EventArgs e)
	{
        (BindingContext as PixTransferPage)?.StepForward(this);
	}
}

public class PixModels
{
    /// <summary>
    /// Bundles the amount, a key lookup result and the card password into one object.
    /// </summary>
    public class PixTransferCommand
    {
        public double Amount { get; set; }
        public VerifyKeyResult VerifyKeyResult { get; set; }
        public string CardPassword { get; set; }
    }

     public class VerifyKeyResult
     {
         public string Ispb { get; set; }
         public string BankName { get; set; }
         public string BankAccountNumber { get; set; }
         public string BankBranchNumber { get; set; }
         public string BankAccountType { get; set; }
         public string PersonType { get; set; }
         public string NationalRegistration { get; set; }
         public string NationalRegistrationMask { get; set; }
         public string Name { get; set; }
         /// <summary>
         /// Typed as object, unlike the other properties here, which are strings.
         /// </summary>
         public object TradeName { get; set; }
         public string Key { get; set; }
         public string KeyType { get; set; }
         public string EndToEnd { get; set; }
     }
}
