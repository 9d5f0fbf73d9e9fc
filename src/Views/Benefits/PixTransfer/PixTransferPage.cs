using LanmeLia.Helpers;
using LanmeLia.Models;
using LanmeLia.Service;
using LanmeLia.Services;
using Newtonsoft.Json;
using static LanmeLia.Views.Benefits.PixTransfer.PixModels;

namespace LanmeLia.Views.Benefits.PixTransfer;

/// <summary>
/// Pix from a bag (query "BagIndex"): the pasted key, the amount, then the overview, one view at a
/// time; the views bind to this page and call <see cref="StepForward"/>.
/// </summary>
public class PixTransferPage : ContentPage, IQueryAttributable
{
	BenefitBag bag;
	int bagIndex;
	string pixCode;
	double transferValue;
	VerifyKeyResult verifiedKey;

	public string PixCode
	{
		get => pixCode;
		set
		{
			pixCode = value;
			OnPropertyChanged();
		}
	}

	public double MaxValue => bag?.Balance ?? 0;
	public string FormattedMaxValue => MaxValue.ToString("C2");

	public double TransferValue
	{
		get => transferValue;
		set
		{
			transferValue = value;
			OnPropertyChanged();
			OnPropertyChanged(nameof(FormattedTransferValue));
		}
	}

	public string FormattedTransferValue => TransferValue.ToString("C2");
	public string Bank => verifiedKey?.BankName;
	public string PixUserName => verifiedKey?.Name;
	public string DocumentMask => verifiedKey?.NationalRegistrationMask;

	public PixTransferPage()
	{
		Title = "Pix";
		BindingContext = this;
		Content = new PixCopyPasteView();
	}

	public void ApplyQueryAttributes(IDictionary<string, object> query)
	{
		bagIndex = Convert.ToInt32(query["BagIndex"]);
		bag = ServiceHelper.GetService<PelbeTecService>().LoggedUser.Profile.Benefits[bagIndex];
		OnPropertyChanged(nameof(FormattedMaxValue));
	}

	/// <summary>
	/// Leaves the step the sender shows: the key is checked by the server, the amount is taken, and
	/// the overview sends the transfer with the card password.
	/// </summary>
	public async void StepForward(object sender, EventArgs e = null)
	{
		try
		{
			switch (sender)
			{
				case PixCopyPasteView:
					verifiedKey = JsonConvert.DeserializeObject<VerifyKeyResult>(
						await ApiService.PostAsync(JsonConvert.SerializeObject(new { key = PixCode?.Trim() }), "v1/benefits/pix/verify", false));
					OnPropertyChanged(nameof(Bank));
					OnPropertyChanged(nameof(PixUserName));
					OnPropertyChanged(nameof(DocumentMask));
					Content = new PixAmountView();
					break;
				case PixAmountView:
					Content = new PixOverviewView();
					break;
				case PixOverviewView:
					var password = await DisplayPromptAsync("Senha do cartão", "Digite a senha do cartão para confirmar o Pix", "Confirmar", "Cancelar", keyboard: Keyboard.Numeric);
					if (password == null)
						return;
					var command = new PixTransferCommand { Amount = TransferValue, VerifyKeyResult = verifiedKey, CardPassword = password };
					await ApiService.PostAsync(JsonConvert.SerializeObject(command), $"v1/benefits/bags/{bag.Id}/pix", false);
					await DisplayAlert("Pix", $"Pix de {FormattedTransferValue} enviado para {PixUserName}", "OK");
					await App.GoToAsync("..", new Dictionary<string, object> { ["Reset"] = true, ["BagIndex"] = bagIndex });
					break;
			}
		}
		catch (HttpRequestException ex)
		{
			await DisplayAlert("Pix", ex.Message, "OK");
		}
	}
}
