namespace LanmeLia.Views.General;

/// <summary>
/// The camera overlay a host puts on top of its content (an IView).
/// </summary>
public interface ICameraController
{
	/// <summary>
	/// The photo's JPEG bytes, or null when the user gives up.
	/// </summary>
	Task<byte[]?> ShowAsync();
}
