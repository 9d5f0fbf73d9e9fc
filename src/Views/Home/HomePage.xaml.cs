/*
 * Runs the home screen, bound to itself. Each time the page appears, it rebuilds the menu from the
 * permission flags in Settings, re-announces the greeting and balance visibility, then fetches
 * "v1/home" for the hours balance and the notices. A menu row either runs its own command
 * (sign-out) or maps its tag to a route, which opens with the signed-in user's id. A notice card
 * opens the page its type names.
 */
using LanmeLia.Helpers;
using LanmeLia.Helpers.Enums;
using LanmeLia.Models;
using LanmeLia.Resources;
using LanmeLia.Service;
using LanmeLia.Views.Home.Menu;
using LanmeLia.Views.Home.Point.Components;
using Newtonsoft.Json.Linq;

namespace LanmeLia.Views.Home;

using MenuItem = LanmeLia.Views.Home.Menu.MenuItem;

public partial class HomePage : ContentPage
{
	string balance;
	Color balanceColor = Colors.Black;
	List<HomeNoticeCard> notices = new();

	public string Greeting => $"Olá, {Settings.DisplayUserName}";
	public bool ShowBalance => Settings.DisplayCanSeeHoursBalance;
	public string Balance { get => balance; set { balance = value; OnPropertyChanged(); } }
	public Color BalanceColor { get => balanceColor; set { balanceColor = value; OnPropertyChanged(); } }
	public List<HomeNoticeCard> Notices { get => notices; set { notices = value; OnPropertyChanged(); } }
	public List<MenuGrouping> Menu { get; private set; }

	public HomePage()
	{
		InitializeComponent();
		BindingContext = this;
	}

	protected override async void OnAppearing()
	{
		base.OnAppearing();
		// Rebuilt on every appearance, so the menu follows the current Settings flags.
		Menu = BuildMenu();
		OnPropertyChanged(nameof(Menu));
		// Greeting and ShowBalance read Settings on each get, so they are raised here to pick up a
		// different signed-in user.
		OnPropertyChanged(nameof(Greeting));
		OnPropertyChanged(nameof(ShowBalance));
		// Awaited after the notifications, so the menu shows before the network call returns;
		// LoadAsync reports its own errors.
		await LoadAsync();
	}

	/// <summary>
	/// One entry for each screen that no other screen opens, as far as the user's permissions go,
	/// and the sign-out.
	/// </summary>
	public static List<MenuGrouping> BuildMenu()
	{
		// The point and requests groups always have rows; the others may be empty.
		var point = new List<MenuItem>
		{
			new(EMenuItem.Profile, "Meu perfil", "\ue7fd"),
			new(EMenuItem.PendingPoints, "Pontos pendentes", "\ue627"),
			new(EMenuItem.UsageLog, "Histórico de uso", "\ue889"),
		};
		var requests = new List<MenuItem> { new(EMenuItem.Vacation, "Solicitar férias ou afastamento", "\ue539") };
		var management = new List<MenuItem>();
		if (Settings.DisplayCanSeeTeamInfos)
			management.Add(new(EMenuItem.Team, "Minha equipe", "\ue7ef"));
		if (Settings.DisplayOutOfRangePoints)
			management.Add(new(EMenuItem.OutOfBoundsPoints, "Pontos fora da área", "\ue55f"));
		var benefits = new List<MenuItem>();
		if (Settings.HasBeneflex)
			benefits.Add(new(EMenuItem.Benefits, "Carteira de benefícios", "\ue850"));
		// This row carries its own command, so MenuItem_Tapped runs it instead of routing by tag.
		var account = new List<MenuItem> { new("\ue9ba", AppResources.MenuFeatureLogout, new Command(async () => await SignOut())) };

		var groups = new List<MenuGrouping>
		{
			new("Ponto", point),
			new("Solicitações", requests),
			new("Gestão", management),
			new("Benefícios", benefits),
			new("Conta", account),
		};
		// Drops empty groups: a user with none of the team, out-of-range or benefits flags gets
		// only Ponto, Solicitações and Conta.
		return groups.Where(g => g.Count > 0).ToList();
	}

	async Task LoadAsync()
	{
		try
		{
			var home = JObject.Parse(await ApiService.GetAsync("v1/home", false));
			// A reply without "balance" throws here, inside the try, and ends in the error alert.
			Balance = (string)home["balance"]["text"];
			// Negative minutes give red and zero or more give green: -30 is red, 0 is green.
			BalanceColor = Utils.GetAppColor((int)home["balance"]["minutes"] < 0 ? EAppColor.nMainRed : EAppColor.nLightGreen);
			// Each command captures its own JSON item n, so a tap opens that notice's type and
			// targetId.
			Notices = home["notices"].Select(n => new HomeNoticeCard
			{
				Icon = (string)n["icon"],
				Title = (string)n["title"],
				Description = (string)n["description"],
				IsUrgent = (bool)n["isUrgent"],
				ThemeColor = Utils.GetAppColor((bool)n["isUrgent"] ? EAppColor.nMainRed : EAppColor.nMainBlue),
				Command = new Command(async () => await OpenNotice((string)n["type"], (string)n["targetId"])),
			}).ToList();
		}
		catch (Exception ex)
		{
			await DisplayAlert(AppResources.Error, ex.Message, AppResources.Ok);
		}
	}

	/// <summary>
	/// Opens what a notice names.
	/// </summary>
	static Task OpenNotice(string type, string targetId) => type switch
	{
		"refund" => App.GoToAsync("RefundDetailPage", new Dictionary<string, object> { { "refundId", targetId } }),
		"invite" => App.GoToAsync("SignatureDetailPage", new Dictionary<string, object> { { "inviteId", targetId } }),
		"adjustment" => App.GoToAsync("AdjustmentRequestDetailPage", new Dictionary<string, object> { { "requestId", targetId } }),
		"day" => App.GoToAsync("DayDetailPage", new Dictionary<string, object> { { "Date", targetId } }),
		_ => Task.CompletedTask,
	};

	/// <summary>
	/// Passes today as yyyy-MM-dd text, the same form as the "day" notice and the profile's point
	/// history.
	/// </summary>
	private async void PointHistory_Tapped(object sender, EventArgs e) =>
		await App.GoToAsync("DayDetailPage", new Dictionary<string, object> { { "Date", DateTime.Today.ToString("yyyy-MM-dd") } });

	/// <summary>
	/// Asks, then clears the session's settings and returns to the sign-in page.
	/// </summary>
	static async Task SignOut()
	{
		// Choosing "Não" returns without touching Settings.
		if (!await Shell.Current.DisplayAlert(AppResources.AlertLogoutTitle, AppResources.AlertLogout, "Sim", "Não"))
			return;
		Settings.Clear();
		await Shell.Current.GoToAsync("//login");
	}

	private async void Balance_Tapped(object sender, TappedEventArgs e) =>
		await Profile.ProfilePage.Open(Settings.DisplayUserId);

	private async void MenuItem_Tapped(object sender, TappedEventArgs e)
	{
		// Only a tapped view whose BindingContext is a MenuItem is handled.
		if ((sender as BindableObject)?.BindingContext is not MenuItem item)
			return;
		if (item.Command != null)
		{
			item.Command.Execute(null);
			return;
		}
		// Any tag not listed, OutOfBoundsPoints included, goes to OutOfBoundsRegisterPage.
		var route = item.Tag switch
		{
			EMenuItem.Profile => "ProfilePage",
			EMenuItem.Team => "TeamPage",
			EMenuItem.Vacation => "VacationRequestPage",
			EMenuItem.Benefits => "WalletPage",
			EMenuItem.UsageLog => "UsageLogPage",
			EMenuItem.PendingPoints => "SyncPointsPage",
			_ => "OutOfBoundsRegisterPage",
		};
		await App.GoToAsync(route, new Dictionary<string, object> { { "userId", Settings.DisplayUserId } });
	}
}
