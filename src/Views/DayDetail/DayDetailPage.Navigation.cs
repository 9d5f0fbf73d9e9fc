/*
 * Loads a day's detail when the page is navigated to with a date, then lays out working-hours
 * rows. ApplyQueryAttributes builds a new view model for that date, runs its refresh command and
 * sends a message keyed by the date's short string. For today's date it asks the database whether
 * both an enter and an exit register exist, and shows a completion alert if so. The nested
 * template builds each row's grid in code and looks up its separator style in page resources
 * first, then application resources.
 */
namespace LanmeLia.Views.DayDetail;

using System.Diagnostics;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using global::LanmeLia.Models;
using global::LanmeLia.ViewModels.DayDetail;

public partial class DayDetailPage
{
    // For navigation
    public string Date { get; set; }
    /// <summary>
    /// The query must hold a "Date" string that DateTime.Parse accepts, or the indexer or Parse
    /// throws.
    /// </summary>
    public async void ApplyQueryAttributes(IDictionary<string, object> query)
    {
        Debug.WriteLine("DayDetailPage - ApplyQueryAttributes 1");
        BindingContext = new DayDetailViewModel(DateTime.Parse(query["Date"] as string));
        DateTime date = ((DayDetailViewModel)BindingContext).Date;
        ((DayDetailViewModel)BindingContext).RefreshCommand.Execute(null);
        // Emitir evento para recargar el listado

        WeakReferenceMessenger.Default.Send(new ValueChangedMessage<DateTime>(date), "DayDetailScanView-RegisterCreated_" + date.ToShortDateString());

        // Both sides are midnight-based dates, so any time of day on today matches.
        if (DateTime.Now.Date == date)
        {
            bool enterExistsToday = await DatabaseStorage.Database.ExistLastEnterAsync();
            bool exitExistsToday = await DatabaseStorage.Database.ExistLastExitAsync();

            // The alert appears only when both an enter and an exit exist; one of them alone shows
            // nothing.
            if (enterExistsToday && exitExistsToday) {
                await ShowNoMoreRegistersForDay();
            }

        }

    }

    private async Task ShowNoMoreRegistersForDay()
    {
        await Shell.Current.DisplayAlert (
            "¡Completado!",
            "Ya has registrado tu jornada de hoy. Puedes consultar tu registro en el calendario.",
            "Ok"
        );
    }
    /// <summary>
    /// Keeps the owning page only so that resource lookups can reach the page's own dictionary.
    /// </summary>
    private sealed class WorkingHoursTemplate
    {
        private readonly DayDetailPage page;

        internal WorkingHoursTemplate(DayDetailPage page)
        {
            this.page = page;
        }

        internal object LoadDataTemplate()
        {
            // Row 0 puts the label in the star column and the hours in the auto column; row 1 is a
            // one-unit line for the separator.
            var grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(GridLength.Auto)
                },
                RowDefinitions =
                {
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(new GridLength(1))
                }
            };

            var label = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
            };
            label.SetBinding(Label.TextProperty, nameof(WorkingHoursData.Label));
            grid.Children.Add(label);

            var hours = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                FontFamily = "MontserratMedium"
            };
            hours.SetBinding(Label.TextProperty, nameof(WorkingHoursData.Hours));
            hours.SetBinding(Label.TextColorProperty, nameof(WorkingHoursData.Color));
            Grid.SetColumn(hours, 1);
            grid.Children.Add(hours);

            var separator = new BoxView
            {
                Margin = new Thickness(0, 24, 0, 0)
            };
            // If the key is found nowhere, the separator keeps its default look.
            if (TryFindResource("Separator", out object style))
            {
                separator.Style = style as Style;
            }
            separator.SetBinding(VisualElement.IsVisibleProperty, nameof(WorkingHoursData.ShowSeparator));
            Grid.SetColumnSpan(separator, 2);
            Grid.SetRow(separator, 1);
            grid.Children.Add(separator);

            return grid;
        }

        private bool TryFindResource(string key, out object value)
        {
            // Page resources win over application resources when both define the key.
            if (page != null && page.Resources != null && page.Resources.TryGetValue(key, out value))
            {
                return true;
            }

            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return true;
            }

            value = null;
            return false;
        }
    }
}
