/*
 * Lists the points stored on the phone that are still pending, reloading them from the database
 * each time the page appears. Tapping a point sends it under a loading indicator, toasts the
 * description of the outcome and reloads the list. Every send, whatever its result, is also
 * written to the usage log with IsSync set, which UsageLogPage shows with its point card.
 */
using System.Diagnostics;
using Acr.UserDialogs;
using LanmeLia.Database.Entities;
using LanmeLia.Helpers;
using LanmeLia.Helpers.Enums;
using LanmeLia.Models;
using LanmeLia.Service;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LanmeLia.Views.SyncPoints;

/// <summary>
/// The points kept on the phone that the server does not have yet; each one can be sent.
/// </summary>
public partial class SyncPointsPage : ContentPage
{
	List<PointEntity> points = new();

	public List<PointEntity> Points { get => points; set { points = value; OnPropertyChanged(); } }

	public SyncPointsPage()
	{
		InitializeComponent();
		BindingContext = this;
	}

	protected override async void OnAppearing()
	{
		base.OnAppearing();
		await LoadAsync();
	}

	public async Task LoadAsync() => Points = await DatabaseStorage.Database.GetPendingPointsAsync();

	private async void Point_Tapped(object sender, EventArgs e)
	{
		if ((sender as BindableObject)?.BindingContext is not PointEntity point)
			return;
		ELogPointStatus status;
		using (LoadingHelper.Loading("Enviando..."))
			status = await SendAsync(point);
		UserDialogs.Instance.Toast(Utils.GetEnumDescription(status));
		await LoadAsync();
	}

	/// <summary>
	/// Sends the point to the server and writes the outcome to the usage log.
	/// </summary>
	static async Task<ELogPointStatus> SendAsync(PointEntity point)
	{
		var log = new UsageLogEntity
		{
			ActionName = $"Envio do ponto de {point.Date:dd/MM/yyyy HH:mm}",
			CompanyName = Settings.DisplayUserCompanyName,
			IsSync = true,
			IsEntry = point.IsEntry,
			IsConnected = true,
		};
		// Times serialization, the request and, on success, the local update, so DurationMs
		// includes that database write.
		var watch = Stopwatch.StartNew();
		try
		{
			// The date goes as local time text with no offset, so 08:05 on a day is sent as that
			// day's "T08:05:00".
			var body = JsonConvert.SerializeObject(new { date = point.Date.ToString("yyyy-MM-ddTHH:mm:ss"), isEntry = point.IsEntry });
			var stored = JObject.Parse(await ApiService.PostAsync(body, "v1/point", false));
			log.Status = ELogPointStatus.Sucess;
			log.ObjectId = (string)stored["id"];
			// The point is marked synced only after the server answered and the reply parsed; a
			// reply without "id" gives a null ObjectId rather than throwing.
			point.Synced = true;
			await DatabaseStorage.Database.UpdatePointAsync(point);
		}
		catch (HttpRequestException ex) when (ex.StatusCode != null)
		{
			log.Status = ELogPointStatus.BadRequest;
			log.Notes = ex.Message;
		}
		catch (Exception ex)
		{
			// Any other failure lands here, including a failed local update after a successful
			// post, which overwrites Sucess.
			log.Status = ELogPointStatus.ConnectionError;
			log.IsConnected = false;
			log.Notes = ex.Message;
		}
		log.DurationMs = watch.ElapsedMilliseconds;
		// Date is when the attempt ended, not the point's own time.
		log.Date = DateTime.Now;
		await DatabaseStorage.Database.InsertUsageLogAsync(log);
		return log.Status;
	}
}
