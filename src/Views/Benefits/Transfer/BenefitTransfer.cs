using LanmeLia.Helpers;
using LanmeLia.Models;
using LanmeLia.Service;
using LanmeLia.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LanmeLia.Views.Benefits.Transfer;

/// <summary>
/// Balance transfer from the statement's bag (query "BagIndex"). Mode "User": the source category,
/// then a colleague's CPF, then the amount. Mode "Categories": another of the user's categories
/// as source, then the amount, into the statement's bag. The views bind to this page.
/// </summary>
public class BenefitTransfer : ContentPage, IQueryAttributable
{
	string mode;
	int bagIndex;
	BenefitBag target;
	Bag source;
	string receiverName;
	string userCPF;

	public bool Clicked { get; set; }
	public string SelectedId { get; set; }
	public IEnumerable<Bag> DefaultBags { get; private set; } = Array.Empty<Bag>();
	public bool ShowEmptyFrom => !DefaultBags.Any();
	public bool ShowListFrom => DefaultBags.Any();

	public string UserCPF
	{
		get => userCPF;
		set
		{
			userCPF = value;
			OnPropertyChanged();
			OnPropertyChanged(nameof(EnableCPFButton));
		}
	}

	public bool EnableCPFButton => CpfDigits.Length == 11;

	string CpfDigits => new((UserCPF ?? "").Where(char.IsDigit).ToArray());

	public BenefitTransfer()
	{
		Title = "Transferir saldo";
		BindingContext = this;
	}

	public void ApplyQueryAttributes(IDictionary<string, object> query)
	{
		mode = query["Mode"] as string;
		bagIndex = Convert.ToInt32(query["BagIndex"]);
		var benefits = ServiceHelper.GetService<PelbeTecService>().LoggedUser.Profile.Benefits;
		target = benefits[bagIndex];
		DefaultBags = mode == "User" ? benefits.ToList() : benefits.Where(b => b != target).ToList();
		Content = new TransferSourceView();
	}

	/// <summary>
	/// Ends a step: a chosen source bag, or (bag null) the CPF typed in, which the server looks up.
	/// </summary>
	public async void StepDone(Bag bag)
	{
		try
		{
			if (bag != null)
			{
				source = bag;
				if (mode == "User")
				{
					Content = new TransferUserView();
					return;
				}
				receiverName = target.Name;
			}
			else
				receiverName = (string)JObject.Parse(await ApiService.GetAsync($"v1/benefits/users/cpf/{CpfDigits}", false))["name"];
			Content = AmountView();
		}
		catch (HttpRequestException ex)
		{
			await DisplayAlert("Transferência", ex.Message, "OK");
		}
	}

	View AmountView()
	{
		var amount = new Entry { Placeholder = "0,00", Keyboard = Keyboard.Numeric };
		var send = new Button { Text = "Transferir" };
		var error = new Label { Text = "Informe um valor maior que zero", TextColor = Utils.GetAppColor(Helpers.Enums.EAppColor.nMainRed), IsVisible = false };
		send.Clicked += async (s, e) => await Send(amount.Text, error);
		return new VerticalStackLayout
		{
			Padding = 24,
			Spacing = 16,
			Children =
			{
				new Label { Text = $"De {source.Name} (R$ {source.FormattedBalance}) para {receiverName}" },
				new Label { Text = "Qual o valor da transferência?", Style = (Style)Application.Current.Resources["SectionTitle"] },
				amount,
				error,
				send,
			},
		};
	}

	async Task Send(string amount, Label error)
	{
		try
		{
			error.IsVisible = !double.TryParse(amount, out var value) || value <= 0;
			if (error.IsVisible)
				return;
			var body = new { fromBagId = source.Id, toBagId = mode == "User" ? null : target.Id, cpf = mode == "User" ? CpfDigits : null, amount = value };
			await ApiService.PostAsync(JsonConvert.SerializeObject(body), "v1/benefits/transfers", false);
			await DisplayAlert("Transferência", $"Transferência de {value:C2} para {receiverName} realizada", "OK");
			// The statement's bag reloads on return; another source bag reloads here.
			if (source is BenefitBag changed && changed != target)
				await changed.FetchExtracts();
			await App.GoToAsync("..", new Dictionary<string, object> { ["Reset"] = true, ["BagIndex"] = bagIndex });
		}
		catch (HttpRequestException ex)
		{
			await DisplayAlert("Transferência", ex.Message, "OK");
		}
	}
}
