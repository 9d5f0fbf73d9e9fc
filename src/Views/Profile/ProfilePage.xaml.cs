/*
 * Shows the profile of the user named by the "userId" query, or the signed-in user's when the key
 * is absent. Applying the query loads "v1/user/{id}/profile", which sets Profile and rebuilds the
 * option rows. The history rows only execute OpenPointHistoryCommand and
 * OpenRequestHistoryCommand, so a tap on a row and a binding to a command take the same path.
 */
using System.Windows.Input;
using LanmeLia.Models;
using LanmeLia.Resources;
using LanmeLia.Service;
using LanmeLia.Views.AdjustmentRequest;
using LanmeLia.Views.Home;
using Newtonsoft.Json;

namespace LanmeLia.Views.Profile;

/// <summary>
/// A member's profile (query "userId"): point overview from the server and the profile's options.
/// </summary>
public partial class ProfilePage : ContentPage, IQueryAttributable
{
	string userId;
	UserProfile profile;
	List<GeneralMenuOption> options = new();

	public UserProfile Profile { get => profile; set { profile = value; OnPropertyChanged(); } }
	public List<GeneralMenuOption> Options { get => options; set { options = value; OnPropertyChanged(); } }

	/// <summary>
	/// Parameter "all" opens today, "absence" and "ocurrence" the latest day of that kind; only on
	/// one's own profile, as the day detail shows the signed-in user's days.
	/// </summary>
	public ICommand OpenPointHistoryCommand { get; }
	public ICommand OpenRequestHistoryCommand { get; }

	public ProfilePage()
	{
		OpenPointHistoryCommand = new Command<string>(async kind => await OpenPointHistory(kind));
		// Reads userId when executed, so it follows the latest query.
		OpenRequestHistoryCommand = new Command(async () => await AdjustmentRequestList.Open(AdjustmentRequestList.EPageMode.User, userId));
		InitializeComponent();
		BindingContext = this;
	}

	public static Task Open(string userId) =>
		App.GoToAsync(nameof(ProfilePage), new Dictionary<string, object> { { "userId", userId } });

	public async void ApplyQueryAttributes(IDictionary<string, object> query)
	{
		// A userId value that is not a string becomes null, while a missing key falls back to the
		// signed-in user.
		userId = query.TryGetValue("userId", out var id) ? id as string : Helpers.Settings.DisplayUserId;
		await LoadAsync();
	}

	async Task LoadAsync()
	{
		try
		{
			Profile = JsonConvert.DeserializeObject<UserProfile>(await ApiService.GetAsync($"v1/user/{userId}/profile", false));
			Options = new()
			{
				new("\ue0be", "E-mail", null) { Subtitle = Profile.Email },
				new("\ue0af", "Empresa", null) { Subtitle = Profile.CompanyName },
				new("\ue889", "Histórico de ponto", new Command(() => OpenPointHistoryCommand.Execute("all"))),
				new("\ue86c", "Histórico de solicitações", new Command(() => OpenRequestHistoryCommand.Execute(null)))
				{
					// A null OverviewData throws here after Profile is already set, and the error
					// alert shows.
					Subtitle = Profile.OverviewData.Requests.ToString(),
					DisplaySeparator = false,
				},
			};
		}
		catch (Exception ex)
		{
			await DisplayAlert(AppResources.Error, ex.Message, AppResources.Ok);
		}
	}

	Task OpenPointHistory(string kind)
	{
		// On any other user's profile the command does nothing.
		if (userId != Helpers.Settings.DisplayUserId)
			return Task.CompletedTask;
		// "absence" gives the last absence date when the profile has one, otherwise today as
		// yyyy-MM-dd; any other kind, "all" included, gives today.
		var date = kind switch
		{
			"absence" => Profile?.OverviewData.LastAbsenceDate,
			"ocurrence" => Profile?.OverviewData.LastOccurrenceDate,
			_ => null,
		} ?? DateTime.Today.ToString("yyyy-MM-dd");
		return App.GoToAsync("DayDetailPage", new Dictionary<string, object> { { "Date", date } });
	}
}
