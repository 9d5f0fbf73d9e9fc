/*
 * Rebuilds the wallet on each appearance. Bag buttons come at once from the signed-in profile, and
 * the card list is then fetched from the server. A failed fetch shows an alert and keeps the
 * previous card buttons, since they are cleared only after a response arrives.
 */
using LanmeLia.Data;
using LanmeLia.Helpers;
using LanmeLia.Service;
using LanmeLia.Services;
using Newtonsoft.Json;

namespace LanmeLia.Views.Benefits;

/// <summary>
/// The benefit wallet (home menu): the signed-in user's bags, each opening its statement, and
/// the user's cards.
/// </summary>
public class WalletPage : ContentPage
{
	readonly VerticalStackLayout bags = new() { Spacing = 8 };
	readonly VerticalStackLayout cards = new() { Spacing = 8 };

	public WalletPage()
	{
		Title = "Carteira de benefícios";
		Content = new ScrollView
		{
			Content = new VerticalStackLayout
			{
				Padding = 16,
				Spacing = 16,
				Children = { bags, new Label { Text = "Meus cartões", Style = (Style)Application.Current.Resources["SectionTitle"] }, cards },
			},
		};
	}

	protected override async void OnAppearing()
	{
		base.OnAppearing();
		// A profile without benefits lists no bags.
		var benefits = ServiceHelper.GetService<PelbeTecService>().LoggedUser.Profile?.Benefits ?? [];
		bags.Clear();
		for (var i = 0; i < benefits.Count; i++)
		{
			// The copy gives each handler its own index. The for variable is shared across
			// iterations, so capturing i would open index benefits.Count from every button.
			var index = i;
			var open = new Button { Text = $"{benefits[i].Name}   R$ {benefits[i].FormattedBalance}" };
			open.Clicked += async (s, e) => await App.GoToAsync("ExtractPage", new Dictionary<string, object> { ["BagIndex"] = index });
			bags.Add(open);
		}
		try
		{
			var list = JsonConvert.DeserializeObject<List<MyBenefitsModel>>(await ApiService.GetAsync("v1/benefits/cards", false));
			cards.Clear();
			foreach (var card in list)
			{
				var open = new Button { Text = card.Name };
				// Passes both the card's id and the whole card as JSON.
				open.Clicked += async (s, e) => await App.GoToAsync(nameof(CardDetailsPage), new Dictionary<string, object>
				{
					["BenefitCard"] = card.Id,
					["benefit"] = JsonConvert.SerializeObject(card),
				});
				cards.Add(open);
			}
		}
		catch (HttpRequestException ex)
		{
			await DisplayAlert("Cartões", ex.Message, "OK");
		}
	}
}
