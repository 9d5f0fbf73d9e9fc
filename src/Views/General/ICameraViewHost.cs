namespace LanmeLia.Views.General;

/// <summary>
/// A page that holds a camera; the picker sheet asks it for a photo.
/// </summary>
public interface ICameraViewHost
{
	/// <summary>
	/// The photo's JPEG bytes, or null when the user gives up.
	/// </summary>
	Task<byte[]?> ShowAsync();
}
