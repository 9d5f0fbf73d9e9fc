namespace LanmeLia.Views.General;

/// <summary>
/// A page that can host an in-page camera overlay.
/// </summary>
public interface ICameraViewHost
{
}

/// <summary>
/// The camera overlay a host puts on top of its content (an IView).
/// </summary>
public interface ICameraController
{
}

/// <summary>
/// A card whose BindingContext is the row it shows; taps on it focus that row.
/// </summary>
public class BorderView : Border
{
}
