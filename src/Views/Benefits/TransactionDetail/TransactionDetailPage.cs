/*
 * Shows one statement entry's receipt. ApplyQueryAttributes stores the entry and picks a detail
 * view by its type, and that view binds to the page's derived properties. Each derived property
 * reads Extract when it is fetched, so they hold values only after the query has been applied.
 * Refused entries are struck through in gray, with sharing hidden and a refund hint shown.
 */
using System.Windows.Input;
using LanmeLia.Helpers;
using LanmeLia.Helpers.Enums;
using LanmeLia.Models;
using Microsoft.Maui.ApplicationModel.DataTransfer;

namespace LanmeLia.Views.Benefits.TransactionDetail;

/// <summary>
/// The receipt of one statement entry (query "Extract"), shown by the view for the entry's type.
/// The views bind to this page.
/// </summary>
public class TransactionDetailPage : ContentPage, IQueryAttributable
{
	public BenefitExtract Extract { get; private set; }

	public ICommand ShareCommand { get; }

	/// <summary>
	/// Types without a case here, such as "Purchase", use the entry's own title.
	/// </summary>
	public string TransactionTitle => Extract.ExtractType switch
	{
		"Deposit" => "Depósito recebido",
		"Pix" => $"Pix para {Extract.ReceivingUserName}",
		"Received" => "Transferência recebida",
		"Spent" => "Transferência enviada",
		"Transfer" => "Transferência entre benefícios",
		"Savings" => "Saldo guardado",
		"Withdraw" => "Saque",
		"Rescue" => "Saldo resgatado",
		_ => Extract.Title,
	};

	public bool IsRefund => Extract.Refused;
	public TextDecorations RefundDecorations => IsRefund ? TextDecorations.Strikethrough : TextDecorations.None;
	public Color ValueColor => IsRefund ? Utils.GetAppColor(EAppColor.nMediumGray) : Extract.TransferValueColor;
	public bool ShowShare => !IsRefund;
	public bool ShowRefundHint => IsRefund;
	public ExtractDetails Details => Extract.Details;
	public string WithdrawDescription => $"Sacado em {Extract.Establishment}";

	/// <summary>
	/// The receipt as text, as the share sheet gets it.
	/// </summary>
	public string ReceiptText =>
		$"{TransactionTitle}\n{Extract.Title}\n{Extract.FormattedDate} {Extract.FormattedTime}\n{Extract.FinalValue}\nOperação: {Extract.OperationId}";

	public TransactionDetailPage()
	{
		Title = "Detalhes da transação";
		// The command builds the receipt text when it runs, so it uses the entry the page holds at
		// that moment.
		ShareCommand = new Command(async () =>
			await Share.Default.RequestAsync(new ShareTextRequest { Title = TransactionTitle, Text = ReceiptText }));
		BindingContext = this;
	}

	public void ApplyQueryAttributes(IDictionary<string, object> query)
	{
		if (!query.TryGetValue("Extract", out var extract))
			return;
		Extract = (BenefitExtract)extract;
		OnPropertyChanged(nameof(Extract));
		// Extract is set before the view is built, so the new view's bindings read this entry.
		// "Default" gets the full view only when there is a sender name; without one it falls to
		// DefaultTransactionDetailView, like unknown types.
		View view = Extract.ExtractType switch
		{
			"Deposit" => new DepositTransactionDetailView(),
			"Purchase" => new PurchaseTransactionDetailView(),
			"Pix" => new PixTransactionDetailView(),
			"Received" => new ReceivedTransactionDetailView(),
			"Spent" => new SpentTransactionDetailView(),
			"Transfer" => new TransferTransactionDetailView(),
			"Savings" => new SavingsTransactionDetailView(),
			"Withdraw" => new WithdrawTransactionDetailView(),
			"Rescue" => new RescueTransactionDetailView(),
			"Default" when !string.IsNullOrEmpty(Extract.SendingUserName) => new TransactionDetailView(),
			_ => new DefaultTransactionDetailView(),
		};
		Content = new ScrollView { Content = view };
	}
}
