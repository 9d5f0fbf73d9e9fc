/*
 * Draws one timeline entry in code: a small blue dot, then two labels bound by name to the Time
 * and Type of a DayPunch, so it serves as an item template whose BindingContext is a punch.
 */
using LanmeLia.Helpers;
using LanmeLia.Helpers.Enums;
using LanmeLia.Models;

namespace LanmeLia.Views.DayDetail;

/// <summary>
/// One clock record on the day's timeline: a dot, its time and its type.
/// </summary>
public class DayDetailTimeLinePoint : ContentView
{
	public DayDetailTimeLinePoint()
	{
		var time = new Label { FontFamily = "MontserratBold", VerticalOptions = LayoutOptions.Center };
		time.SetBinding(Label.TextProperty, new Binding(nameof(DayPunch.Time)));
		var type = new Label { TextColor = Utils.GetAppColor(EAppColor.nMediumGray), VerticalOptions = LayoutOptions.Center };
		type.SetBinding(Label.TextProperty, new Binding(nameof(DayPunch.Type)));
		Content = new HorizontalStackLayout
		{
			Spacing = 16,
			Children =
			{
				new Microsoft.Maui.Controls.Shapes.Ellipse { WidthRequest = 12, HeightRequest = 12, Fill = Utils.GetAppColor(EAppColor.nMainBlue), VerticalOptions = LayoutOptions.Center },
				time,
				type
			}
		};
	}
}
