using LanmeLia.Database.Entities;
using LanmeLia.Models;

namespace LanmeLia.Views.Logging;

/// <summary>
/// The usage log of the phone, newest first, one group a day.
/// </summary>
public partial class UsageLogPage : ContentPage
{
	List<SyncGrouping<SyncHistoryGroup, UsageLogEntity>> groups = new();

	public List<SyncGrouping<SyncHistoryGroup, UsageLogEntity>> Groups { get => groups; set { groups = value; OnPropertyChanged(); } }

	public UsageLogPage()
	{
		InitializeComponent();
		BindingContext = this;
	}

	protected override async void OnAppearing()
	{
		base.OnAppearing();
		await LoadAsync();
	}

	public async Task LoadAsync()
	{
		var logs = await DatabaseStorage.Database.GetUsageLogsAsync();
		Groups = logs.GroupBy(l => l.Date.Date).Select(day =>
		{
			var group = new SyncHistoryGroup(day.Key);
			group.Updates.AddRange(day.Where(l => l.IsSync).Select(l => l.History));
			return new SyncGrouping<SyncHistoryGroup, UsageLogEntity>(day.GroupBy(_ => group).Single());
		}).ToList();
	}
}

/// <summary>
/// Rows written by sending a point get the point card; the others the plain action card.
/// </summary>
public class UsageLogTemplateSelector : DataTemplateSelector
{
	public DataTemplate DefaultTemplate { get; set; }
	public DataTemplate PointTemplate { get; set; }

	protected override DataTemplate OnSelectTemplate(object item, BindableObject container) =>
		(item as UsageLogEntity)?.IsSync == true ? PointTemplate : DefaultTemplate;
}
