using LanmeLia.Services.Interfaces;
using LanmeLia.Views.General;

namespace LanmeLia.Services;

/// <summary>
/// The in-page camera: hidden until the page asks it for a photo.
/// </summary>
public class MediaTypeService : IMediaTypeService
{
	public ICameraController CreateCameraController(ICameraViewHost host) => new PelbeTecCameraView();
}
