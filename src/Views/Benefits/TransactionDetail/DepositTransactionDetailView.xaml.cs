/*
 * Code-behind for a content view whose constructor only builds its XAML-declared layout.
 */
using LanmeLia.Views.Benefits.TransactionDetail;

namespace LanmeLia.Views.Benefits.TransactionDetail;

public partial class DepositTransactionDetailView : ContentView
{
    public DepositTransactionDetailView()
    {
        InitializeComponent();
    }
}
