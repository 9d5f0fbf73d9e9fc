/*
 * Loads one day of the signed-in user's clock record from v1/point/day/{date} and turns it into
 * the page's lists, hours summary and Day. The constructor only stores the date, so the page must
 * run RefreshCommand for the first load. After that, setting Date to a different day runs it.
 * Refresh replaces all the lists before it sets Day, because Day's change is what raises
 * HasPunches, HasCheckins and HasReceipt.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using LanmeLia.Helpers;
using LanmeLia.Helpers.Enums;
using LanmeLia.Models;
using LanmeLia.Models.Checkin;
using LanmeLia.Models.Shift;
using LanmeLia.Resources;
using LanmeLia.Service;
using LanmeLia.Views.DayDetail;
using Newtonsoft.Json;

namespace LanmeLia.ViewModels.DayDetail;

/// <summary>
/// The detail of one day of the signed-in user, loaded from the server by RefreshCommand.
/// </summary>
public partial class DayDetailViewModel : ObservableObject
{
	public DayDetailViewModel(DateTime date) => this.date = date.Date;

	DateTime date;

	/// <summary>
	/// The day shown; choosing another day loads it.
	/// </summary>
	public DateTime Date
	{
		get => date;
		// The time of day is dropped, so another time on the same day changes nothing and loads
		// nothing.
		set { if (SetProperty(ref date, value.Date)) RefreshCommand.Execute(null); }
	}

	[ObservableProperty]
	[NotifyPropertyChangedFor(nameof(HasDay), nameof(HasPunches), nameof(HasReceipt), nameof(HasCheckins))]
	private Models.DayDetail day;

	public string ReceiptId { get; private set; }
	public ReceiptRoot Receipt { get; private set; }
	public List<WorkingHoursData> WorkingHours { get; private set; } = new();
	public List<DayPunch> Punches { get; private set; } = new();
	public List<CheckinDetailObject> Checkins { get; private set; } = new();

	public bool HasDay => Day != null;
	public bool HasPunches => Punches.Count > 0;
	public bool HasReceipt => Receipt != null;
	public bool HasCheckins => Checkins.Count > 0;

	[RelayCommand]
	private async Task Refresh()
	{
		try
		{
			var day = JsonConvert.DeserializeObject<DayResponse>(await ApiService.GetAsync($"v1/point/day/{Date:yyyy-MM-dd}", false));
			// Any other status text, including an unknown one, shows red.
			var color = Utils.GetAppColor(day.Status switch
			{
				"Completo" => EAppColor.nLightGreen,
				"Horas extras" => EAppColor.nMainBlue,
				"Sem marcações" => EAppColor.nMediumGray,
				_ => EAppColor.nMainRed
			});
			var hours = new List<WorkingHoursData>
			{
				new() { Label = AppResources.DayDetailWorkedHours, Hours = Format(day.WorkedMinutes), Color = color },
				new() { Label = AppResources.DayDetailNeededHours, Hours = Format(day.NeededMinutes), Color = Utils.GetAppColor(EAppColor.nMediumGray) },
			};
			// For example, 500 minutes worked against 480 needed gives 20: an exceeding row of
			// "00:20" in green. A balance of 0 adds no third row.
			var balance = day.WorkedMinutes - day.NeededMinutes;
			if (balance != 0)
				hours.Add(new() { Label = balance < 0 ? AppResources.DayDetailMissingHours : AppResources.DayDetailExceedingHours, Hours = Format(Math.Abs(balance)), Color = Utils.GetAppColor(balance < 0 ? EAppColor.nMainRed : EAppColor.nLightGreen) });
			// The last row, whether needed hours or the balance, draws no separator.
			hours[^1].ShowSeparator = false;

			WorkingHours = hours;
			Punches = day.Punches;
			Checkins = day.Checkins;
			Receipt = day.Receipt;
			ReceiptId = day.Id;
			OnPropertyChanged(nameof(WorkingHours));
			OnPropertyChanged(nameof(Punches));
			OnPropertyChanged(nameof(Checkins));
			OnPropertyChanged(nameof(Receipt));
			// Period runs from the first to the last punch as listed: "08:00" and "17:30" parse to
			// 8:00 and 17:30. A day with no punches leaves it null.
			Day = new Models.DayDetail
			{
				Date = Date,
				DayStatusStr = day.Status,
				UserPointDayStatusColor = color,
				Worked = TimeSpan.FromMinutes(day.WorkedMinutes),
				NeedWork = TimeSpan.FromMinutes(day.NeededMinutes),
				Period = day.Punches.Count == 0 ? null : new WorkPeriod { StartTime = TimeSpan.Parse(day.Punches[0].Time), EndTime = TimeSpan.Parse(day.Punches[^1].Time) }
			};
		}
		catch (Exception ex)
		{
			// On failure the previous day's data stays on the page.
			await Shell.Current.DisplayAlert(AppResources.Error, ex.Message, AppResources.Ok);
		}
	}

	/// <summary>
	/// Whole hours and leftover minutes, two digits each: 485 gives "08:05".
	/// </summary>
	static string Format(int minutes) => $"{minutes / 60:00}:{minutes % 60:00}";

	class DayResponse
	{
		public string Id { get; set; }
		public string Status { get; set; }
		public int NeededMinutes { get; set; }
		public int WorkedMinutes { get; set; }
		public List<DayPunch> Punches { get; set; } = new();
		public List<CheckinDetailObject> Checkins { get; set; } = new();
		public ReceiptRoot Receipt { get; set; }
	}
}
