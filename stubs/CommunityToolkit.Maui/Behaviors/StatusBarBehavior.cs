// Stands in for CommunityToolkit.Maui (CommunityToolkit.Maui.Behaviors): holds the page's status bar colour and style.
using CommunityToolkit.Maui.Core;

namespace CommunityToolkit.Maui.Behaviors;

/// <summary>
/// Status bar colour and style for the page it is attached to. There is no device status bar here,
/// so the behaviour only keeps the values for whoever hosts the page.
/// </summary>
public class StatusBarBehavior : Behavior<Page>
{
    public static readonly BindableProperty StatusBarColorProperty =
        BindableProperty.Create(nameof(StatusBarColor), typeof(Color), typeof(StatusBarBehavior), Colors.Transparent);

    public static readonly BindableProperty StatusBarStyleProperty =
        BindableProperty.Create(nameof(StatusBarStyle), typeof(StatusBarStyle), typeof(StatusBarBehavior), StatusBarStyle.Default);

    public Color StatusBarColor
    {
        get => (Color)GetValue(StatusBarColorProperty);
        set => SetValue(StatusBarColorProperty, value);
    }

    public StatusBarStyle StatusBarStyle
    {
        get => (StatusBarStyle)GetValue(StatusBarStyleProperty);
        set => SetValue(StatusBarStyleProperty, value);
    }
}
