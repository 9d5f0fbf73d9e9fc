namespace LanmeLia.Helpers;

/// <summary>
/// A page that reloads its data when the page above it closes.
/// </summary>
public interface IReloadable
{
	Task Reload();
}

public static class ShellExtensions
{
	public static async Task PopAsyncAndReload(this Shell shell)
	{
		await shell.GoToAsync("..");
		if (shell.CurrentPage is IReloadable page)
			await page.Reload();
	}
}
