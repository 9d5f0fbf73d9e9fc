using Microsoft.Maui.Controls;

namespace LanmeLia.Views.DayDetail;

public partial class DayDetailPage : ContentPage, IQueryAttributable
{
}
