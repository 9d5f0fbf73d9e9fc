/*
 * Wraps one SQLite connection to the file at the given path and creates the usage-log and point
 * tables on the first call that needs the database. Every query goes through Connection, which
 * first awaits that creation.
 */
using LanmeLia.Database.Entities;
using LanmeLia.Helpers;
using SQLite;

namespace LanmeLia.Database;

/// <summary>
/// The phone's SQLite database in the app data folder.
/// </summary>
public class LocalDatabase : IDatabaseService
{
	readonly SQLiteAsyncConnection connection;
	/// <summary>
	/// Lazy holds a single table-creation task, so concurrent first callers await the same creation
	/// instead of starting it twice.
	/// </summary>
	readonly Lazy<Task> created;

	public LocalDatabase(string path)
	{
		connection = new SQLiteAsyncConnection(path);
		created = new Lazy<Task>(() => connection.CreateTablesAsync<UsageLogEntity, PointEntity>());
	}

	public async Task<SQLiteAsyncConnection> Connection()
	{
		await created.Value;
		return connection;
	}

	public Task<bool> ExistLastEnterAsync() => ExistTodayAsync(true);

	public Task<bool> ExistLastExitAsync() => ExistTodayAsync(false);

	async Task<bool> ExistTodayAsync(bool entry)
	{
		var db = await Connection();
		var today = DateTime.Today;
		// Today is the half-open range from local midnight to the next midnight, so a point at
		// exactly midnight counts only for the new day.
		var tomorrow = today.AddDays(1);
		return await db.Table<PointEntity>().Where(p => p.IsEntry == entry && p.Date >= today && p.Date < tomorrow).CountAsync() > 0;
	}

	public async Task InsertUsageLogAsync(UsageLogEntity entry) => await (await Connection()).InsertAsync(entry);

	/// <summary>
	/// The usage log, newest first.
	/// </summary>
	public async Task<List<UsageLogEntity>> GetUsageLogsAsync() =>
		await (await Connection()).Table<UsageLogEntity>().OrderByDescending(l => l.Date).ToListAsync();

	/// <summary>
	/// The points the server does not have yet, oldest first.
	/// </summary>
	public async Task<List<PointEntity>> GetPendingPointsAsync() =>
		await (await Connection()).Table<PointEntity>().Where(p => !p.Synced).OrderBy(p => p.Date).ToListAsync();

	public async Task UpdatePointAsync(PointEntity point) => await (await Connection()).UpdateAsync(point);
}
