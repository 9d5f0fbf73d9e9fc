/*
 * A MAUI content view that only loads its XAML-declared layout on construction.
 */
using Microsoft.Maui.Controls;

namespace LanmeLia.Views.Benefits.TransactionDetail;

public partial class WithdrawTransactionDetailView : ContentView
{
    public WithdrawTransactionDetailView()
    {
        InitializeComponent();
    }
}
