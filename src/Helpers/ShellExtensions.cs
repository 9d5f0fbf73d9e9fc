/*
 * Navigates back one level in the Shell stack using the relative route "..".
 */
namespace LanmeLia.Helpers;

public static class ShellExtensions
{
	public static async Task PopAsyncAndReload(this Shell shell)
	{
		await shell.GoToAsync("..");
	}
}
