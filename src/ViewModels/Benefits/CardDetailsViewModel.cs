/*
 * Fetches a benefit card, and the images and dependents of the selected wallet card, from the
 * server into the bound collections.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using LanmeLia.Data;
using LanmeLia.Models;
using LanmeLia.Service;
using Newtonsoft.Json;

namespace LanmeLia.ViewModels.Benefits;

/// <summary>
/// The card shown on CardDetailsPage, with its categories, dependents and images from the server.
/// </summary>
public class CardDetailsViewModel : ObservableObject
{
	CardDetail card;
	MyBenefitsModel selectedHealthWalletCard;

	public CardDetail Card
	{
		get => card;
		set => SetProperty(ref card, value);
	}

	public MyBenefitsModel SelectedHealthWalletCard
	{
		get => selectedHealthWalletCard;
		set => SetProperty(ref selectedHealthWalletCard, value);
	}

	public ObservableCollection<Dependent> Dependents { get; } = new();
	public ObservableCollection<string> Images { get; } = new();

	/// <summary>
	/// Uses the given id. The two loaders below need SelectedHealthWalletCard to be set first.
	/// </summary>
	public async Task InitializeCardAsync(string cardId) =>
		Card = JsonConvert.DeserializeObject<CardDetail>(await ApiService.GetAsync($"v1/benefits/cards/{cardId}", false));

	public async Task LoadAdditionalImagesAsync() =>
		Fill(Images, await ApiService.GetAsync($"v1/benefits/cards/{SelectedHealthWalletCard.Id}/images", false));

	public async Task LoadDependentsAsync() =>
		Fill(Dependents, await ApiService.GetAsync($"v1/benefits/cards/{SelectedHealthWalletCard.Id}/dependents", false));

	/// <summary>
	/// Clears and refills the same collection, so bindings to the get-only properties keep working.
	/// Each item added raises its own change.
	/// </summary>
	static void Fill<T>(ObservableCollection<T> items, string json)
	{
		items.Clear();
		foreach (var item in JsonConvert.DeserializeObject<List<T>>(json))
			items.Add(item);
	}
}
