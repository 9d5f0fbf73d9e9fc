/*
 * Shows the signed-in user's team from the API, both as a member list that can be filtered by
 * status and as a percentage breakdown per status. LoadPage fetches and deserializes the team,
 * wraps each user in a TeamMember and fills Employees, then runs FilterEmployees with no filter
 * and CalculateRatios. Tapping a status filters the list, and tapping the same status again shows
 * everyone. MembersState and RatioState hold the words "Loading", "Empty", "Success" or "Error"
 * and raise change notifications for bindings on this page.
 */
using Newtonsoft.Json;
using LanmeLia.Models;
using LanmeLia.Service;
using System.Linq;

namespace LanmeLia.Views.Team;

public partial class TeamPage : ContentPage
{
    /// <summary>
    /// Sent as pageQtd, with page as pageNumber; page is never changed here, so only the first page
    /// is ever requested.
    /// </summary>
    private int pageAmount = 999;
    private int page = 1;
    /// <summary>
    /// The status filter now applied; an empty string means the full list is shown.
    /// </summary>
    private string lastFilter = "";

    /// <summary>
    /// Statuses counted by CalculateRatios, in display order; matching ignores case.
    /// </summary>
    private List<string> baseStatusTypes = [
        "Trabalhando",
        "Sem Registro",
        "Intervalo/Saida",
        "Atrasado",
    ];

    private List<TeamMember> displayEmployees = [];
    public List<TeamMember> DisplayEmployees
    {
        get => displayEmployees;
        set { displayEmployees = value; OnPropertyChanged(nameof(DisplayEmployees)); }
    }

    /// <summary>
    /// Zero placeholders, shown until CalculateRatios swaps in a new list and raises the change
    /// itself, since this property has no notifying setter.
    /// </summary>
    public List<StatusRatio> StatusRatios { get; set; } = [
        new StatusRatio(0f, "Trabalhando"),
        new StatusRatio(0f, "Sem registro"),
        new StatusRatio(0f, "Intervalo/Saida"),
        new StatusRatio(0f, "Atrasado") { ShowSeparator = false },
    ];
    public List<TeamMember> Employees { get; set; } = [];

    private string membersState;
    public string MembersState
    {
        get => membersState;
        set { membersState = value; OnPropertyChanged(nameof(MembersState)); }
    }

    private string ratioState;
    public string RatioState
    {
        get => ratioState;
        set { ratioState = value; OnPropertyChanged(nameof(RatioState)); }
    }

    public TeamPage()
    {
        InitializeComponent();
		BindingContext = this;
        // Not awaited; LoadPage catches its own errors and shows an alert.
        LoadPage();
    }

    public static async Task Open()
    {
        try
        {
            await Shell.Current.GoToAsync(nameof(TeamPage));
        }
        catch (Exception ex)
        {
            await Shell.Current.DisplayAlert("Error", ex.Message, "OK");
        }
    }

    public async Task LoadPage()
    {
        try
        {
            MembersState = "Loading";
            RatioState = "Loading";

            // Cleared first so a reload doesn't duplicate members.
            Employees.Clear();

            string response = await ApiService.GetAsync($"v1/user/myTeam?pageQtd={pageAmount}&pageNumber={page}", false);
            EmployeeListResponse teamList = JsonConvert.DeserializeObject<EmployeeListResponse>(response);
            // A null response or null Users leaves members null, so Employees stays empty and the
            // state ends as "Empty".
            List<TeamMember> members = teamList?.Users?.Select(e => new TeamMember(e)).ToList();
            if (members?.Count > 0)
            {
                // Only the last member hides its separator.
                members.Last().ShowSeparator = false;
            }
            members?.ForEach(Employees.Add);

            // Passing no type also clears any filter that was active before a reload.
            await FilterEmployees();
            await CalculateRatios();
            MembersState = (DisplayEmployees.Count == 0) ? "Empty" : "Success";
        }
        catch (Exception ex)
        {
            await Shell.Current.DisplayAlert("Error", ex.Message, "OK");
            MembersState = "Error";
        }
    }
    private async Task FilterEmployees(string type = "")
    {
        // Toggle: tapping "Atrasado" filters to late members; tapping it again matches lastFilter,
        // so type becomes empty and everyone is shown.
        if (type == lastFilter)
        {
            type = "";
        }

        MembersState = "Loading";

        IEnumerable<TeamMember> filteredList = !string.IsNullOrEmpty(type)
            ? Employees.Where(e => string.Equals(e.Status, type, StringComparison.OrdinalIgnoreCase))
            : Employees;

        DisplayEmployees = filteredList.ToList();
        lastFilter = type;

        // Keeps "Loading" up for a second before the result state is set.
        await Task.Delay(1000);
        MembersState = (DisplayEmployees.Count == 0) ? "Empty" : "Success";
    }

    private async Task CalculateRatios()
    {
        RatioState = "Loading";

        List<StatusRatio> ratios = baseStatusTypes.Select(status =>
        {
            int usersInStatus = Employees.Count(u => string.Equals(u.Status, status, StringComparison.OrdinalIgnoreCase));
            // Example: 3 of 12 members working gives 3 / 12 * 100 = 25. An empty team gives 0
            // instead of dividing by zero.
            float percentage = (float)(Employees.Count == 0 ? 0d : usersInStatus / (double)Employees.Count * 100);

            return new StatusRatio(percentage, status);
        }).ToList();

        // The list has one entry per base status, so there is always a last entry.
        ratios.Last().ShowSeparator = false;
        StatusRatios = ratios;

        OnPropertyChanged(nameof(StatusRatios));
        await Task.Delay(100);

        RatioState = "Success";
    }

    /// <summary>
    /// Same count and percentage as in CalculateRatios, for a single status.
    /// </summary>
    private StatusRatio CalculatePercent(string status)
    {
        var count = Employees.Count(u => string.Equals(u.Status, status, StringComparison.OrdinalIgnoreCase));
        var percentage = (float)(Employees.Count == 0 ? 0d : count / (double)Employees.Count * 100);

        return new StatusRatio(percentage, status);
    }

    private void StatusType_Tapped(object sender, TappedEventArgs e)
    {
        Helpers.Utils.AnimateBounceIn(sender);
        if ((sender as View)?.BindingContext is StatusRatio statusRatio)
        {
            // Not awaited, so the handler returns while the filter's one-second delay runs.
            FilterEmployees(statusRatio.Status);
        }
    }

    async void ViewRequests_Tapped(object sender, EventArgs e)
    {
        await AdjustmentRequest.AdjustmentRequestList.Open(AdjustmentRequest.AdjustmentRequestList.EPageMode.Manager);
    }

    private void Member_Tapped(object sender, TappedEventArgs e)
    {
        Helpers.Utils.AnimateBounceIn(sender);
        if ((sender as View)?.BindingContext is TeamMember teamMember)
        {
            LanmeLia.Views.Profile.ProfilePage.Open(teamMember.Id);
        }
    }

    private void Member_Clicked(object sender, EventArgs e)
    {
        // Same as Member_Tapped, for controls that raise a plain click event.
        Helpers.Utils.AnimateBounceIn(sender);
        if ((sender as View)?.BindingContext is TeamMember teamMember)
        {
            LanmeLia.Views.Profile.ProfilePage.Open(teamMember.Id);
        }
    }
}
