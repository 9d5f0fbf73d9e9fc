using LanmeLia.Services.Interfaces;
using LanmeLia.Views.General;

namespace LanmeLia.Services;

/// <summary>
/// Photos come from the picker sheet through the device camera, so the in-page overlay stays empty
/// and lets taps through.
/// </summary>
public class MediaTypeService : IMediaTypeService
{
	public ICameraController CreateCameraController(ICameraViewHost host) => new CameraOverlay();

	sealed class CameraOverlay : ContentView, ICameraController
	{
		public CameraOverlay() => InputTransparent = true;
	}
}
