/*
 * Fills the page once, in ApplyQueryAttributes: the card's name, its description and one line per
 * category with its points, inside a scroll view.
 */
using LanmeLia.Data;

namespace LanmeLia.Views.Benefits;

/// <summary>
/// Details of a benefit card. The query names the key that holds the item.
/// </summary>
public class DetailsPage : ContentPage, IQueryAttributable
{
	public DetailsPage()
	{
		Title = "Detalhes";
	}

	public void ApplyQueryAttributes(IDictionary<string, object> query)
	{
		// The lookup takes two steps: the "CardDetailsPage" value names a second key, whose value
		// must be a MyBenefitsModel. Otherwise the page gets no content.
		if (!query.TryGetValue(nameof(CardDetailsPage), out var key) || !query.TryGetValue(key as string ?? "", out var value) || value is not MyBenefitsModel item)
			return;
		var list = new VerticalStackLayout { Padding = 16, Spacing = 12 };
		list.Add(new Label { Text = item.Name, Style = (Style)Application.Current.Resources["SectionTitle"] });
		list.Add(new Label { Text = item.Description });
		foreach (var category in item.Categories)
			list.Add(new Label { Text = $"{category.Marketing_description}: {category.Points:N0} pontos" });
		Content = new ScrollView { Content = list };
	}
}
