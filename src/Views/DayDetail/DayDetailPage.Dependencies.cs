/*
 * Holds the day detail page's injected view model, geocoding service and logger, plus state filled
 * by navigation, and builds templates for timeline points; once the XAML is loaded, the view model
 * becomes the binding context.
 */
using Microsoft.Maui.Controls.Xaml;
using LanmeLia.Models;
using LanmeLia.ViewModels.DayDetail;
using Microsoft.Extensions.Logging;
using CommunityToolkit.Maui.Core.Extensions;
using Microsoft.Maui.Graphics;

namespace LanmeLia.Views.DayDetail;

[QueryProperty("DayTimeLinesContainer", "TimeLinesContainer")]
public partial class DayDetailPage : ContentPage, IQueryAttributable
{
    private readonly DayDetailViewModel _vm;
    private readonly IGeocodingService _geocodingService;
    private readonly ILogger<DayDetailPage> _logger;

    /// <summary>
    /// The QueryProperty attribute maps the navigation query key "TimeLinesContainer" to this
    /// property, and it starts as an empty container rather than null.
    /// </summary>
    public DayTimeLinesContainer DayTimeLinesContainer { get; set; } = new();
    private SelectedDayFilter? _dayFilter;

    private bool _showLocationDebugInfo;

    public DayDetailPage(DayDetailViewModel mainVM, IGeocodingService geocodingService, ILogger<DayDetailPage> logger)
    {
        InitializeComponent();
        _vm = mainVM;
        _geocodingService = geocodingService;
        _logger = logger;
        BindingContext = _vm;
    }

    private static DataTemplate CreateTimeLinePointTemplate()
    {
        // The factory runs once per templated item, so each item gets its own new
        // DayDetailTimeLinePoint view.
        return new DataTemplate(() => new DayDetailTimeLinePoint());
    }
}
