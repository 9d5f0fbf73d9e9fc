using System.Text;

namespace LanmeLia.Views.DayDetail;

/// <summary>
/// The day's clock-in receipt ("comprovante de registro de ponto") as the server issues it.
/// </summary>
public class ReceiptRoot
{
	public string Header { get; set; }
	public ReceiptPerson Employer { get; set; }
	public string Inpi { get; set; }
	public string Nsr { get; set; }
	public List<string> Punches { get; set; } = new();
	public IEnumerable<Tuple<int, string>> FormattedPunches => Punches.Select((punch, i) => Tuple.Create(i + 1, punch));
	public ReceiptPerson Employee { get; set; }
	public string Hash { get; set; }

	/// <summary>
	/// The receipt below its header as plain text, in the order the view shows it (the header is
	/// the share's title).
	/// </summary>
	public override string ToString()
	{
		var text = new StringBuilder()
			.AppendLine(Employer?.Name)
			.AppendLine($"CNPJ: {Employer?.Document}").AppendLine($"Endereço: {Employer?.Address}")
			.AppendLine($"Registro INPI: {Inpi}").AppendLine($"NSR: {Nsr}");
		foreach (var punch in FormattedPunches)
			text.AppendLine($"Ponto {punch.Item1}: {punch.Item2}");
		return text.AppendLine($"Colaborador: {Employee?.Name} ({Employee?.Document})").Append($"Hash: {Hash}").ToString();
	}
}

public class ReceiptPerson
{
	public string Name { get; set; }
	public string Document { get; set; }
	public string Address { get; set; }
}

public class ReceiptDay
{
}
