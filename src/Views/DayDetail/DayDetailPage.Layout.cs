/*
 * Builds the day detail page in code and keeps its receipt view in step with the view model. Most
 * controls bind to properties of the BindingContext. The receipt view is not bound: it is filled
 * from PropertyChanged once the context is a DayDetailViewModel. Both buttons read the view model
 * from BindingContext at click time.
 */
using System.ComponentModel;
using LanmeLia.Components;
using LanmeLia.Models.Attendances;
using LanmeLia.Models.Shift;
using LanmeLia.Resources;
using LanmeLia.ViewModels.DayDetail;
using LanmeLia.Views.AdjustmentAbonoRequest;
using LanmeLia.Views.Checkin;

namespace LanmeLia.Views.DayDetail;

public partial class DayDetailPage
{
    /// <summary>
    /// Created in InitializeComponent; the receipt handler and the share and e-mail buttons call
    /// into it.
    /// </summary>
    private ReceiptContentView receiptView;

    /// <summary>
    /// Builds the page in code: the day's date to choose, its status and hours, its timeline, the
    /// check-in and adjustment buttons, then the receipt with its share and e-mail buttons.
    /// </summary>
    private void InitializeComponent()
    {
        Title = AppResources.DayDetailTitle;
        var root = new Grid { RowDefinitions = new RowDefinitionCollection(new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Star)) };
        root.Children.Add(new PelbeTecNavigationBar { Title = AppResources.DayDetailTitle });

        var stack = new VerticalStackLayout { Spacing = 16d, Padding = new Thickness(24d, 16d) };
        var datePicker = new PelbeTecDatePicker();
        datePicker.SetBinding(PelbeTecDatePicker.DateProperty, new Binding("Date", BindingMode.TwoWay));
        stack.Children.Add(datePicker);

        var dayStack = new VerticalStackLayout { Spacing = 8d };
        var dateLabel = new Label { Style = (Style)Resource("SectionTitle"), FontSize = 26d };
        dateLabel.SetBinding(Label.TextProperty, new Binding("Date", stringFormat: "{0:dd/MM/yyyy - dddd}"));
        var statusLabel = new Label { FontFamily = "MontserratMedium" };
        statusLabel.SetBinding(Label.TextProperty, new Binding("Day.DayStatusStr"));
        statusLabel.SetBinding(Label.TextColorProperty, new Binding("Day.UserPointDayStatusColor"));
        var hoursList = new VerticalStackLayout { Spacing = 8d };
        BindableLayout.SetItemTemplate(hoursList, new DataTemplate(new WorkingHoursTemplate(this).LoadDataTemplate));
        hoursList.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("WorkingHours"));
        dayStack.Children.Add(dateLabel);
        dayStack.Children.Add(statusLabel);
        dayStack.Children.Add(hoursList);
        stack.Children.Add(new Border { Style = (Style)Resource("Card"), Content = dayStack });

        var timelineStack = new VerticalStackLayout { Spacing = 16d };
        timelineStack.Children.Add(new Label { Text = AppResources.DayDetailTimelineTitle, Style = (Style)Resource("SectionTitle") });
        var timeline = new VerticalStackLayout { Spacing = 8d };
        BindableLayout.SetItemTemplate(timeline, CreateTimeLinePointTemplate());
        timeline.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("Punches"));
        timelineStack.Children.Add(timeline);
        var emptyLabel = new Label { Text = AppResources.DayDetailTimelineEmpty };
        emptyLabel.SetBinding(IsVisibleProperty, new Binding("HasPunches", converter: new CommunityToolkit.Maui.Converters.InvertedBoolConverter()));
        timelineStack.Children.Add(emptyLabel);
        stack.Children.Add(new Border { Style = (Style)Resource("Card"), Content = timelineStack });

        var checkinButton = new PelbeTecThinButton { Text = "Visitas do dia", Icon = "\uE55F", Outlined = true };
        checkinButton.SetBinding(IsVisibleProperty, new Binding("HasCheckins"));
        checkinButton.Clicked += Checkins_Clicked;
        stack.Children.Add(checkinButton);

        var adjustmentButton = new PelbeTecThinButton { Text = AppResources.DayDetailRequestAdjustment, Icon = "\uE3C9" };
        adjustmentButton.SetBinding(IsVisibleProperty, new Binding("HasDay"));
        adjustmentButton.Clicked += RequestAdjustment_Clicked;
        stack.Children.Add(adjustmentButton);

        var receiptStack = new VerticalStackLayout { Spacing = 8d };
        receiptStack.SetBinding(IsVisibleProperty, new Binding("HasReceipt"));
        receiptStack.Children.Add(new Label { Text = AppResources.DayDetailReceipt, Style = (Style)Resource("SectionTitle") });
        receiptView = new ReceiptContentView();
        receiptStack.Children.Add(receiptView);
        var shareButton = new PelbeTecThinButton { Text = "Compartilhar", Icon = "\uE80D", Outlined = true };
        shareButton.Clicked += (s, e) => receiptView.RequestShare();
        var emailButton = new PelbeTecThinButton { Text = AppResources.DayDetailEmailReceipt, Icon = "\uE0BE", Outlined = true };
        emailButton.Clicked += async (s, e) => await receiptView.RequestEmail();
        receiptStack.Children.Add(shareButton);
        receiptStack.Children.Add(emailButton);
        stack.Children.Add(receiptStack);

        var scroll = new ScrollView { Content = stack };
        Grid.SetRow(scroll, 1);
        root.Children.Add(scroll);
        Content = root;
    }

    /// <summary>
    /// Looks in the page's own resources first, then the application's; a key found in neither
    /// gives null, so the (Style) casts above leave that style unset.
    /// </summary>
    private object Resource(string key) =>
        Resources.TryGetValue(key, out var value) || Application.Current?.Resources.TryGetValue(key, out value) == true ? value : null;

    /// <summary>
    /// The receipt view is not bound: it gets each receipt the view model loads.
    /// </summary>
    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        // Subscribes to every DayDetailViewModel the page is given; the handler below ignores
        // events from any context but the current one.
        if (BindingContext is DayDetailViewModel vm)
            vm.PropertyChanged += ViewModel_PropertyChanged;
    }

    private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // A Receipt set back to null calls nothing, so the view keeps the last receipt.
        if (e.PropertyName == nameof(DayDetailViewModel.Receipt) && sender == BindingContext && sender is DayDetailViewModel { Receipt: not null } vm)
            receiptView.SetReceipt(vm.Receipt, vm.Date, vm.ReceiptId);
    }

    private async void Checkins_Clicked(object sender, EventArgs e)
    {
        if (BindingContext is DayDetailViewModel vm)
            await CheckinDayDetailPage.Open(vm.Checkins);
    }

    /// <summary>
    /// Opens the adjustment request for this day with the day's clock records as its rows.
    /// </summary>
    private async void RequestAdjustment_Clicked(object sender, EventArgs e)
    {
        if (BindingContext is not DayDetailViewModel { Day: not null } vm)
            return;

        // Each punch time is parsed as a TimeSpan and added to the day's date, so "08:30" gives
        // 08:30 of that day; the period starts and ends at that same time.
        var schedules = vm.Punches.Select(p => TimeSpan.Parse(p.Time)).Select(time => new Schedule
        {
            Started = vm.Date + time,
            Period = new WorkPeriod { StartTime = time, EndTime = time }
        }).ToList();
        // The title joins the adjustment label and the date as dd/MM/yyyy.
        await App.GoToAsync(nameof(AdjustmentAbonoRequestPage), new Dictionary<string, object>
        {
            { "DayDetail", vm.Day },
            { "PageTitle", $"{AppResources.DayDetailRequestAdjustment} - {vm.Date:dd/MM/yyyy}" },
            { "DraggablePointList", schedules }
        });
    }
}
