/*
 * Shows the transaction history of one benefit bag, taken from the logged user's profile, with
 * text search, type filters and a date period. Shell navigation calls ApplyQueryAttributes, which
 * selects the bag by index and runs LoadExtracts to fetch its entries and set the loading state
 * and button visibility. The page is its own binding context, so the XAML binds straight to the
 * bindable properties declared here. OnToggleFilter and ApplyDate_Filter end by raising a change
 * for DisplayExtracts, whose getter rebuilds the grouped list from the bag on every read.
 * DisplayGroup carries that result: a summary group first, then one group per day.
 */
using System.Collections.ObjectModel;
using LanmeLia.Helpers;
using LanmeLia.Models;
using LanmeLia.Services;
using LanmeLia.Components;
using LanmeLia.Views.Benefits.Components;
using Microsoft.Extensions.Logging;
using CommunityToolkit.Maui.Layouts;

namespace LanmeLia.Views.Benefits.ExtractPage;

[QueryProperty(nameof(Bag), nameof(Bag))]
public partial class ExtractPage : ContentPage, IQueryAttributable
{
    private BenefitBag _currentBag;
    /// <summary>
    /// Write-only. Assigning it also raises a change for CurrentBag, which is the readable side
    /// that bindings and DisplayExtracts use.
    /// </summary>
    public BenefitBag Bag
    {
        set
        {
            _currentBag = value;
            OnPropertyChanged();
            OnPropertyChanged(nameof(CurrentBag));
        }
    }
    public BenefitBag CurrentBag => _currentBag;
    
    #region Observables
    public static BindableProperty ListProperty =
        BindableProperty.Create(nameof(List), typeof(ObservableCollection<BenefitExtract>), typeof(ExtractPage),
            defaultValue: new ObservableCollection<BenefitExtract>());
    /// <summary>
    /// The setter raises a change for DisplayExtracts. Bindings write through SetValue and skip
    /// this CLR setter, so only code assignments, such as the one in LoadExtracts, refresh the list
    /// this way.
    /// </summary>
    public ObservableCollection<BenefitExtract> List {
        get => (ObservableCollection<BenefitExtract>)GetValue(ListProperty);
        set {
            SetValue(ListProperty, value);
            OnPropertyChanged(nameof(DisplayExtracts));
        }
    }
    
    /// <summary>
    /// The default is computed once, when the static field is initialized, not per page: a month
    /// before that day's date.
    /// </summary>
    public static BindableProperty StartDateProperty =
        BindableProperty.Create(nameof(StartDate), typeof(DateTime), typeof(ExtractPage),
            defaultValue: DateTime.Now.Date.AddMonths(-1));
    public DateTime StartDate {
        get => (DateTime)GetValue(StartDateProperty);
        set => SetValue(StartDateProperty, value);
    }
    
    /// <summary>
    /// Defaults to the day after initialization, so the inclusive date filter in DisplayExtracts
    /// also covers today.
    /// </summary>
    public static BindableProperty EndDateProperty =
        BindableProperty.Create(nameof(EndDate), typeof(DateTime), typeof(ExtractPage),
            defaultValue: DateTime.Now.Date.AddDays(1));
    public DateTime EndDate {
        get => (DateTime)GetValue(EndDateProperty);
        set => SetValue(EndDateProperty, value);
    }
    
    public static BindableProperty ExpandFiltersProperty =
        BindableProperty.Create(nameof(ExpandFilters), typeof(bool), typeof(ExtractPage),
            defaultValue: false, propertyChanged: OnIsExpandFiltersPropertyChanged);
    public bool ExpandFilters {
        get => (bool)GetValue(ExpandFiltersProperty);
        // TransferSpacing and TransferIcon are only re-announced when code assigns this property.
        // A binding write still runs OnIsExpandFiltersPropertyChanged.
        set {
            SetValue(ExpandFiltersProperty, value);
            OnPropertyChanged(nameof(TransferSpacing));
            OnPropertyChanged(nameof(TransferIcon));
        }
    }
    private static void OnIsExpandFiltersPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        // Expanding clears all three type flags. Collapsing re-runs OnToggleFilter with the saved
        // period text, which matches none of "Deposit", "Spend" or "Transfer", so only its
        // flag-independent steps run.
        if (bindable is ExtractPage page) {
            if (page.ExpandFilters == true) {
                page.FilterShowDeposits = false;
                page.FilterShowSpend = false;
                page.FilterShowTransfer = false;
            } else
                page.OnToggleFilter(page.Filter);
        }
    }

    public static BindableProperty ShowDepositsProperty =
        BindableProperty.Create(nameof(ShowDeposits), typeof(bool), typeof(ExtractPage),
            defaultValue: false);
    /// <summary>
    /// Has no CLR setter. LoadExtracts writes it through SetValue, making it true when the bag
    /// holds at least one "Deposit" entry.
    /// </summary>
    public bool ShowDeposits {
        get => (bool)GetValue(ShowDepositsProperty);
    }
    
    public static BindableProperty FilterShowDepositsProperty =
        BindableProperty.Create(nameof(FilterShowDeposits), typeof(bool), typeof(ExtractPage),
            defaultValue: false);
    public bool FilterShowDeposits {
        get => (bool)GetValue(FilterShowDepositsProperty);
        set => SetValue(FilterShowDepositsProperty, value);
    }
    
    public static BindableProperty ShowWhereToUseProperty =
        BindableProperty.Create(nameof(ShowWhereToUse), typeof(bool), typeof(ExtractPage),
            defaultValue: false);
    public bool ShowWhereToUse {
        get => (bool)GetValue(ShowWhereToUseProperty);
        set => SetValue(ShowWhereToUseProperty, value);
    }
    
    public static BindableProperty FilterShowSpendProperty =
        BindableProperty.Create(nameof(FilterShowSpend), typeof(bool), typeof(ExtractPage),
            defaultValue: false);
    public bool FilterShowSpend {
        get => (bool)GetValue(FilterShowSpendProperty);
        set => SetValue(FilterShowSpendProperty, value);
    }
    
    public static BindableProperty FilterShowTransferProperty =
        BindableProperty.Create(nameof(FilterShowTransfer), typeof(bool), typeof(ExtractPage),
            defaultValue: false);
    public bool FilterShowTransfer {
        get => (bool)GetValue(FilterShowTransferProperty);
        set => SetValue(FilterShowTransferProperty, value);
    }
    
    public static BindableProperty SearchTextProperty =
        BindableProperty.Create(nameof(SearchText), typeof(string), typeof(ExtractPage),
            defaultValue: "");
    public string SearchText {
        get => (string)GetValue(SearchTextProperty);
        set => SetValue(SearchTextProperty, value);
    }
    
    public static BindableProperty SelectedFilterProperty =
        BindableProperty.Create(nameof(SelectedFilter), typeof(string), typeof(ExtractPage),
            defaultValue: "Últimos 30 dias", propertyChanged: OnIsSelectedFilterPropertyChanged);
    public string SelectedFilter {
        get => (string)GetValue(SelectedFilterProperty);
        set => SetValue(SelectedFilterProperty, value);
    }
    /// <summary>
    /// The callback fires only when the value actually changes. Setting "Personalizado" while it is
    /// already selected does not reopen the date filter.
    /// </summary>
    private static void OnIsSelectedFilterPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is ExtractPage page) {
            if (page.SelectedFilter == "Personalizado") {
                MainThread.InvokeOnMainThreadAsync(() => page.OpenDateFilter());
            }
        }
    }

    public static BindableProperty FiltersProperty =
        BindableProperty.Create(nameof(Filters), typeof(string[]), typeof(ExtractPage),
            defaultValue: new string[] {
                "Últimos 30 dias",
                "Personalizado"
            });
    public string[] Filters {
        get => (string[])GetValue(FiltersProperty);
        set => SetValue(FiltersProperty, value);
    }

    public static BindableProperty AllowFilterChangeProperty =
        BindableProperty.Create(nameof(AllowFilterChange), typeof(bool), typeof(ExtractPage),
            defaultValue: false);
    public bool AllowFilterChange {
        get => (bool)GetValue(AllowFilterChangeProperty);
    }

    public static BindableProperty StringDepositsProperty =
        BindableProperty.Create(nameof(StringDeposits), typeof(string), typeof(ExtractPage),
            defaultValue: "Últimos 30 dias");
    public string StringDeposits {
        get => (string)GetValue(StringDepositsProperty);
        set => SetValue(StringDepositsProperty, value);
    }

    public static BindableProperty OnlySpendsProperty =
        BindableProperty.Create(nameof(OnlySpends), typeof(bool), typeof(ExtractPage),
            defaultValue: false);
    /// <summary>
    /// Set only by OnToggleFilter. It is true only while the Spend type filter is the one selected.
    /// </summary>
    public bool OnlySpends {
        get => (bool)GetValue(OnlySpendsProperty);
        private set => SetValue(OnlySpendsProperty, value);
    }

    public static BindableProperty StateProperty =
        BindableProperty.Create(nameof(State), typeof(string), typeof(ExtractPage),
            defaultValue: "Loading");
    /// <summary>
    /// LoadExtracts sets it to "Loading" before fetching and to "Success" after. DisplayExtracts
    /// re-announces it on every read.
    /// </summary>
    public string State {
        get => (string)GetValue(StateProperty);
        set => SetValue(StateProperty, value);
    }
    
    // Collection methods
    // All the data received from the server are here, which must be filtered in the list for displaying
    public List<DisplayGroup> DisplayExtracts {
        // The steps run in a fixed order: search, then type, then date. Each step narrows the list
        // produced by the one before.
        get {
            var unfilteredExtracts = CurrentBag.Extract;
            
            var result = new List<DisplayGroup>();

            #region SearchFilter
            var filteredExtracts = new List<BenefitExtract>();
            // Matching ignores case. It checks service, category, operation id, city, state,
            // establishment, Cnpj and the date text. It also checks the pt-BR abbreviated weekday,
            // both as a substring and, with any period trimmed, as an exact match.
            if (!string.IsNullOrEmpty(SearchText))
            {
                filteredExtracts = unfilteredExtracts.Where(a =>
                    // Service Related
                    a.Service.ToLower().Contains(SearchText.ToLower()) ||
                    a.Category.Name.ToLower().Contains(SearchText.ToLower()) ||
                    a.OperationId.ToString().ToLower().Contains(SearchText.ToLower()) ||
                    // Establishment Related
                    a.City.ToLower().Contains(SearchText.ToLower()) ||
                    a.State.ToLower().Contains(SearchText.ToLower()) ||
                    a.Establishment.ToLower().Contains(SearchText.ToLower()) ||
                    a.Cnpj.ToLower().Contains(SearchText.ToLower()) ||
                    // Date related
                    a.Date.ToString().ToLower().Contains(SearchText.ToLower()) ||
                    a.Date.LocalDateTime.ToString("ddd", new System.Globalization.CultureInfo("pt-BR")).ToLower().Contains(SearchText.ToLower()) ||
                    a.Date.LocalDateTime.ToString("ddd", new System.Globalization.CultureInfo("pt-BR")).ToLower().Trim('.') == (SearchText.ToLower()))
                    
                .ToList();
            }
            else
                filteredExtracts = unfilteredExtracts.ToList();
            #endregion
            
            #region CategoryFilter
            // Only one type filter applies, checked in the order Deposits, Spend, Transfer. Spend
            // also covers "Payment", and Transfer also covers "BalanceRelease".
            if (FilterShowDeposits == true)
                filteredExtracts = filteredExtracts.Where(a => (a.Type == "Deposit")).ToList();
            else if (FilterShowSpend == true)
                filteredExtracts = filteredExtracts.Where(a => (a.Type == "Spend" || a.Type == "Payment")).ToList();
            else if (FilterShowTransfer == true)
                filteredExtracts = filteredExtracts.Where(a => (a.Type == "Transfer" || a.Type == "BalanceRelease")).ToList();
            #endregion
            
            #region DateFilter
            // Both ends are inclusive and compared by calendar day. For the "Últimos 30 dias"
            // period, no date filtering happens here.
            if (SelectedFilter == "Personalizado") {
                // StartDate and EndDate are set from page source
                filteredExtracts = filteredExtracts
                    .Where(e => e.Date.Date >= StartDate && e.Date.Date <= EndDate).ToList();
            }
            #endregion

            #region InfoVariables
            int totalExtractedItems = filteredExtracts.Count;
            int totalDays = filteredExtracts.Select(e => e.Date.Date).Distinct().Count();

            double totalSpent = filteredExtracts.Sum(e => e.Price);
            #endregion
            
            // The first group is a summary whose title packs count, distinct days and price sum,
            // joined by underscores. For example, 5 entries over 3 days totalling 120.5 give
            // "5_3_120.5", with the number formatted in the current culture.
            result.Add(new DisplayGroup($"{totalExtractedItems}_{totalDays}_{totalSpent.ToString()}", filteredExtracts));
            // Groups follow the order in which each day first appears in the filtered list. Each
            // title is the day as dd/MM/yyyy.
            result.AddRange(filteredExtracts.GroupBy(e => e.Date.Date.ToString("dd/MM/yyyy")).Select(g => new DisplayGroup(g)));
            
            OnPropertyChanged(nameof(State));
            return result;
        }
    }
    
    #region Logged User
    private User? loggedUser;
    public User LoggedUser {
        get {
            // Read from the service on first access and cached in loggedUser afterwards.
            if (loggedUser == null) loggedUser = ServiceHelper.GetService<PelbeTecService>().LoggedUser;
            return loggedUser;
        }
    }
    #endregion
    #endregion

    public ExtractPage()
    {
        // Commands
        ToggleFilter = new Command<string>(OnFilterTapped);

        InitializeComponent();
        BindingContext = this;
        extractsList.ItemTemplate = CreateExtractItemTemplate();
        
        // Page Bindings
        statusBarEffect.StatusBarColor = Colors.White;
        statusBarEffect.StatusBarStyle = CommunityToolkit.Maui.Core.StatusBarStyle.DarkContent;
        BackgroundColor = Colors.WhiteSmoke;
        
        // Buttons Events
        dateSheet.CloseButton.Clicked += CloseDateSheet_Clicked;
        dateFilterButton.Clicked += OpenDateSheet;
    }

    /// <summary>
    /// Application received query attributes, such as Bag id and Bag type and a reset flag
    /// </summary>
    /// <param name="query">Query data</param>
    public async void ApplyQueryAttributes(IDictionary<string, object> query)
    {
        // An empty query loads nothing and only re-announces CurrentBag. Otherwise the bag is
        // loaded when "Reset" is present or no bag has been loaded yet, and that path requires a
        // "BagIndex" entry convertible to an int.
        if (query.Count != 0) {
            if (query.ContainsKey("Reset") || CurrentBag == null) {
                Bag = ServiceHelper.GetService<PelbeTecService>().LoggedUser.Profile.Benefits?[Convert.ToInt32(query["BagIndex"])]!;
                await LoadExtracts();
            }
        }
        OnPropertyChanged(nameof(CurrentBag));
    }

    #region Fetch
    /// <summary>
    /// State must be "Loading" before the await so the UI can show progress. Extract is read only
    /// after FetchExtracts completes.
    /// </summary>
    private async Task LoadExtracts()
    {
        this.State = "Loading";
        await CurrentBag.FetchExtracts();
        
        this.List = CurrentBag.Extract;
        this.Deposits = CurrentBag.Extract.FirstOrDefault(e => e.Type == "Deposit");
        SetValue(ShowDepositsProperty, Deposits != null);
        // The transfer button is shown only for enabled bags. The "where to use" section is shown
        // for any FlexibleCategory other than GENERAL.
        transferButton.IsVisible = CurrentBag.Enabled;
        ShowWhereToUse = CurrentBag.FlexibleCategory != EBenefitType.GENERAL;
        this.State = "Success";
    }
    #endregion

    #region Filters
    private string Filter = "Últimos 30 dias";
    public Command<string> ToggleFilter { get; set; }

    /// <summary>
    /// Saves the button's current text in Filter before relabelling it. While the sheet is open the
    /// text reads "Personalizado", which OnToggleFilter checks before restoring a period.
    /// </summary>
    private void OpenDateSheet(object? sender, EventArgs e)
    {
        this.Filter = dateFilterButton.Text;
        this.dateFilterButton.Text = "Personalizado";
        
        this.dateSheet.Open();
    }
    private void ApplyDate_Filter(object sender, EventArgs e)
    {
        // Replaces the label with the chosen range, shaped as dd/MM/yyyy - dd/MM/yyyy. Setting
        // SelectedFilter afterwards makes DisplayExtracts apply StartDate and EndDate.
        dateFilterButton.Text = $"{StartDate:dd/MM/yyyy} - {EndDate:dd/MM/yyyy}";
        dateSheet.Close();

        this.SelectedFilter = "Personalizado";
        OnPropertyChanged(nameof(DisplayExtracts));
    }
    
    /// <summary>
    /// Runs after a type button's bound flag has been toggled. If any flag is now set, it hides the
    /// date button, saves the current period choice in Filter (unless a type filter was already
    /// active) and forces "Últimos 30 dias". If none is set, it restores the saved period, unless
    /// the date button still reads "Personalizado".
    /// </summary>
    public void OnToggleFilter(string filterType)
    {
        if (FilterShowDeposits == true || FilterShowSpend == true || FilterShowTransfer == true) {
            // A visible date button means no type filter was active before, so only then is the
            // period worth saving.
            if (this.dateFilterButton.IsVisible)
                this.Filter = SelectedFilter;
            this.dateFilterButton.IsVisible = false;
            
            this.SelectedFilter = "Últimos 30 dias";
            // The other flags are cleared with plain SetValue writes that have no change
            // callbacks, so no re-entry occurs. A null filterType skips this block. For example,
            // tapping Spend while "Personalizado" is selected saves "Personalizado", hides the
            // date button, clears Deposit and Transfer and sets OnlySpends.
            if (filterType != null) {
                if (filterType == "Deposit") {
                    FilterShowSpend = false;
                    FilterShowTransfer = false;
                    this.OnlySpends = false;
                }
                else if (filterType == "Spend") {
                    FilterShowDeposits = false;
                    FilterShowTransfer = false;
                    this.OnlySpends = true;
                }
                else if (filterType == "Transfer") {
                    FilterShowDeposits = false;
                    FilterShowSpend = false;
                    this.OnlySpends = false;
                }
            }
        } else {
            this.dateFilterButton.IsVisible = true;
            // Restoring "Personalizado" changes SelectedFilter, and its callback then calls
            // OpenDateFilter.
            if (dateFilterButton.Text != "Personalizado")
                this.SelectedFilter = Filter;
            this.OnlySpends = false;
        }
        OnPropertyChanged(nameof(DisplayExtracts));
    }
    #endregion
}

#region DisplayGroup
/// <summary>
/// A list of entries with a title, used both for the summary group and for each per-day group that
/// DisplayExtracts builds.
/// </summary>
public class DisplayGroup : List<BenefitExtract>
{
    public DisplayGroup(IGrouping<string?, BenefitExtract> grouping)
    {
        // The key is a non-null day string, formatted by the GroupBy in DisplayExtracts.
        GroupTitle = grouping.Key!;
        AddRange(grouping);
    }
    public DisplayGroup(string key, List<BenefitExtract> list)
    {
        GroupTitle = key;
        AddRange(list);
    }
    
    public string GroupTitle { get; }
    
    public bool HasItems => Count > 0;
}
#endregion
