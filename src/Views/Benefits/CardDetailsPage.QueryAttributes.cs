/*
 * Handles Shell navigation query parameters for the card details page: it turns a JSON "benefit"
 * string into the view model's selected card, then starts loading images and dependents without
 * waiting for them.
 */
using CommunityToolkit.Maui.Core.Platform;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Platform;
using LanmeLia.Data;
using LanmeLia.Helpers;
using LanmeLia.ViewModels.Benefits;
namespace LanmeLia.Views.Benefits;

/// <summary>  
/// Code-behind for the CardDetailsPage.  
/// </summary>  
public partial class CardDetailsPage : ContentPage, IQueryAttributable
{
    /// <summary>
    /// This is async void because the interface method returns void, so the alert in the catch is
    /// the only error path here.
    /// </summary>
    public async void ApplyQueryAttributes(IDictionary<string, object> query)
    {
        try
        {
            ApplyBenefitCardQuery(query);
            if (query.TryGetValue("benefit", out object benefitparam) && benefitparam is string benefitData)
            {
                // If "benefit" is missing or not a string, this block is skipped; a BindingContext
                // that is not a CardDetailsViewModel throws and ends up in the alert.
                var deserializedBenefit = Newtonsoft.Json.JsonConvert.DeserializeObject<MyBenefitsModel>(benefitData);
                (BindingContext as CardDetailsViewModel).SelectedHealthWalletCard = deserializedBenefit;
                // Neither load is awaited, and both start only after the selected card has been
                // set.
                AsyncHelper.FireAndForgetSafeAsync(() => (BindingContext as CardDetailsViewModel).LoadAdditionalImagesAsync());
                AsyncHelper.FireAndForgetSafeAsync(() => (BindingContext as CardDetailsViewModel).LoadDependentsAsync());
            }
        }
        catch (Exception ex)
        {
            await App.Current.MainPage.DisplayAlert("Error", ex.Message, "OK");
        }
    }

}
