using System.Diagnostics;

namespace LanmeLia.Helpers;

public static class AsyncHelper
{
	/// <summary>
	/// Starts the work without awaiting it; a fault goes to onError, or to the debug log.
	/// </summary>
	public static async void FireAndForgetSafeAsync(Func<Task> action, Action<Exception> onError = null)
	{
		try
		{
			await action();
		}
		catch (Exception ex)
		{
			if (onError != null)
				onError(ex);
			else
				Debug.WriteLine(ex);
		}
	}
}
