/*
 * Drives a page where a day's punch rows can be reordered by drag and drop, given a reason, added,
 * removed, and sent as one adjustment request. Rows arrive as navigation query data and live in
 * DraggablePointList. The draggedObject field connects the drag and tap handlers to the list
 * edits, and draggableGotFocusIndex connects the dropdown handler to the focused row. Most list
 * edits run on the main thread and end by renumbering each row's Index to its position. On submit,
 * the rows, the chosen abono option and any picked image are built into a request, which is handed
 * to the parent IAdjustmentSource.
 */
using CommunityToolkit.Maui.Views;
using LanmeLia.Helpers;
using LanmeLia.Helpers.Enums;
using LanmeLia.Models;
using LanmeLia.Models.AdjustmentRequest;
using LanmeLia.Models.Attendances;
using LanmeLia.Models.Shift;
using LanmeLia.Resources;
using LanmeLia.Services.Interfaces;
using LanmeLia.Views.AdjustmentAbonoRequest;
using LanmeLia.Views.General;
using System.Windows.Input;

namespace LanmeLia.Views.AdjustmentRequest;
public partial class AdjustmentRequestPage : ContentPage, IQueryAttributable, ICameraViewHost
{
    public LanmeLia.Models.DayDetail? DayDetail { get; set; }
    public ObservableListCollection<DraggableAdjustmentPoint> DraggablePointList { get; set; } = new();
    public ICommand ItemDropped { get; }
    public ICommand ItemDragLeave { get; }
    public ICommand ItemDraggedOver { get; }
    public ICommand ItemDragged { get; }
    public ICommand RemoveItemCommand { get; }
    public bool CanDrag { get; set; } = true;

    public string[] AbonoTypes { get; set; }
    public string[] SporadicDropdownValues { get; set; }

    /// <summary>
    /// A defined enum value is cast straight from the dropdown index, and anything else, including
    /// the starting -1 unless that is a member, gives None.
    /// </summary>
    public AdjusmentAbonoType SelectedAbonoType => Enum.IsDefined(typeof(AdjusmentAbonoType), AbonoDropdownIndex) ? (AdjusmentAbonoType)AbonoDropdownIndex : AdjusmentAbonoType.None;
    /// <summary>
    /// These 9:00 and 18:00 defaults are used by InsertItem when the day has no WorkPeriod, and by
    /// buildRequest as the abono start and end times.
    /// </summary>
    public TimeSpan StartTime { get; set; } = new TimeSpan(9, 0, 0);
    public TimeSpan EndTime { get; set; } = new TimeSpan(18, 0, 0);


    public bool DisplayAdjustmentOptions { get; set; } = true;
    public bool DisplayAbonoOptions { get; set; }
    public bool DisplayAbonoPartialSettings { get; set; }
    public bool DisplaySporadicOptions { get; set; }
    public AbonoOptions AbonoOptions { get; set; } = new() { DisplayHoursBlock = true };
    public string PageTitle { get; set; }
    public string[] DropdownValues { get; set; }
    /// <summary>
    /// -1 means no abono option has been picked yet.
    /// </summary>
    public int AbonoDropdownIndex { get; set; } = -1;
    public string Reason { get; set; }

    public ImageSource AttachmentImageSource { get; set; } = ImageSource.FromFile("attachment_default");
    public ICommand AttachCommand { get; set; }
    public ICommand RemoveAttachmentCommand { get; set; }

    public Command AddNewItemCommand { get; }
    /// <summary>
    /// Set by ItemDragged and Element_Tapped, and read by the drop, drag-over and RenewDragData
    /// code as the row being moved.
    /// </summary>
    private DraggableAdjustmentPoint draggedObject { get; set; }

    /// <summary>
    /// Created in the constructor from IMediaTypeService with this page as its host, then placed in
    /// cameraContainer as a view.
    /// </summary>
    public ICameraController cameraController { get; set; }
    IMediaTypeService mediaTypeService;

    public AdjustmentRequestPage()
    {
        // The template is registered before InitializeComponent, so it is already present when the
        // page's XAML loads.
        Resources.Add("AdjustmentPointTemplate", new DataTemplate(LoadAdjustmentPointTemplate));
        InitializeComponent();
        HideSoftInputOnTapped = true;

        AbonoTypes = [AppResources.CreateAdjusmentAbonoType,
            AppResources.CreateAdjustmentAbonoTotal,
            AppResources.CreateAdjustmentAbonoRemainingTime,
            AppResources.CreateAdjustmentAbonoPartial];

        // Labels follow Enum.GetValues order, and DropdownItem_Changed and buildRequest turn a
        // picked index back into a type by casting it.
        DropdownValues = Enum.GetValues<AdjustmentRequestType>()
            .Select(t => t.GetResourceValue()).ToArray();

        // Labels follow Enum.GetValues order, as ReasonEntry_TextChanged casts positions to
        // SporadicExceptionReasons.
        SporadicDropdownValues = Enum.GetValues<SporadicExceptionReasons>()
            .Select(s => s.GetResourceValue()).ToArray();

        // Dropping on an item puts the dragged point at that item's index and sends the element
        // that was pushed to idx + 1 to the end. A null parameter or an unmatched item appends
        // instead. The dragged point's earlier entry is removed first, so the list keeps one entry
        // per Id. Afterwards every Index is renumbered to match its position.
        ItemDropped = new Command<DraggableAdjustmentPoint>(point =>
        {
            MainThread.InvokeOnMainThreadAsync(() =>
            {
                // Removing the old entry first keeps it from being counted when the drop target's
                // index is looked up.
                DraggablePointList.Remove(draggedObject);
                int? idx = point is null
                    ? null
                    : DraggablePointList.FindIndex(p => p == point);

                // A null idx fails this test, and so does FindIndex's -1. Example: with [A,B,C]
                // and C dropped on A, removal leaves [A,B] and idx is 0. The insert gives [C,A,B],
                // and moving index 1 last gives [C,B,A].
                if (idx >= 0)
                {
                    DraggablePointList.InsertAt((int)idx, draggedObject);
                    DraggablePointList.MoveLast((int)idx + 1);
                }
                else
                {
                    DraggablePointList.Add(draggedObject);
                }

                // The Index setter raises Prefix, so each row's shown number refreshes here.
                for (int i = 0; i < DraggablePointList.Count; i++)
                {
                    DraggablePointList[i].Index = i;
                }
            });
            // The list changes and the collapse of the bottom drop rectangle run on the main thread,
            // in the order of the drag events.
            MainThread.BeginInvokeOnMainThread(() => lastRectangle.HeightRequest = 0);
        });

        // Gives live reordering while hovering. A point already in the list moves to the hovered
        // row's place. A point not in the list, such as one ItemDragLeave took out, is appended
        // and then placed by RenewDragData.
        ItemDraggedOver = new Command(async itemOverObj =>
        {
            DraggableAdjustmentPoint itemOver = itemOverObj as DraggableAdjustmentPoint;
            if (DraggablePointList.Contains(draggedObject))
            {
                await MainThread.InvokeOnMainThreadAsync(() =>
                {
                    if (DraggablePointList.Count > 1)
                    {
                        var index = DraggablePointList.FindIndex(p => p == draggedObject);
                        var overIndex = DraggablePointList.FindIndex(p => p == itemOver);

                        // Hovering over the last row, or over nothing, sends the dragged point to
                        // the end. The Count > 1 guard keeps Last() from running on an empty list.
                        if (DraggablePointList.Last() == itemOver || itemOver == null)
                            DraggablePointList.MoveLast(index);
                        else
                            DraggablePointList.Move(index, overIndex);
                    }
                });
            }
            else
            {
                if (draggedObject is not null)
                    DraggablePointList.Add(draggedObject);

                await RenewDragData(itemOver);
            }

            // All three reason controls hide during a drag. OnDownFocused or DropdownItem_Changed
            // shows the matching one again.
            reasonDropdown.IsVisible = false;
            reasonEditor.IsVisible = false;
            sporadicDropdown.IsVisible = false;
        });

        ItemDragLeave = new Command(itemOverObj =>
        {
            // The test passes for any parameter that is not a non-empty string, including a point
            // object. So leaving removes the dragged point only when it sits at index 0, and the
            // next drag-over re-adds it.
            if (string.IsNullOrEmpty(itemOverObj as string)
                && DraggablePointList.FirstOrDefault()?.Id == draggedObject?.Id)
            {
                DraggablePointList.RemoveAt(0);
            }
        });

        // Records the row whose drag just began, for the drop and drag-over commands.
        ItemDragged = new Command<DraggableAdjustmentPoint>(point => draggedObject = point);

        // Removing a point not in the list changes nothing, but the rows are still renumbered.
        RemoveItemCommand = new Command<DraggableAdjustmentPoint>(point =>
        {
            DraggablePointList.Remove(point);
            for (int i = 0; i < DraggablePointList.Count; i++)
                DraggablePointList[i].Index = i;
        });

        // Appends at the end, since the index passed is the current count.
        AddNewItemCommand = new Command(async () =>
        {
            await InsertItem(DraggablePointList.Count);
        });

        AttachCommand = new Command(async () => await mediaSheet.Show());
        RemoveAttachmentCommand = new Command(() =>
        {
            AttachmentImageSource = ImageSource.FromFile("attachment_default");
            // AttachmentImageSource is a plain auto-property, so the binding only sees the reset
            // through this explicit notification.
            OnPropertyChanged(nameof(AttachmentImageSource));
        });
        // Throws when there is no current application or the service is not registered, so the
        // page cannot be built without IMediaTypeService.
        mediaTypeService = IPlatformApplication.Current?.Services.GetService<IMediaTypeService>() ?? throw new InvalidOperationException("Required Service Not found");
        cameraController = mediaTypeService.CreateCameraController(this);
        // The controller must also be an IView for this cast to succeed.
        cameraContainer.Add((IView)cameraController);
        // Bindings are attached last, after the commands and arrays they read have been assigned.
        BindingContext = this;
    }

    /// <summary>
    /// Position, found by Id, of the row last focused through OnDownFocused. DropdownItem_Changed
    /// edits this row, and it starts at 0.
    /// </summary>
    private int draggableGotFocusIndex;
    /// <summary>
    /// Places draggedObject at point's position and returns point unchanged. A null point appends
    /// the dragged row. If an entry with the dragged row's Id already exists, it is moved to that
    /// position. Otherwise the row pushed to idx + 1 goes to the end.
    /// </summary>
    private async Task<DraggableAdjustmentPoint> RenewDragData(DraggableAdjustmentPoint point)
    {
        await MainThread.InvokeOnMainThreadAsync(() =>
        {
            int? idx = point is null
                ? null
                : DraggablePointList.FindIndex(p => p == point);

            if (idx is not null)
            {
                // When point is the dragged row itself, as after a tap, idx is its own position
                // and the list keeps the same order.
                if (DraggablePointList.FirstOrDefault(p => p.Id == draggedObject.Id) is DraggableAdjustmentPoint existing)
                {
                    // Example: with [A,B,C], C dropped on A gives idx 0 and found 2. The insert
                    // makes [C,A,B,C], and since 2 is not below 0, index 3 is removed, leaving
                    // [C,A,B].
                    var foundInAnotherIndex = DraggablePointList.FindIndex(p => p == existing);
                    DraggablePointList.InsertAt((int)idx, draggedObject);

                    // The insert shifts the old entry one place on when it was at or after idx.
                    DraggablePointList.RemoveAt(foundInAnotherIndex < idx ? foundInAnotherIndex : foundInAnotherIndex + 1);
                }
                else
                {
                    DraggablePointList.InsertAt((int)idx, draggedObject);
                    DraggablePointList.MoveLast((int)idx + 1);
                }
            }
            else
            {
                DraggablePointList.Add(draggedObject);
            }
            // Raised in case the binding needs a refresh of the whole collection, not just its
            // item events.
            OnPropertyChanged(nameof(DraggablePointList));

            for (int i = 0; i < DraggablePointList.Count; i++)
            {
                DraggablePointList[i].Index = i;
            }
        });
        return point;
    }
    #region Draggable Item
    /// <summary>
    /// Collapses the bottom drop area once any drop finishes.
    /// </summary>
    private void Event_ItemDropped(object? sender, DropEventArgs e)
    {
        MainThread.BeginInvokeOnMainThread(() => lastRectangle.HeightRequest = 0);
    }

    private void Element_DragStart(object? sender, DragStartingEventArgs e)
    {
        // Opens the bottom drop zone, which Event_ItemDropped closes again.
        lastRectangle.HeightRequest = 100;
    }

    /// <summary>
    /// A tapped row becomes the dragged point too, so focusing it renews it in place.
    /// </summary>
    private void Element_Tapped(object? sender, TappedEventArgs e)
    {
        // Any sender whose binding context is not a point leaves draggedObject null. OnDownFocused
        // then acts only on BorderView senders.
        draggedObject = (sender as BindableObject)?.BindingContext as DraggableAdjustmentPoint;
        OnDownFocused(sender, e);
    }

    /// <summary>
    /// Every Sporadic row gets the typed text. The k-th Sporadic row in list order gets reason
    /// value k, so three Sporadic rows get reasons 0, 1 and 2.
    /// </summary>
    private void ReasonEntry_TextChanged(object? sender, TextChangedEventArgs e)
    {
        if (DraggablePointList is not null)
        {
            var sporadicPoints = DraggablePointList.Where(p => p.Type == AdjustmentRequestType.Sporadic).ToArray();

            for (int i = 0; i < sporadicPoints.Length; i++)
            {
                var point = sporadicPoints[i];
                point.ExceptionReason = (SporadicExceptionReasons)i;
                point.ReasonAdditionalInfo = e.NewTextValue;
            }
        }
    }

    private async void DropdownItem_Changed(int index, string text)
    {
        // Without rows (a day with no punches) there is no point to give the reason to.
        if (DraggablePointList.ElementAtOrDefault(draggableGotFocusIndex) is not { } point)
            return;
        // The index is cast straight to a request type, matching the DropdownValues order.
        var newType = (AdjustmentRequestType)index;
        point.Type = newType;


        reasonDropdown.IsVisible = newType != AdjustmentRequestType.Sporadic;
        reasonEditor.IsVisible = newType == AdjustmentRequestType.Sporadic;
        sporadicDropdown.IsVisible = index == (int)AdjustmentRequestType.Sporadic;

        // Choosing Sporadic sets the reason to the same numeric index and clears earlier extra
        // text.
        if (index == (int)AdjustmentRequestType.Sporadic)
        {
            point.ExceptionReason = (SporadicExceptionReasons)index;
            point.ReasonAdditionalInfo = string.Empty;
        }

        // Type raises no change notification, so taking the row out and putting it back at the
        // same index makes the list show its new Title.
        if (DraggablePointList.Count > 0)
        {
            DraggablePointList.RemoveAt(draggableGotFocusIndex);
            DraggablePointList.InsertAt(draggableGotFocusIndex, point);
        }

        // Picking a reason on the last row always appends a new empty row below it.
        await Task.Run(() =>
        {
            if (point.Index == DraggablePointList.Count - 1)
                InsertItem(DraggablePointList.Count);
        });
    }
    #endregion

    /// <summary>
    /// Focusing a row records its position by Id and shows the reason dropdown, or the sporadic
    /// dropdown and editor for Sporadic rows. It then renews the row's place through RenewDragData.
    /// </summary>
    public async void OnDownFocused(object obj, EventArgs args)
    {
        if (obj is not BorderView detectedBorder)
            return;

        var point = (DraggableAdjustmentPoint)detectedBorder.BindingContext;
        if (point is null)
            return;

        draggableGotFocusIndex = DraggablePointList.FindIndex(p => p.Id == point.Id);

        reasonDropdown.IsVisible = point.Type != AdjustmentRequestType.Sporadic;
        sporadicDropdown.IsVisible = point.Type == AdjustmentRequestType.Sporadic;
        reasonEditor.IsVisible = point.Type == AdjustmentRequestType.Sporadic;

        await RenewDragData(point);
    }

    /// <summary>
    /// Builds a new Sporadic row with a CollegialPeriod. Its School slot always starts at 07:00 and
    /// lasts Settings.DefaultTimeSpan. Its College slot comes from a reference time, and the row is
    /// inserted at index after a 50 ms wait.
    /// </summary>
    private async Task InsertItem(int index)
    {
        await Task.Delay(50);
        await Task.Run(() =>
        {
            // An empty list uses the day's WorkPeriod start and end, or StartTime/EndTime, and
            // both are non-zero by default. Otherwise the pair is zero and the last row's
            // WorkPeriod end, which is zero when the row has none.
            var localScheduleTimeSpan = DraggablePointList.IsNullOrEmpty()
                ? (DayDetail?.Period?.As<WorkPeriod>()?.StartTime ?? StartTime, DayDetail?.Period?.As<WorkPeriod>()?.EndTime ?? EndTime)
                : (default, DraggablePointList.Last().Period.As<WorkPeriod>()?.EndTime ?? default);
            
            Console.WriteLine($"Start: {localScheduleTimeSpan.Item1}, {localScheduleTimeSpan.Item2}");

            TimeSpan school = new TimeSpan(7, 0, 0), college = new TimeSpan(13, 0, 0);
            // Example: the last row ends at 18:00, so the pair is (0, 18:00) and the second arm
            // runs. Hours 18 takes the default branch, giving a College slot from 18:00 −
            // DefaultTimeSpan to 18:00. With an empty list both times are non-zero, so the last
            // arm gives 13:00 plus DefaultTimeSpan. If both are zero, the first arm matches, with
            // Hours 0, and College starts and ends at DefaultTimeSpan.
            DraggablePointList.InsertAt(index, new()
            {
                Index = index,
                Date = DayDetail?.Date ?? DateTime.Today,
                Type = AdjustmentRequestType.Sporadic,
                Period = (localScheduleTimeSpan.Item1, localScheduleTimeSpan.Item2) switch
                {
                    ({ } startTime, { Ticks: 0 }) => new CollegialPeriod()
                    {
                        School = new()
                        {
                            StartTime = school,
                            EndTime = school + Settings.DefaultTimeSpan
                        },
                        College = new()
                        {
                            StartTime = startTime.Hours switch
                            {
                                6 => college,
                                < 6 => startTime + Settings.DefaultTimeSpan,
                                _ => startTime - Settings.DefaultTimeSpan
                            },
                            EndTime = startTime.Hours switch
                            {
                                6 => college + Settings.DefaultTimeSpan,
                                < 6 => startTime + Settings.DefaultTimeSpan,
                                _ => startTime
                            },
                        }
                    },
                    ({ Ticks: 0 }, { } endTime) => new CollegialPeriod()
                    {
                        College = new()
                        {
                            StartTime = endTime.Hours switch
                            {
                                6 => college,
                                < 6 => endTime + Settings.DefaultTimeSpan,
                                _ => endTime - Settings.DefaultTimeSpan
                            },

                            EndTime = endTime.Hours switch
                            {
                                6 => college + Settings.DefaultTimeSpan,
                                < 6 => endTime + Settings.DefaultTimeSpan,
                                _ => endTime
                            },
                        },
                        School = new()
                        {
                            StartTime = school,
                            EndTime = school + Settings.DefaultTimeSpan
                        }
                    },
                    _ => new CollegialPeriod()
                    {
                        School = new()
                        {
                            StartTime = school,
                            EndTime = school + Settings.DefaultTimeSpan
                        },
                        College = new()
                        {
                            StartTime = college,
                            EndTime = college + Settings.DefaultTimeSpan,
                        }
                    }
                },
                IsNewItem = true
            });

        });
    }

    /// <summary>
    /// Query keys are the property names. A missing key or a value of the wrong type leaves that
    /// property as it was.
    /// </summary>
    public void ApplyQueryAttributes(IDictionary<string, object> query)
    {
        if (query.TryGetValue(nameof(DraggablePointList), out object schedule) && schedule is IEnumerable<Schedule> schedules)
        {
            // Rows are ordered with the latest Started first and numbered in that order. They have
            // IsNewItem false, so they show the gray title color. Replacing the collection
            // instance needs the explicit notification below.
            DraggablePointList = schedules.OrderByDescending(sh => sh.Started).Select((sh, i) => new DraggableAdjustmentPoint()
            {
                Index = i,
                Type = sh.Type,
                Period = sh.Period
            }).ToObservableListCollection();
            OnPropertyChanged(nameof(DraggablePointList));
        }

        if (query.TryGetValue(nameof(PageTitle), out object title) && title is string pageTitle)
        {
            PageTitle = pageTitle;
            OnPropertyChanged(nameof(PageTitle));
        }

        if (query.TryGetValue(nameof(DayDetail), out object detail) && detail is LanmeLia.Models.DayDetail dayDetail)
        {
            DayDetail = dayDetail;
            OnPropertyChanged(nameof(DayDetail));
        }
    }

    private async void Submit_Clicked(object? sender, EventArgs e)
    {
        // The cast throws unless the page's parent implements IAdjustmentSource.
        var parent = (IAdjustmentSource)Parent;
        var request = buildRequest();
        if (request is null)
        {
            await DisplayAlert(AppResources.Alert, "Não é possivel criar uma solicitação com os dados fornecidos", AppResources.Ok);
            return;
        }

        // The submit is awaited before the parent's resources are closed.
        await parent.SubmitAdjustment(request);
        await parent.CloseResourcesRequest();
    }

    private Models.AdjustmentRequest.AdjustmentRequest? buildRequest()
    {
        // A row whose reason was never chosen has the one the reason dropdown shows.
        foreach (var point in DraggablePointList.Where(p => p.Type is null))
            point.Type = (AdjustmentRequestType)reasonDropdown.SelectedIndex;
        var abonoType = SelectedAbonoType;
        Models.AdjustmentRequest.AdjustmentRequest request = new()
        {
            UserTime = null,
            DayDetail = DayDetail,
            Data = DraggablePointList,
            AbonoInfo = abonoType is
                AdjusmentAbonoType.WholeDay or
                AdjusmentAbonoType.RemainingDay or
                AdjusmentAbonoType.PartialDay ?
                new(AbonoType: abonoType, StartTime: StartTime, EndTime: EndTime) :
                null,
            // Only a photo taken or picked is a stream; the placeholder is a file.
            AttachmentBase64 = AttachmentImageSource is StreamImageSource ? AttachmentImageSource.ToBase64String() : null
        };
        // A request with abono info is typed Abono, and one without is Sporadic.
        request.Type = request.AbonoInfo is null ?
            AdjustmentRequestType.Sporadic :
            AdjustmentRequestType.Abono;
        // Returns null only when there are no points and no abono option has been picked.
        return DraggablePointList.Count != 0 || request.AbonoInfo is not null ? request : null;
    }

    /// <summary>
    /// Part of ICameraViewHost, handled entirely by the camera controller.
    /// </summary>
    public Task<byte[]?> ShowAsync() => cameraController.ShowAsync();

    private void Media_OnImageAvailable(byte[] data)
    {
        // The picker sheet shows its own errors, so only a photo or picked image arrives here.
        if (data is not null)
        {
            // Each read of the source gets a fresh stream over the same bytes.
            AttachmentImageSource = ImageSource.FromStream(() => new MemoryStream(data));
            OnPropertyChanged(nameof(AttachmentImageSource));
        }
    }
}

/// <summary>
/// One row in the adjustment list. Its Id stays fixed for the object's life, so drag and focus code
/// can match rows even as Index changes.
/// </summary>
public class DraggableAdjustmentPoint : Observable
{
    public DraggableAdjustmentPoint()
    {

    }
    private long index;
    /// <summary>
    /// Only Prefix is notified, since it is the visible text built from Index. Index 0 shows "1. ".
    /// </summary>
    public long Index { get => index; set { index = value; OnPropertyChanged(nameof(Prefix)); } }
    /// <summary>
    /// Null means no reason has been chosen yet. Title then shows the fixed fallback text, and
    /// buildRequest fills it in.
    /// </summary>
    public AdjustmentRequestType? Type { get; set; }
    public SporadicExceptionReasons? ExceptionReason { get; set; }
    public string ReasonAdditionalInfo { get; set; }
    public Period Period { get; set; } = new();
    public bool IsNewItem { get; init; }
    /// <summary>
    /// A new GUID per instance, so rows are never matched by position or content alone.
    /// </summary>
    public string Id { get; } = Guid.NewGuid().ToString();

    public bool IsBeingDraggedOver { get; set; }
    public string Prefix => $"{Index + 1}. ";
    public string Title => Type?.GetResourceValue() ?? "Marcação registrada";
    /// <summary>
    /// Rows added on the page show blue, and rows loaded from schedules show gray.
    /// </summary>
    public Color TitleColor => Utils.GetAppColor(IsNewItem ? EAppColor.nMainBlue : EAppColor.nMediumGray);
    private DateTime date = DateTime.Today;
    public DateTime Date { get => date; set { date = value; OnPropertyChanged(); } }

    /// <summary>
    /// The row's clock time: the start of its WorkPeriod, or of the College slot of a new row.
    /// </summary>
    public TimeSpan Hour
    {
        get => Period.As<WorkPeriod>()?.StartTime ?? Period.As<CollegialPeriod>()?.College?.StartTime ?? default;
        // On a WorkPeriod, both start and end take the value, as for a single punch. On a
        // CollegialPeriod, only the College start changes. Any other period ignores the
        // assignment.
        set
        {
            if (Period.As<WorkPeriod>() is { } work)
                work.StartTime = work.EndTime = value;
            else if (Period.As<CollegialPeriod>()?.College is { } college)
                college.StartTime = value;
        }
    }
}
