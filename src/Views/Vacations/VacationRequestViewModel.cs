/*
 * Holds the values of the vacation form; a change to either date also raises DisplayInvalidPeriod
 * and TotalDays. TotalDays counts both end days: the same day gives "1 dias", and a start one day
 * after the end gives "0 dias".
 */
using CommunityToolkit.Mvvm.ComponentModel;
using LanmeLia.Models;

namespace LanmeLia.Views.Vacations;

/// <summary>
/// What the user fills in on the vacation request page.
/// </summary>
public partial class VacationRequestViewModel : ObservableObject
{
	public EUserVacationType VacationType { get; set; }

	[ObservableProperty]
	[NotifyPropertyChangedFor(nameof(DisplayInvalidPeriod), nameof(TotalDays))]
	DateTime startDate = DateTime.Today;

	[ObservableProperty]
	[NotifyPropertyChangedFor(nameof(DisplayInvalidPeriod), nameof(TotalDays))]
	DateTime endDate = DateTime.Today;

	[ObservableProperty]
	string notes;

	public Type VacationEnum => typeof(EUserVacationType);

	public bool DisplayInvalidPeriod => StartDate > EndDate;

	public string TotalDays => $"{(EndDate.Date - StartDate.Date).Days + 1} dias";
}
