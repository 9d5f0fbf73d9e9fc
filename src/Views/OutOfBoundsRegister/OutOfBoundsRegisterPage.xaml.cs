/*
 * Loads the out-of-range clock-ins from "v1/point/out-of-range" each time the page appears, into a
 * list the page binds to itself. A failure shows an error alert and keeps the previous list.
 */
using LanmeLia.Resources;
using LanmeLia.Service;
using Newtonsoft.Json;

namespace LanmeLia.Views.OutOfBoundsRegister;

/// <summary>
/// The clock-ins of the manager's team made outside their area; each one opens on the map.
/// </summary>
public partial class OutOfBoundsRegisterPage : ContentPage
{
	List<OutOfRangePoint> points = new();

	public List<OutOfRangePoint> Points { get => points; set { points = value; OnPropertyChanged(); } }

	public OutOfBoundsRegisterPage()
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
		try
		{
			// A JSON body of null deserializes to null, which then replaces Points.
			Points = JsonConvert.DeserializeObject<List<OutOfRangePoint>>(await ApiService.GetAsync("v1/point/out-of-range", false));
		}
		catch (Exception ex)
		{
			await DisplayAlert(AppResources.Error, ex.Message, AppResources.Ok);
		}
	}

	/// <summary>
	/// Opens the device's maps at the point's coordinates, labelled with its Name.
	/// </summary>
	private async void ViewOnMap_Clicked(object sender, OutOfRangePoint point) =>
		await Map.Default.OpenAsync(point.Latitude, point.Longitude, new MapLaunchOptions { Name = point.Name });
}
