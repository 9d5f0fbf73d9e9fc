using LanmeLia.Helpers;
using LanmeLia.Resources;
using LanmeLia.Service;
using Newtonsoft.Json;

namespace LanmeLia.Views.AdjustmentRequest;

/// <summary>
/// The adjustment requests of the manager's team, or of one user (query "mode" and "userId").
/// </summary>
public partial class AdjustmentRequestList : ContentPage, IQueryAttributable
{
	public enum EPageMode
	{
		Manager,
		User,
	}

	EPageMode mode;
	string userId;
	List<RequestData> requests = new();
	string pageState = "Loading";

	public List<RequestData> Requests { get => requests; set { requests = value; OnPropertyChanged(); } }
	public string PageState { get => pageState; set { pageState = value; OnPropertyChanged(); } }

	public AdjustmentRequestList()
	{
		InitializeComponent();
		BindingContext = this;
	}

	/// <summary>
	/// User mode lists the requests of <paramref name="userId"/>, the signed-in user when not given.
	/// </summary>
	public static Task Open(EPageMode mode, string userId = null) =>
		App.GoToAsync(nameof(AdjustmentRequestList), new Dictionary<string, object> { { "mode", mode }, { "userId", userId ?? Settings.DisplayUserId } });

	public void ApplyQueryAttributes(IDictionary<string, object> query)
	{
		mode = query.TryGetValue("mode", out var value) && value is EPageMode pageMode ? pageMode : EPageMode.User;
		userId = query.TryGetValue("userId", out var id) ? id as string : Settings.DisplayUserId;
		navigationBar.Title = mode == EPageMode.Manager ? "Solicitações da equipe"
			: userId == Settings.DisplayUserId ? "Minhas solicitações" : "Solicitações do colaborador";
	}

	/// <summary>
	/// Loads on every appearance, so a request answered on the detail page shows its new status here.
	/// </summary>
	protected override async void OnAppearing()
	{
		base.OnAppearing();
		try
		{
			PageState = "Loading";
			var url = mode == EPageMode.Manager ? "v1/adjustment-request/team" : $"v1/adjustment-request/user/{userId}";
			var list = JsonConvert.DeserializeObject<List<RequestData>>(await ApiService.GetAsync(url, false)) ?? new();
			// The team list names each requester; a user's own list does not repeat the name.
			list.ForEach(r => r.DisplayPhoto = r.DisplayName = mode == EPageMode.Manager);
			Requests = list;
			PageState = list.Count == 0 ? "Empty" : "Success";
		}
		catch (Exception ex)
		{
			await DisplayAlert(AppResources.Error, ex.Message, AppResources.Ok);
			PageState = "Error";
		}
	}

	async void Request_Tapped(object sender, EventArgs e)
	{
		if ((sender as View)?.BindingContext is RequestData request)
			await App.GoToAsync(nameof(AdjustmentRequestDetailPage), new Dictionary<string, object> { { "requestId", request.Id } });
	}
}
