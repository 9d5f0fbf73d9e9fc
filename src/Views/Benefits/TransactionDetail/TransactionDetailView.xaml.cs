namespace LanmeLia.Views.Benefits.TransactionDetail;

/// <summary>
///     This class represents the transaction detail view.
/// </summary>
public partial class TransactionDetailView : ContentView
{
    /// <summary>
    ///     Initializes a new instance of the <see cref="TransactionDetailView" /> class.
    /// </summary>
    public TransactionDetailView()
    {
        // Sets no binding context of its own. Compiled bindings assume a TransactionDetailPage
        // context inherited from the host.
        this.InitializeComponent();
    }
}
