/*
 * Backs the refund detail page. It holds the request and uses the signed-in user's id and role to
 * decide whether the requester's reopen or the manager's status form shows. Both actions send a
 * PUT and replace Request with the server's answer. That raises the option flags again, so the
 * page follows the new status. Failures go to ExceptionHandler.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using LanmeLia.Helpers;
using LanmeLia.Models;
using LanmeLia.Service;
using LanmeLia.Services.Exceptions;
using Newtonsoft.Json;

namespace LanmeLia.ViewModels.Refund;

/// <summary>
/// The refund detail page: the request, the requester's reopen and the manager's status change.
/// </summary>
public partial class VMRefundDetail : ObservableObject
{
	[ObservableProperty]
	[NotifyPropertyChangedFor(nameof(ShowUserOptions), nameof(ShowManagerOptions), nameof(ShowActionsTitle))]
	RefundRequestModelForDetail request;

	[ObservableProperty]
	[NotifyPropertyChangedFor(nameof(DisplayReasonEditor))]
	int selectedStatus;

	[ObservableProperty]
	string deniedReason;

	[ObservableProperty]
	bool notifyUser = true;

	public VMRefundDetail(RefundRequestModelForDetail? model)
	{
		// Set on the field, so no change is raised before the page binds.
		request = model;
	}

	bool IsOwnRequest => Request?.UserId == Settings.DisplayUserId;

	/// <summary>
	/// The requester may reopen a refused request.
	/// </summary>
	public bool ShowUserOptions => IsOwnRequest && Request.Status == "Recusado";

	/// <summary>
	/// A manager changes the status of someone else's request until it is paid.
	/// </summary>
	public bool ShowManagerOptions => Request != null && !IsOwnRequest && !Request.WasPaid && Settings.DisplayUserRole == "Manager";

	public bool ShowActionsTitle => ShowUserOptions || ShowManagerOptions;

	public Type StatusEnum => typeof(ERefundStatus);

	/// <summary>
	/// SelectedStatus is an index into ERefundStatus: 3 is Refused, which opens the reason editor.
	/// </summary>
	public bool DisplayReasonEditor => SelectedStatus == (int)ERefundStatus.Refused;

	public Task DisplayProfile() =>
		App.GoToAsync("ProfilePage", new Dictionary<string, object> { { "userId", Request.UserId } });

	public async Task ReopenRequest()
	{
		try
		{
			Request = JsonConvert.DeserializeObject<RefundRequestModelForDetail>(
				await ApiService.PutAsync("", $"v1/refund/{Request.Id}/reopen", false));
			await Shell.Current.DisplayAlert("Reembolso", "Solicitação reaberta.", "OK");
		}
		catch (Exception ex)
		{
			await ExceptionHandler.Handle(ex);
		}
	}

	public Task ViewReceipt() => Launcher.Default.OpenAsync(new Uri(Request.ReceiptUri));

	[RelayCommand]
	async Task UpdateRequest()
	{
		// A refusal needs a non-blank reason before anything is sent.
		if (DisplayReasonEditor && string.IsNullOrWhiteSpace(DeniedReason))
		{
			await Shell.Current.DisplayAlert("Reembolso", "Informe o motivo da recusa.", "OK");
			return;
		}

		try
		{
			// The status goes as the text Utils.GetEnumDescription returns for it. The reason is
			// sent only with a refusal and is null otherwise.
			var body = JsonConvert.SerializeObject(new
			{
				status = Utils.GetEnumDescription((ERefundStatus)SelectedStatus),
				deniedReason = DisplayReasonEditor ? DeniedReason : null,
				notifyUser = NotifyUser,
			});
			Request = JsonConvert.DeserializeObject<RefundRequestModelForDetail>(
				await ApiService.PutAsync(body, $"v1/refund/{Request.Id}/status", false));
			await Shell.Current.DisplayAlert("Reembolso", "Solicitação atualizada.", "OK");
		}
		catch (Exception ex)
		{
			await ExceptionHandler.Handle(ex);
		}
	}
}
