using System.ComponentModel;
using LanmeLia.Helpers;
using LanmeLia.Helpers.Enums;

namespace LanmeLia.Models;

/// <summary>
/// The statuses a manager can give a refund; the descriptions are the server's status texts.
/// </summary>
public enum ERefundStatus
{
	[Description("Selecione")]
	None,
	[Description("Pendente")]
	Pending,
	[Description("Aprovado")]
	Approved,
	[Description("Recusado")]
	Refused,
	[Description("Pago")]
	Paid,
}

/// <summary>
/// A refund request as the server describes it, with what the detail page shows.
/// </summary>
public class RefundRequestModelForDetail
{
	public string Id { get; set; }
	public string UserId { get; set; }
	public string Name { get; set; }
	public string PhotoUri { get; set; }
	public DateTime RequestedAt { get; set; }
	public DateTime ExpenseDate { get; set; }
	public decimal Value { get; set; }
	public string RefundCategory { get; set; }
	public string Message { get; set; }
	public List<string> Attachments { get; set; } = new();
	public string Status { get; set; }
	public string DeniedMotive { get; set; }
	public DateTime? UpdatedAt { get; set; }
	public string ReceiptUri { get; set; }

	public bool DisplayUserProfile => !string.IsNullOrEmpty(Name);
	public bool DisplayCategory => !string.IsNullOrEmpty(RefundCategory);
	public bool HasComment => !string.IsNullOrWhiteSpace(Message);
	public bool HasNoComment => !HasComment;
	public bool HasAttachments => Attachments?.Count > 0;

	/// <summary>
	/// The attachments named "Anexo 1.pdf", "Anexo 2.jpg"... in the order sent.
	/// </summary>
	public IEnumerable<AttachmentInfo> RenamedAttachments => (Attachments ?? new()).Select((url, i) =>
	{
		var extension = Path.GetExtension(new Uri(url).AbsolutePath).ToLowerInvariant();
		return new AttachmentInfo
		{
			Url = url,
			FileName = $"Anexo {i + 1}{extension}",
			Icon = extension == ".pdf" ? "\uE415" : extension is ".jpg" or ".jpeg" or ".png" or ".bmp" ? "\uE3F4" : "\uE226",
		};
	});

	public string UserRefundStatusStr => Status;

	public Color RefundStatusColor => Utils.GetAppColor(Status switch
	{
		"Aprovado" or "Pago" => EAppColor.nLightGreen,
		"Recusado" => EAppColor.nMainRed,
		_ => EAppColor.nMainYellow,
	});

	public bool HasDenyReason => Status == "Recusado" && !string.IsNullOrEmpty(DeniedMotive);
	public bool HasUpdate => UpdatedAt != null;
	public string UpdatedStatusText => UpdatedAt?.ToString("dd/MM/yyyy HH:mm");
	public bool WasPaid => Status == "Pago";
	public bool DisplayReceipt => WasPaid && !string.IsNullOrEmpty(ReceiptUri);
}

/// <summary>
/// One attachment of a refund: the icon glyph for its type and the name shown.
/// </summary>
public class AttachmentInfo
{
	public string Icon { get; set; }
	public string FileName { get; set; }
	public string Url { get; set; }
}
