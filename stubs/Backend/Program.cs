// Stand-in for the app's server: entry point and BackendServer.Start, which builds, maps and starts it.
using Backend;
using Backend.Endpoints;

var url = "http://127.0.0.1:5080";
for (var i = 0; i < args.Length - 1; i++)
    if (args[i] == "--urls") url = args[i + 1];
var app = BackendServer.Start(url);
Console.WriteLine($"Backend listening on {string.Join(", ", app.Urls)}");
app.WaitForShutdown();

namespace Backend
{
    public static class BackendServer
    {
        /// <summary>Builds the server with a fresh store from seed.json, starts it on <paramref name="url"/> (port 0 picks a free one) and returns at once.</summary>
        public static WebApplication Start(string url)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions
            {
                ContentRootPath = AppContext.BaseDirectory,
                ApplicationName = typeof(BackendServer).Assembly.GetName().Name,
            });
            builder.WebHost.UseUrls(url);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.Services.AddSingleton(Backend.Store.FromSeed());

            var app = builder.Build();
            app.UseTokenAuth();
            app.MapAuth();
            app.MapHome();
            app.MapAbsenceRefundDocuments();
            app.MapDayDetail();
            app.MapTeamRequests();
            app.MapBenefits();
            app.MapPoints();
            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }

        /// <summary>The store this server instance works on (what the app sent is visible here).</summary>
        public static Store Store(this WebApplication app) => app.Services.GetRequiredService<Store>();

        /// <summary>The address the server really listens on, e.g. "http://127.0.0.1:41234".</summary>
        public static string BaseUrl(this WebApplication app) => app.Urls.First();
    }
}
