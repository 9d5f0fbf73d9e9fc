namespace LanmeLia.Views.General;

/// <summary>
/// Full-screen camera over the page: hidden until ShowAsync, which takes one photo with the
/// device camera and hides again.
/// </summary>
public class PelbeTecCameraView : ContentView, ICameraController
{
	public PelbeTecCameraView()
	{
		IsVisible = false;
		BackgroundColor = Colors.Black;
	}

	public async Task<byte[]?> ShowAsync()
	{
		IsVisible = true;
		try
		{
			return await Components.PelbeTecPickerSheet.CapturePhoto();
		}
		finally
		{
			IsVisible = false;
		}
	}
}
