/*
 * Opens the app's one local database file, lanmelia.db3, lazily on first use of Database.
 */
using LanmeLia.Database;

namespace LanmeLia.Models;

public static class DatabaseStorage
{
	static readonly Lazy<LocalDatabase> database = new(() => new LocalDatabase(Path.Combine(FileSystem.AppDataDirectory, "lanmelia.db3")));

	public static LocalDatabase Database => database.Value;
}
