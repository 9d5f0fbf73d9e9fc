/*
 * Code-behind for a content view that only loads its compiled XAML layout.
 */
namespace LanmeLia.Views.Benefits.TransactionDetail;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class PixTransactionDetailView : ContentView
{
    public PixTransactionDetailView()
    {
        InitializeComponent();
    }
}
