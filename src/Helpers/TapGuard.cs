using System.Runtime.CompilerServices;

namespace LanmeLia.Helpers;

/// <summary>
/// Drops repeated taps on the same owner within a cooldown.
/// </summary>
public static class TapGuard
{
	static readonly ConditionalWeakTable<object, object> LastRun = new();

	public static async Task RunAsync(object owner, Func<Task> action, int cooldownMs)
	{
		var now = DateTime.UtcNow;
		if (LastRun.TryGetValue(owner, out var last) && (now - (DateTime)last).TotalMilliseconds < cooldownMs)
			return;
		LastRun.AddOrUpdate(owner, now);
		await action();
	}
}
