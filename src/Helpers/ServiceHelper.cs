/*
 * Resolves a registered service from the app's container and throws if none is registered.
 */
using Microsoft.Extensions.DependencyInjection;

namespace LanmeLia.Helpers;

public static class ServiceHelper
{
	public static T GetService<T>() => App.Services.GetRequiredService<T>();
}
