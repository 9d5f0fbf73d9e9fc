/*
 * Tests the usage log, point synchronisation and out-of-area points, working on the phone's local
 * database and the fake server. EmptyDatabase clears usage logs and points first so counts start
 * from zero. Logs reads the usage logs back through the same database helper the app uses. The
 * last test builds SyncHistoryGroup and SyncHistoryData objects directly to pin their colours and
 * texts without any screen.
 */
using LanmeLia.Components;
using LanmeLia.Database.Entities;
using LanmeLia.Database.Repositories;
using LanmeLia.Helpers;
using LanmeLia.Helpers.Enums;
using LanmeLia.Models;
using LanmeLia.Views.Logging;
using LanmeLia.Views.OutOfBoundsRegister;
using PhoneStandIn;
using SQLite;

namespace LanmeLia.Tests;

public class UsageLogTests : IClassFixture<AppFixture>
{
	readonly AppFixture app;

	public UsageLogTests(AppFixture fixture)
	{
		app = fixture;
	}

	/// <summary>
	/// Shorthand for the app colours the assertions compare against.
	/// </summary>
	static Color Blue => Utils.GetAppColor(EAppColor.nMainBlue);
	static Color Red => Utils.GetAppColor(EAppColor.nMainRed);
	static Color Green => Utils.GetAppColor(EAppColor.nLightGreen);

	static async Task<SQLiteAsyncConnection> EmptyDatabase()
	{
		var db = await DatabaseStorage.Database.Connection();
		await db.DeleteAllAsync<UsageLogEntity>();
		await db.DeleteAllAsync<PointEntity>();
		return db;
	}

	static Task<List<UsageLogEntity>> Logs() => DatabaseStorage.Database.GetUsageLogsAsync();

	[Fact]
	public async Task Usage_log_shows_actions_and_point_syncs_newest_first_grouped_by_day()
	{
		var db = await EmptyDatabase();
		// A sync entry from yesterday that the server refused, with a duration of 1999 ms.
		await db.InsertAsync(new UsageLogEntity { Date = DateTime.Today.AddDays(-1).AddHours(9), ActionName = "Envio do ponto de 12/12/2026 08:00", IsSync = true, Status = ELogPointStatus.BadRequest, IsConnected = true, DurationMs = 1999, Notes = "Recusado" });
		UsageLogRepository.LogAction("Solicitou comprovante de ponto do dia 09/12/2026");
		// LogAction is not awaited, so the loop polls up to 50 times, 20 ms apart, until both
		// entries exist.
		for (var i = 0; i < 50 && (await Logs()).Count < 2; i++)
			await Task.Delay(20);

		app.GoTo("UsageLogPage");
		var screen = Screen.Render();
		// Newest first, so today's action comes above yesterday's sync.
		Assert.True(screen.IndexOf("Solicitou comprovante") < screen.IndexOf("Envio do ponto"));
		Assert.Contains("Recusado pelo servidor", screen);
		Assert.Contains("1999 ms - 1s", screen);
		Assert.Equal(1, screen.Split("Conexão:").Length - 1); // only the point entry has the point card
		var groups = ((UsageLogPage)Screen.CurrentPage).Groups;
		// One group per day, today first; today's is blue, and yesterday's, holding the refused
		// sync, is red.
		Assert.Equal(new[] { DateTime.Today, DateTime.Today.AddDays(-1) }, groups.Select(g => g.Key.PointDate));
		Assert.Equal(new[] { Blue, Red }, groups.Select(g => g.Key.BorderColor));
	}

	[Fact]
	public async Task Pending_point_is_sent_stored_and_logged_and_a_refused_one_stays()
	{
		var db = await EmptyDatabase();
		var sent = new PointEntity { Date = DateTime.Today.AddDays(-1).AddHours(8), IsEntry = true };
		await db.InsertAsync(sent);
		// A second point stamped two days ahead, which the server refuses.
		await db.InsertAsync(new PointEntity { Date = DateTime.Now.AddDays(2) });
		app.SignInAsEmployee();
		app.GoTo("SyncPointsPage");

		// Row 1 is the point from yesterday, which the server accepts and stores.
		Screen.Tap("1");
		var stored = Assert.Single(app.Store.Items("points"));
		Assert.Equal("u2", (string)stored["userId"]);
		Assert.Equal("Entrada", (string)stored["type"]);
		var ok = Assert.Single(await Logs());
		// The success log links to the stored point's id and records the connection as up.
		Assert.Equal((ELogPointStatus.Sucess, (string)stored["id"], true), (ok.Status, ok.ObjectId, ok.IsConnected));
		Assert.True((await db.FindAsync<PointEntity>(sent.Id)).Synced);
		// Only the future point is left pending on the page.
		Assert.Single(((Views.SyncPoints.SyncPointsPage)Screen.CurrentPage).Points);

		Screen.Tap("1");
		var refused = (await Logs()).First(l => l.Id != ok.Id);
		// The refused point is logged with the server's message, stays out of the store and stays
		// pending.
		Assert.Equal((ELogPointStatus.BadRequest, "O ponto não pode ser registrado no futuro."), (refused.Status, refused.Notes));
		Assert.Single(app.Store.Items("points"));
		Assert.Single(((Views.SyncPoints.SyncPointsPage)Screen.CurrentPage).Points);
	}

	[Fact]
	public async Task Pending_point_sent_without_a_server_is_logged_offline()
	{
		var db = await EmptyDatabase();
		await db.InsertAsync(new PointEntity { Date = DateTime.Today });
		app.SignInAsEmployee();
		app.GoTo("SyncPointsPage");
		var api = Settings.DisplayUrlApi;
		try
		{
			// Points the API at a local address where the test expects the connection to fail;
			// restored in finally so later tests reach the server again.
			Settings.DisplayUrlApi = "http://127.0.0.1:9/api/";
			Screen.Tap("1");
		}
		finally
		{
			Settings.DisplayUrlApi = api;
		}
		var log = Assert.Single(await Logs());
		Assert.Equal((ELogPointStatus.ConnectionError, false, "Offline"), (log.Status, log.IsConnected, log.ConnectionStatus));
		// The point stays pending after the failed send.
		Assert.Single(await DatabaseStorage.Database.GetPendingPointsAsync());
	}

	[Fact]
	public void Out_of_area_points_of_the_team_open_on_the_map()
	{
		app.SignInAsManager();
		app.GoTo("OutOfBoundsRegisterPage");
		var screen = Screen.Render();
		// The team's points appear in a fixed order, each with its area, time and distance outside
		// it.
		Assert.True(screen.IndexOf("Bruno Lima") < screen.IndexOf("Ana Souza"));
		Assert.Contains("Área: Sede Paulista", screen);
		Assert.Contains("11/12/2026 13:02:45", screen);
		Assert.Contains("463 m fora da área", screen);
		Assert.Contains("595 m fora da área", screen);

		Screen.Tap("1");
		// Tapping a row logs the map request with the point's coordinates and the member's name.
		Assert.Equal("[map] -23.5588,-46.6612 Bruno Lima", Phone.Log[^1]);

		var point = ((OutOfBoundsRegisterPage)Screen.CurrentPage).Points[0];
		var button = Phone.Run(() =>
		{
			// With ShowButton false, the cell's single IconButton is hidden.
			var cell = new OutOfBoundsPointCell { BindingContext = point, ShowButton = false };
			return cell.GetVisualTreeDescendants().OfType<IconButton>().Single();
		});
		Assert.False(button.IsVisible);

		app.SignInAsEmployee();
		app.GoTo("OutOfBoundsRegisterPage");
		// An employee has no team points, so the empty message shows.
		Assert.Contains("Nenhum ponto fora da área.", Screen.Render());
	}

	[Fact]
	public void Sync_history_colours_and_texts_follow_status_kind_and_connection()
	{
		// Builds a day group of non-point updates with the given statuses.
		SyncHistoryGroup Group(params ELogPointStatus[] statuses)
		{
			var group = new SyncHistoryGroup(DateTime.Today);
			group.Updates.AddRange(statuses.Select(s => new SyncHistoryData { IsPoint = false, Status = s }));
			return group;
		}
		// Group colour in these cases: with a success it is green, a bad request with a connection
		// error is red, and connection errors alone or no updates leave it blue.
		Assert.Equal(Green, Group(ELogPointStatus.BadRequest, ELogPointStatus.Sucess).BorderColor);
		Assert.Equal(Red, Group(ELogPointStatus.BadRequest, ELogPointStatus.ConnectionError).BorderColor);
		Assert.Equal(Blue, Group(ELogPointStatus.ConnectionError).BorderColor);
		Assert.Equal(Blue, Group().BorderColor);

		// Item colour: a stub is medium gray, a point item is blue even when refused, and a
		// non-point item is red on a connection error and green with the default status.
		Assert.Equal(Utils.GetAppColor(EAppColor.nMediumGray), new SyncHistoryData { IsStub = true, IsPoint = false }.BorderColor);
		Assert.Equal(Blue, new SyncHistoryData { Status = ELogPointStatus.BadRequest }.BorderColor);
		Assert.Equal(Red, new SyncHistoryData { IsPoint = false, Status = ELogPointStatus.ConnectionError }.BorderColor);
		Assert.Equal(Green, new SyncHistoryData { IsPoint = false }.BorderColor);

		var sync = new SyncHistoryData { IsPoint = false, Duration = 1999, Status = ELogPointStatus.BadRequest };
		// 1999 ms shows as 1s, so the seconds part drops the fraction; a non-point item labels its
		// date as the sync date.
		Assert.Equal(("1999 ms - 1s", "Data da sincronização: ", "Recusado pelo servidor"), (sync.DurationDescription, sync.DateDescription, sync.StatusDescription));
		Assert.Equal(("Offline", Red), (sync.ConnectionDescription, sync.ConnectionColor));
		// With IsPoint unset the date label is the point one, and a connected item reads Online in
		// green.
		Assert.Equal(("Data do ponto: ", "Online", Green), (new SyncHistoryData().DateDescription, new SyncHistoryData { IsConnected = true }.ConnectionDescription, new SyncHistoryData { IsConnected = true }.ConnectionColor));
	}
}
