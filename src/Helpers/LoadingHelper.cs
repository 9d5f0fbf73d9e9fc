using Acr.UserDialogs;

namespace LanmeLia.Helpers;

public static class LoadingHelper
{
	/// <summary>
	/// Shows the busy overlay until the result is disposed.
	/// </summary>
	public static IDisposable Loading(string title = "Carregando...")
	{
		UserDialogs.Instance.ShowLoading(title);
		return new Hide();
	}

	sealed class Hide : IDisposable
	{
		public void Dispose() => UserDialogs.Instance.HideLoading();
	}
}
