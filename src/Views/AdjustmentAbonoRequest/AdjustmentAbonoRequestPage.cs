using Acr.UserDialogs;
using LanmeLia.Helpers;
using LanmeLia.Resources;
using LanmeLia.Service;
using LanmeLia.Views.AdjustmentRequest;
using Newtonsoft.Json;

namespace LanmeLia.Views.AdjustmentAbonoRequest;

/// <summary>
/// Holds an AdjustmentRequestPage as its only child, hands it the navigation query and sends the
/// request it builds to the server.
/// </summary>
public class AdjustmentAbonoRequestPage : TabbedPage, IAdjustmentSource, IQueryAttributable
{
	readonly AdjustmentRequestPage requestPage = new()
	{
		DisplayAbonoOptions = true,
		DisplayAbonoPartialSettings = true,
		DisplaySporadicOptions = Settings.UseSporadic,
	};
	bool sent;

	public AdjustmentAbonoRequestPage()
	{
		// The page bound itself as it was built, before these options were set: bind it again.
		requestPage.BindingContext = null;
		requestPage.BindingContext = requestPage;
		Children.Add(requestPage);
	}

	public void ApplyQueryAttributes(IDictionary<string, object> query)
	{
		requestPage.ApplyQueryAttributes(query);
		Title = requestPage.Title = requestPage.PageTitle;
		foreach (var point in requestPage.DraggablePointList)
			point.Date = requestPage.DayDetail?.Date ?? point.Date;
	}

	/// <summary>
	/// Posts the request: the day, the rows' dates and times in order (alternating entry and exit),
	/// the reason and the abono. A refusal is shown and the page stays open.
	/// </summary>
	public async Task SubmitAdjustment(Models.AdjustmentRequest.AdjustmentRequest request)
	{
		var reasons = request.Data.Select(p => string.IsNullOrEmpty(p.ReasonAdditionalInfo) ? p.Type?.GetResourceValue() : p.ReasonAdditionalInfo);
		var body = new
		{
			date = request.DayDetail?.Date.ToString("yyyy-MM-dd"),
			type = request.Type.GetResourceValue(),
			reason = string.Join("; ", reasons.Where(r => !string.IsNullOrEmpty(r)).Distinct()),
			after = request.Data.OrderBy(p => p.Date.Date + p.Hour).Select((p, i) => new { date = p.Date.ToString("yyyy-MM-dd"), time = p.Hour.ToString(@"hh\:mm"), type = i % 2 == 0 ? "Entrada" : "Saída" }),
			abono = request.AbonoInfo == null ? null : new
			{
				type = request.AbonoInfo.AbonoType.ToString(),
				startTime = request.AbonoInfo.StartTime.ToString(@"hh\:mm"),
				endTime = request.AbonoInfo.EndTime.ToString(@"hh\:mm")
			},
			attachmentBase64 = request.AttachmentBase64
		};
		try
		{
			using (LoadingHelper.Loading("Enviando..."))
				await ApiService.PostAsync(JsonConvert.SerializeObject(body), "v1/point/adjustment", false);
			sent = true;
			UserDialogs.Instance.Toast("Solicitação de ajuste enviada.");
		}
		catch (Exception ex)
		{
			await DisplayAlert(AppResources.Error, ex.Message, AppResources.Ok);
		}
	}

	public async Task CloseResourcesRequest()
	{
		if (sent)
			await Shell.Current.GoToAsync("..");
	}
}
