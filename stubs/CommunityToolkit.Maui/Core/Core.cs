// Stands in for CommunityToolkit.Maui (CommunityToolkit.Maui.Core): the small contracts the app names.
namespace CommunityToolkit.Maui.Core;

/// <summary>A short message that can be shown to the user.</summary>
public interface IToast
{
    Task Show(CancellationToken token = default);
}

/// <summary>Style of the status bar's text and icons.</summary>
public enum StatusBarStyle
{
    Default,
    LightContent,
    DarkContent
}

/// <summary>Popup service contract; the app only names the type.</summary>
public interface IPopupService
{
}

/// <summary>Shows popups; the app asks for it from its services and opens none.</summary>
public class PopupService : IPopupService
{
}
