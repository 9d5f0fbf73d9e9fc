using LanmeLia.Helpers;
using LanmeLia.Helpers.Enums;
using LanmeLia.Models;

namespace LanmeLia.Views.Shared;

/// <summary>
/// An invitation to sign a document, with everyone who signs it.
/// </summary>
public class Invite
{
	public string Id { get; set; }
	public string DocumentName { get; set; }
	public string Description { get; set; }
	public DateTime SentAt { get; set; }
	public List<InviteSigner> Signers { get; set; } = new();
}

/// <summary>
/// One signer of a document: who, as what, and whether they have signed.
/// </summary>
public class InviteSigner
{
	public User User { get; set; }
	public string Attribution { get; set; }
	public string Status { get; set; }
	public DateTime? SignedAt { get; set; }

	public string IsSelfText => User?.Id == Settings.DisplayUserId ? "(Você) " : "";

	public string FormattedStatus => Status == "Assinado" && SignedAt != null ? $"Assinado em {SignedAt:dd/MM/yyyy}" : Status;

	public Color StatusColor => Utils.GetAppColor(Status switch
	{
		"Assinado" => EAppColor.nLightGreen,
		"Recusado" => EAppColor.nMainRed,
		_ => EAppColor.nMainYellow,
	});
}
