using LanmeLia.ViewModels;


#if ANDROID
using Android.Graphics.Drawables;
#endif

namespace LanmeLia.Views.DayDetail;

public partial class DayDetailPage : ContentPage, IQueryAttributable
{
    public DayDetailPage()
    {
        InitializeComponent();
    }

    private static DataTemplate TimeLinePointTemplate => new DataTemplate(() => new DayDetailTimeLinePoint());
}
