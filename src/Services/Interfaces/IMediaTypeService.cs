using LanmeLia.Views.General;

namespace LanmeLia.Services.Interfaces;

/// <summary>
/// Creates the camera overlay for a page that hosts one.
/// </summary>
public interface IMediaTypeService
{
	ICameraController CreateCameraController(ICameraViewHost host);
}
