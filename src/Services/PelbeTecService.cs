using LanmeLia.Models;

namespace LanmeLia.Services;

/// <summary>
/// Holds the signed-in user as the server describes it.
/// </summary>
public class PelbeTecService
{
	public User LoggedUser { get; set; }
}
