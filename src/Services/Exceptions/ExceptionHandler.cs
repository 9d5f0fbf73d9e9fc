namespace LanmeLia.Services.Exceptions;

/// <summary>
/// Shows a failed call's message on the page that is in front.
/// </summary>
public static class ExceptionHandler
{
	public static Page View { get; set; }

	public static Task Handle(Exception ex) =>
		(View ?? Shell.Current).DisplayAlert("Erro", ex.Message, "OK");
}
