/*
 * Code-behind whose constructor only builds the view from its XAML markup.
 */
namespace LanmeLia.Views.Benefits.TransactionDetail;

public partial class TransferTransactionDetailView : ContentView
{
	public TransferTransactionDetailView()
	{
		InitializeComponent();
	}
}
