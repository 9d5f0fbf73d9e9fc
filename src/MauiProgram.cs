/*
 * Builds the MAUI app, logs only warnings and above, and registers services in the dependency
 * container. All registrations but one are singletons shared for the app's life. The database
 * entry returns the existing DatabaseStorage.Database instance, and the dialogs entry returns
 * UserDialogs.Instance. CardDetailsViewModel is transient, so each resolution creates a new one.
 */
using Acr.UserDialogs;
using CommunityToolkit.Maui.Core;
using LanmeLia.Helpers;
using LanmeLia.Helpers.Security;
using LanmeLia.Models;
using LanmeLia.Service;
using LanmeLia.Services;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace LanmeLia;

public static class MauiProgram
{
	public static MauiApp CreateMauiApp()
	{
		var builder = MauiApp.CreateBuilder();
		builder.UseMauiApp<App>();
		builder.Logging.SetMinimumLevel(LogLevel.Warning);

		builder.Services.AddSingleton<PelbeTecService>();
		builder.Services.AddSingleton<AuthService>();
		builder.Services.AddSingleton<IHttpClientService, HttpClientService>();
		builder.Services.AddSingleton<IDatabaseService>(_ => DatabaseStorage.Database);
		builder.Services.AddSingleton<IRegionSettingsService, RegionSettingsService>();
		builder.Services.AddSingleton(_ => UserDialogs.Instance);
		builder.Services.AddSingleton<IPopupService, PopupService>();
		builder.Services.AddSingleton<LanmeLia.Services.Interfaces.IMediaTypeService, MediaTypeService>();
		builder.Services.AddTransient<LanmeLia.ViewModels.Benefits.CardDetailsViewModel>();

		return builder.Build();
	}
}
