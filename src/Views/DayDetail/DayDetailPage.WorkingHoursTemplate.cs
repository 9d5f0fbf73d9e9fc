/*
 * Builds the item template for working-hours rows on the day detail page, where each row stacks a
 * name label, an hours label whose text colour is also bound, and a separator shown or hidden per
 * item.
 */
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Storage;
using LanmeLia.Models;
using LanmeLia.Services;
using LanmeLia.Services.Interfaces;

namespace LanmeLia.Views.DayDetail;

public partial class DayDetailPage : ContentPage, IQueryAttributable
{
    private static DataTemplate CreateWorkingHoursTemplate()
    {
        // The factory runs for each item it creates, so every row gets its own controls, all bound
        // to that item's WorkingHoursData.
        return new DataTemplate(() =>
        {
            var labelText = new Label();
            labelText.SetBinding(Label.TextProperty, static (WorkingHoursData data) => data.Label);

            var hoursText = new Label();
            hoursText.SetBinding(Label.TextProperty, static (WorkingHoursData data) => data.Hours);
            hoursText.SetBinding(Label.TextColorProperty, static (WorkingHoursData data) => data.Color);

            var separator = new BoxView();
            // Visibility follows each item's ShowSeparator flag.
            separator.SetBinding(VisualElement.IsVisibleProperty, static (WorkingHoursData data) => data.ShowSeparator);

            return new VerticalStackLayout
            {
                Children =
                {
                    labelText,
                    hoursText,
                    separator
                }
            };
        });
    }
}
