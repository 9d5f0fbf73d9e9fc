/*
 * Handles the extract page's taps and clicks and exposes the properties its layout binds to.
 * Tapping a list cell or the last-deposit area opens the transaction detail route with that
 * extract. The transfer buttons close the transfer sheet and navigate with a mode and the current
 * bag's position. Filter, search and date actions change flags or re-raise DisplayExtracts so that
 * bindings recompute the list.
 */
using LanmeLia.Models;
using LanmeLia.Views.Benefits.Components;
using LanmeLia.Views.Benefits.PixTransfer;
using LanmeLia.Views.Benefits.TransactionDetail;
using LanmeLia.Views.Benefits.Transfer;
using Microsoft.Maui.Controls;

namespace LanmeLia.Views.Benefits.ExtractPage;

public partial class ExtractPage
{
    /// <summary>
    /// Created lazily on first access, then reused by every later read of OpenFilterCommand.
    /// </summary>
    private Command openFilterCommand;

    /// <summary>
    /// The navigation bar's filter action shows or hides the search and period area.
    /// </summary>
    public Command OpenFilterCommand => openFilterCommand ??= new Command(() => ExpandFilters = !ExpandFilters);

    public bool DisplayDecoratedTitle => true;

    /// <summary>
    /// The list is visible only while State is exactly "Success".
    /// </summary>
    public bool ShowList => State == "Success";

    /// <summary>
    /// The latest deposit of the bag, shown above the list.
    /// </summary>
    public BenefitExtract Deposits
    {
        get => deposits;
        private set
        {
            deposits = value;
            OnPropertyChanged();
        }
    }
    private BenefitExtract deposits;

    /// <summary>
    /// Expanded filters tighten spacing to 8 and clear the transfer icon; collapsed filters use 16
    /// and "benefit_transfer".
    /// </summary>
    public double TransferSpacing => ExpandFilters ? 8 : 16;
    public string TransferIcon => ExpandFilters ? string.Empty : "benefit_transfer";

    /// <summary>
    /// Position of CurrentBag within the logged user's benefit list, passed to transfer pages as
    /// BagIndex.
    /// </summary>
    private int BagIndex => LoggedUser.Profile.Benefits.IndexOf(CurrentBag);

    protected override void OnPropertyChanged(string propertyName = null)
    {
        base.OnPropertyChanged(propertyName);
        // ShowList has no setter, so a State change must also notify ShowList or bound views keep
        // the old visibility.
        if (propertyName == nameof(State))
            base.OnPropertyChanged(nameof(ShowList));
    }

    private DataTemplate CreateExtractItemTemplate()
    {
        return new DataTemplate(() =>
        {
            var cell = new BenefitExtractViewCell();
            // Each cell the template builds gets its own Tapped subscription.
            cell.Tapped += ExtractItem_Tapped;
            return cell;
        });
    }

    /// <summary>
    /// The custom range takes effect: the list is computed again under it.
    /// </summary>
    private void OpenDateFilter() => OnPropertyChanged(nameof(DisplayExtracts));

    /// <summary>
    /// A sender that isn't a ViewCell, or a context that isn't a BenefitExtract, yields null, and
    /// OpenDetail then does nothing.
    /// </summary>
    private async void ExtractItem_Tapped(object sender, EventArgs e) =>
        await OpenDetail((sender as ViewCell)?.View.BindingContext as BenefitExtract);

    private async void LastDeposit_Tapped(object sender, TappedEventArgs e) => await OpenDetail(Deposits);

    private static Task OpenDetail(BenefitExtract extract) => extract == null
        ? Task.CompletedTask
        : App.GoToAsync(nameof(TransactionDetailPage), new Dictionary<string, object> { ["Extract"] = extract });

    /// <summary>
    /// A type button flips its own flag, then the toggle rules run.
    /// </summary>
    private void OnFilterTapped(string filterType)
    {
        // An unrecognised type flips no flag, but OnToggleFilter still runs with it.
        if (filterType == "Deposit")
            FilterShowDeposits = !FilterShowDeposits;
        else if (filterType == "Spend")
            FilterShowSpend = !FilterShowSpend;
        else if (filterType == "Transfer")
            FilterShowTransfer = !FilterShowTransfer;
        OnToggleFilter(filterType);
    }

    private void WhereToUse_Tapped(object sender, TappedEventArgs e) => whereToUseSheet.Open();

    private void Entry_OnSearch(object sender, EventArgs e) => OnPropertyChanged(nameof(DisplayExtracts));

    private void Transfer_Clicked(object sender, EventArgs e) => transferSheet.Open();

    private void CloseDateSheet_Clicked(object sender, EventArgs e)
    {
        // The button label is reset to the current Filter text before the sheet closes.
        dateFilterButton.Text = Filter;
        dateSheet.Close();
    }

    private async void TransferToFriend_Clicked(object sender, EventArgs e) => await OpenTransfer(nameof(BenefitTransfer), "User");

    private async void TransferDefault_Clicked(object sender, EventArgs e) => await OpenTransfer(nameof(BenefitTransfer), "Categories");

    private async void TransferPix_Clicked(object sender, EventArgs e) => await OpenTransfer(nameof(PixTransferPage), "Pix");

    private Task OpenTransfer(string route, string mode)
    {
        transferSheet.Close();
        return App.GoToAsync(route, new Dictionary<string, object> { ["Mode"] = mode, ["BagIndex"] = BagIndex });
    }
}
