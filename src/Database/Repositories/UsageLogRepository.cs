using LanmeLia.Database.Entities;
using LanmeLia.Helpers;
using LanmeLia.Models;

namespace LanmeLia.Database.Repositories;

public static class UsageLogRepository
{
	/// <summary>
	/// Writes what the user did to the usage log, without waiting for the database.
	/// </summary>
	public static void LogAction(string action) =>
		AsyncHelper.FireAndForgetSafeAsync(() => DatabaseStorage.Database.InsertUsageLogAsync(new UsageLogEntity
		{
			Date = DateTime.Now,
			ActionName = action,
			CompanyName = Settings.DisplayUserCompanyName,
		}));
}
