using LanmeLia.Core.Enums;
using LanmeLia.Core.Models;
using LanmeLia.Shared.Controls;
using LanmeLia.Shared.Controls.Enums;
using LanmeLia.Shared.Controls.EventArgs;
using LanmeLia.Shared.Enums;
using LanmeLia.Shared.Helpers;
using LanmeLia.Shared.Managers;
using LanmeLia.Shared.Models.Helpers;
using LanmeLia.Shared.ViewModels;
using LanmeLia.Shared.Views.DayDetail;
using LanmeLia.ViewModels;
using LanmeLia.Views.Timeline;


#if ANDROID
using Android.Graphics.Drawables;
#endif

namespace LanmeLia.Views.DayDetail;

[QueryProperty(nameof(Arguments), PelbeTecPropertyQueryParameter)]
[QueryProperty(nameof(RefreshOnce), PelbeTecRefreshOnce)]
public partial class DayDetailPage : ContentPage, IQueryAttributable
{
    public DayDetailPage()
    {
        InitializeComponent();
    }

    private static DataTemplate TimeLinePointTemplate => new DataTemplate(() => new DayDetailTimeLinePoint());
}
