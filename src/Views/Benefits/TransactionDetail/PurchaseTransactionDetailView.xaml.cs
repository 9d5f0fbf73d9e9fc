/*
 * MAUI content view whose constructor builds the controls declared in its paired XAML.
 */
using Microsoft.Maui.Controls;

namespace LanmeLia.Views.Benefits.TransactionDetail;

public partial class PurchaseTransactionDetailView : ContentView
{
    public PurchaseTransactionDetailView()
    {
        InitializeComponent();
    }
}
