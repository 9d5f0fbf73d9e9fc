using System;
using System.Collections.Generic;
using Acr.UserDialogs;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Views;
using LanmeLia.Helpers;
using LanmeLia.Helpers.Security;
using LanmeLia.Data;
using LanmeLia.Models;
using LanmeLia.ViewModels.Benefits;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;

namespace LanmeLia.Views.Benefits;

public partial class CardDetailsPage : ContentPage, IQueryAttributable
{
    #region Private Properties

    private readonly AuthService _authService;
    private readonly IDatabaseService _databaseService;
    private readonly IHttpClientService _httpClientService;
    private readonly IPopupService _popupService;
    private readonly IRegionSettingsService _regionService;
    private readonly IUserDialogs _userDialogs;
    private bool _cardLoaded;

    /// <summary>
    /// Read when "Detalhes" is tapped, so it does not matter whether the card or the benefit
    /// arrived first.
    /// </summary>
    private MyBenefitsModel _benefitItem =>
        _cardLoaded ? (BindingContext as CardDetailsViewModel)?.SelectedHealthWalletCard : null;

    #endregion

    #region Constructors

    public CardDetailsPage()
    {
        // The item templates must exist before the XAML binds the category lists to them.
        InitializeCategoryTemplates();
        InitializeComponent();

        // GetRequiredService throws if a service is not registered, so this page cannot be
        // constructed until all six are.
        _authService = App.Services.GetRequiredService<AuthService>();
        _databaseService = App.Services.GetRequiredService<IDatabaseService>();
        _httpClientService = App.Services.GetRequiredService<IHttpClientService>();
        _popupService = App.Services.GetRequiredService<IPopupService>();
        _regionService = App.Services.GetRequiredService<IRegionSettingsService>();
        _userDialogs = App.Services.GetRequiredService<IUserDialogs>();

        NavigationPage.SetHasBackButton(this, false);
        NavigationPage.SetHasNavigationBar(this, false);

        // Subscribed once per page instance, after InitializeComponent has created the card.
        BenefitItemPartial_Card.OnCompleted += OnCardCompleted;
    }

    #endregion

    #region Event Methods

    /// <summary>
    /// The first entry's value is the name of the second entry's key. Both keys come from nameof,
    /// so renaming this page class or the _benefitItem field changes the keys DetailsPage receives.
    /// </summary>
    void OnDetailsClicked(object sender, EventArgs e) => App.GoToAsync(nameof(DetailsPage),
        new Dictionary<string, object>()
        {
            [nameof(CardDetailsPage)] = nameof(_benefitItem),
            [nameof(_benefitItem)] = _benefitItem
        });

    /// <summary>
    /// The card has loaded: the benefit it belongs to is what "Detalhes" shows.
    /// </summary>
    void OnCardCompleted(object sender, EventArgs e) => _cardLoaded = true;

    #endregion
}
