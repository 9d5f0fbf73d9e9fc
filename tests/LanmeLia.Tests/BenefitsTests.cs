using System.Globalization;
using LanmeLia.Components;
using LanmeLia.Models;
using LanmeLia.Views.Benefits;
using LanmeLia.Views.Benefits.PixTransfer;
using LanmeLia.Views.Benefits.TransactionDetail;
using LanmeLia.Views.Benefits.Transfer;
using PhoneStandIn;
using Statement = LanmeLia.Views.Benefits.ExtractPage.ExtractPage;

namespace LanmeLia.Tests;

public class BenefitsTests : IClassFixture<AppFixture>, IDisposable
{
	readonly AppFixture app;
	/// <summary>
	/// The default culture in force before the test, which may be null; Dispose puts it back so the
	/// pt-BR setting does not leak into other test classes.
	/// </summary>
	readonly CultureInfo culture = CultureInfo.DefaultThreadCurrentCulture;

	public BenefitsTests(AppFixture fixture)
	{
		// The phone is Brazilian: amounts are typed and shown as 1.234,56.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.GetCultureInfo("pt-BR");
		app = fixture;
		app.SignInAsEmployee();
	}

	public void Dispose() => CultureInfo.DefaultThreadCurrentCulture = culture;

	/// <summary>
	/// Reads the balance straight from the server's store, not from the app, so it checks what was
	/// really saved; the cast needs the stored value to be a boxed double.
	/// </summary>
	double Balance(string bagId) => (double)app.Store.Find("bags", bagId)["balance"];

	/// <summary>Ana's bags: 0 Alimentação (b4), 1 Refeição (b5), 2 Cultura (b6, not flexible).</summary>
	Statement OpenStatement(int bagIndex)
	{
		// The statement page picks the bag by its position in the signed-in user's list, as listed
		// in the summary above.
		app.GoTo("ExtractPage", new Dictionary<string, object> { ["BagIndex"] = bagIndex });
		return Assert.IsType<Statement>(Screen.CurrentPage);
	}

	[Fact]
	public void Wallet_lists_the_bags_and_a_bag_opens_its_statement_from_the_server()
	{
		app.GoTo(nameof(WalletPage));
		// N2 under pt-BR groups with dots and uses a comma for decimals, e.g. 1234.5 gives
		// "1.234,50", matching the app's own formatting.
		Assert.Contains($"Refeição   R$ {Balance("b5"):N2}", Screen.Render());
		Screen.Tap("Alimentação");
		var statement = Screen.Render();
		Assert.IsType<Statement>(Screen.CurrentPage);
		Assert.Contains($"Saldo: {Balance("b4"):C2}", statement);
		Assert.Contains("Padaria Pão Quente", statement);
		Assert.Contains("terça-feira, 08/12/2026", statement);
		Screen.Tap("Onde posso usar?");
		Assert.Contains("Use o saldo de Alimentação nos estabelecimentos credenciados", Screen.Render());
	}

	[Fact]
	public void Statement_search_type_flags_and_custom_range_follow_the_filter_rules()
	{
		var page = OpenStatement(0);
		Phone.Run(() =>
		{
			page.SearchText = "PADARIA";
			// An upper-case query still finds the bakery entry, so the search ignores case; only
			// the matching groups remain.
			Assert.Equal(["1_1_-34,6", "08/12/2026"], page.DisplayExtracts.Select(g => g.GroupTitle));
			page.SearchText = "";

			page.ToggleFilter.Execute("Deposit");
			Assert.All(page.DisplayExtracts[0], e => Assert.Equal("Deposit", e.Type));
			// Turning on Spend while Deposit is on turns Deposit off, so only one type flag holds
			// at a time, and the spend filter also lets Payment entries through.
			page.ToggleFilter.Execute("Spend");
			Assert.False(page.FilterShowDeposits);
			Assert.True(page.OnlySpends);
			Assert.Equal(["Spend", "Spend", "Payment"], page.DisplayExtracts[0].Select(e => e.Type).OrderByDescending(t => t));
			// Toggling the active type again clears it and the full statement returns.
			page.ToggleFilter.Execute("Spend");
			Assert.Equal(page.CurrentBag.Extract.Count, page.DisplayExtracts[0].Count);

			page.StartDate = new DateTime(2026, 12, 8);
			page.EndDate = new DateTime(2026, 12, 10);
			// Dates alone change nothing until the period choice is switched to the custom range
			// on the next line.
			Assert.Equal(page.CurrentBag.Extract.Count, page.DisplayExtracts[0].Count);
			page.SelectedFilter = "Personalizado";
			Assert.Equal(["OP1004", "OP1005", "OP1006"], page.DisplayExtracts[0].Select(e => e.OperationId).Order());

			// A type flag switches the period to the last 30 days, and clearing it restores the
			// period saved before, "Personalizado" here.
			page.ToggleFilter.Execute("Transfer");
			Assert.Equal("Últimos 30 dias", page.SelectedFilter);
			Assert.All(page.DisplayExtracts[0], e => Assert.Contains(e.Type, new[] { "Transfer", "BalanceRelease" }));
			page.ToggleFilter.Execute("Transfer");
			Assert.Equal("Personalizado", page.SelectedFilter);
			// Switching from one type to another keeps the period saved by the first.
			page.ToggleFilter.Execute("Deposit");
			page.ToggleFilter.Execute("Spend");
			page.ToggleFilter.Execute("Spend");
			Assert.Equal("Personalizado", page.SelectedFilter);
		});

		// Each period applied through the sheet shows its own entries.
		Screen.Tap("nav_filter");
		Screen.Tap("Últimos 30 dias");
		// The dates are set on the page directly rather than through the date fields, then applied
		// by the button.
		Phone.Run(() => { page.StartDate = new DateTime(2026, 12, 5); page.EndDate = new DateTime(2026, 12, 10); });
		Screen.Tap("Aplicar filtro");
		Assert.Contains("Empório Central", Screen.Render());
		// After a custom range is applied, the control that was tapped shows the range as its
		// text, and tapping it opens the filter again.
		Screen.Tap("05/12/2026 - 10/12/2026");
		Phone.Run(() => { page.StartDate = new DateTime(2026, 12, 1); page.EndDate = new DateTime(2026, 12, 3); });
		Screen.Tap("Aplicar filtro");
		var shown = Screen.Render();
		Assert.Contains("Supermercado Bom Preço", shown);
		Assert.DoesNotContain("Empório Central", shown);
	}

	[Fact]
	public void A_statement_entry_opens_the_receipt_for_its_type_and_shares_it()
	{
		var page = OpenStatement(0);
		Screen.Tap("Padaria Pão Quente");
		var receipt = Screen.Render();
		Assert.Contains("Pix para Padaria Pão Quente", receipt);
		Assert.Contains("Pago com Pix", receipt);
		Screen.Tap("Compartilhar");
		// Sharing writes a "[share]" line to the phone log; the last entry holds the receipt text.
		Assert.StartsWith("[share] Pix para Padaria Pão Quente", Phone.Log[^1]);
		Assert.Contains("- R$ 34,60", Phone.Log[^1]);

		var expected = new Dictionary<string, Type>
		{
			["OP1001"] = typeof(DepositTransactionDetailView), ["OP1002"] = typeof(PurchaseTransactionDetailView),
			["OP1004"] = typeof(PixTransactionDetailView), ["OP1005"] = typeof(TransferTransactionDetailView),
			["OP1006"] = typeof(ReceivedTransactionDetailView), ["OP1007"] = typeof(RescueTransactionDetailView),
			["OP1008"] = typeof(SavingsTransactionDetailView), ["OP1009"] = typeof(WithdrawTransactionDetailView),
			["OP1016"] = typeof(TransactionDetailView),
		};
		// Hand-built entries cover cases missing from the bag: an outgoing transfer and a type the
		// page does not know.
		var sent = new BenefitExtract { Type = "Transfer", SendingUserName = "Ana Souza", ReceivingUserName = "Bruno Lima", Price = -5 };
		var other = new BenefitExtract { Type = "Cashback", Service = "Cashback", Price = 3 };
		Phone.Run(() =>
		{
			// Builds a detail page outside navigation, passes the entry the way the route query
			// would, and returns the view the page placed inside its ScrollView.
			View Shown(BenefitExtract extract)
			{
				var detail = new TransactionDetailPage();
				detail.ApplyQueryAttributes(new Dictionary<string, object> { ["Extract"] = extract });
				return ((ScrollView)detail.Content).Content;
			}
			foreach (var entry in page.CurrentBag.Extract.Where(e => expected.ContainsKey(e.OperationId)))
				Assert.IsType(expected[entry.OperationId], Shown(entry));
			Assert.IsType<SpentTransactionDetailView>(Shown(sent));
			Assert.IsType<DefaultTransactionDetailView>(Shown(other));
		});

		Screen.Back();
		Screen.Tap("Empório Central");
		var refused = Assert.IsType<TransactionDetailPage>(Screen.CurrentPage);
		// A refused card purchase shows the refund hint and hides sharing.
		Assert.True(refused.IsRefund && refused.ShowRefundHint && !refused.ShowShare);
		Assert.Contains("Recusada Cartão **** 4821", Screen.Render());

		Screen.Back();
		Screen.Tap("Saldo guardado");
		Assert.DoesNotContain("+ R$ 40,00", Screen.Render());
	}

	[Fact]
	public void Card_details_show_the_card_its_categories_and_dependents_and_open_details()
	{
		app.GoTo(nameof(WalletPage));
		Screen.Tap("Cartão Benefícios");
		var card = Screen.Render();
		// Texts inside one tappable thing are joined with " | ", so this is the card's labels in
		// their order.
		Assert.Contains("ANA SOUZA | **** **** **** 4821 | Status | Ativo | Validade | 12/2029", card);
		Assert.Contains("Refeição em restaurantes", card);
		Assert.Contains("Carla Souza · Cônjuge", card);
		Screen.Tap("Detalhes");
		Assert.IsType<DetailsPage>(Screen.CurrentPage);
		Assert.Contains("Refeição em restaurantes: 80 pontos", Screen.Render());
	}

	[Fact]
	public void Pix_checks_the_key_then_sends_the_amount_with_the_card_password()
	{
		var before = Balance("b5");
		OpenStatement(1);
		Screen.Tap("Transferir Saldo");
		Screen.Tap("Pix Copia e Cola");
		// "1" is the thing numbered 1 on the screen, counting tappable and typeable things
		// together, so it must be the key field.
		Screen.Type("1", "ninguem@pix.test");
		// Dismisses the error alert that the failed key check raises; Phone.Alerts records each
		// alert as "title: message".
		Phone.Answers.Enqueue("OK");
		Screen.Tap("Próximo");
		Assert.Equal("Pix: Chave Pix não encontrada", Phone.Alerts[^1]);
		var pix = Assert.IsType<PixTransferPage>(Screen.CurrentPage);
		// After the failed check the page keeps the copy-and-paste view instead of moving on.
		Assert.IsType<PixCopyPasteView>(Phone.Run(() => pix.Content));

		Screen.Type("1", "padaria@pix.test");
		Screen.Tap("Próximo");
		Assert.IsType<PixAmountView>(Phone.Run(() => pix.Content));
		Screen.Type("1", "25,00");
		Screen.Tap("Confirmar");
		var overview = AppFixture.WaitFor("Valor da transferência: R$ 25,00");
		Assert.Contains("Valor da transferência: R$ 25,00", overview);
		Assert.Contains("Instituição: Banco Exemplo S.A.", overview);
		Assert.Contains("Para: Padaria Pão Quente Ltda", overview);
		Assert.Contains("Documento: 11.222.333/0001-**", overview);

		// The password of Ana's other card (Cultura) does not pay from the Refeição bag.
		Phone.Answers.Enqueue("5678");
		// The second answer dismisses the error alert that follows the wrong password.
		Phone.Answers.Enqueue("OK");
		Screen.Tap("Transferir");
		Assert.Equal("Pix: Senha do cartão incorreta", Phone.Alerts[^1]);
		// The correct password for the Refeição card, then "OK" for the success alert.
		Phone.Answers.Enqueue("1234");
		Phone.Answers.Enqueue("OK");
		Screen.Tap("Transferir");
		// The last argument compares to two decimal places, so floating-point rounding of the
		// balance does not fail the test.
		Assert.Equal(before - 25, Balance("b5"), 2);
		Assert.Contains(app.Store.Items("statements"), s => (string)s["bagId"] == "b5" && (string)s["type"] == "Payment" && (double)s["price"] == -25);
		Assert.Contains($"Saldo: {before - 25:C2}", Screen.Render());
	}

	[Fact]
	public void Pix_amount_shifts_typed_digits_in_caps_at_the_balance_and_zero_gets_its_own_answer()
	{
		OpenStatement(1);
		Screen.Tap("Transferir Saldo");
		Screen.Tap("Pix Copia e Cola");
		Screen.Type("1", "padaria@pix.test");
		Screen.Tap("Próximo");
		var pix = Assert.IsType<PixTransferPage>(Screen.CurrentPage);
		var entry = Phone.Run(() => ((PixAmountView)pix.Content).FindByName<CleanEntry>("entry"));
		string Typed(string text)
		{
			// Sets the text as a single change, waits for the app's text handler to rewrite it,
			// then reads back what the field shows.
			Phone.Run(() => entry.Text = text);
			Phone.WaitIdle();
			return Phone.Run(() => entry.Text);
		}
		// The typed digits act as a cents mask: "0,005" gives the digits 0005, which read as 0,05;
		// "12,345" gives 12345 and 123,45; "123,4" gives 1234 and 12,34.
		Assert.Equal("0,05", Typed("0,005"));
		Assert.Equal("123,45", Typed("12,345"));
		Assert.Equal("12,34", Typed("123,4"));
		Assert.Equal(12.34, pix.TransferValue, 2);
		// 99999 would be 999,99, more than the bag holds, so the field is capped at MaxValue and
		// shows it with N2.
		Assert.Equal(pix.MaxValue.ToString("N2"), Typed("99999"));
		Assert.Equal(pix.MaxValue, pix.TransferValue);

		// Zero gets through the amount screen and the overview; it is refused only when the
		// transfer is sent.
		Assert.Equal("0,00", Typed("0,00"));
		Screen.Tap("Confirmar");
		AppFixture.WaitFor("Valor da transferência: R$ 0,00");
		Phone.Answers.Enqueue("1234");
		Phone.Answers.Enqueue("OK");
		Screen.Tap("Transferir");
		Assert.Equal("Pix: O valor deve ser maior que zero", Phone.Alerts[^1]);
	}

	[Fact]
	public void Transfer_to_a_colleague_by_CPF_moves_the_balance_and_both_statements_show_it()
	{
		var (mine, hers) = (Balance("b5"), Balance("b8"));
		OpenStatement(1);
		Screen.Tap("Transferir Saldo");
		Screen.Tap("Transferir para um colega");
		var transfer = Assert.IsType<BenefitTransfer>(Screen.CurrentPage);
		// Cultura is not a flexible bag: choosing it records b6 but keeps the source view instead
		// of moving on.
		Screen.Tap("Cultura");
		Assert.Equal("b6", transfer.SelectedId);
		Assert.IsType<TransferSourceView>(Phone.Run(() => transfer.Content));

		Screen.Tap("Refeição");
		// Continuing stays disabled until a CPF is entered.
		Assert.Contains("\"Continuar\" (disabled)", Screen.Render());
		Screen.Type("1", "12345678909");
		Assert.True(transfer.EnableCPFButton);
		Screen.Tap("Continuar");
		Assert.Contains("De Refeição (R$ " + mine.ToString("N2") + ") para Bruno Lima", Screen.Render());
		// A whole number with no decimals is accepted as the amount.
		Screen.Type("1", "30");
		Phone.Answers.Enqueue("OK");
		Screen.Tap("Transferir");

		Assert.Equal(mine - 30, Balance("b5"), 2);
		Assert.Equal(hers + 30, Balance("b8"), 2);
		// One transfer writes two statement entries with the same names: -30 in the sender's bag
		// b5 and +30 in the receiver's bag b8.
		var entries = app.Store.Items("statements").Where(s => (string)s["receivingUserName"] == "Bruno Lima" && (string)s["sendingUserName"] == "Ana Souza").ToList();
		Assert.Equal([-30d, 30d], entries.Select(s => (double)s["price"]).Order());
		Assert.Equal(["b5", "b8"], entries.Select(s => (string)s["bagId"]).Order());
		Assert.Contains($"Saldo: {mine - 30:C2}", Screen.Render());
	}

	[Fact]
	public void Transfer_between_own_categories_moves_the_balance_into_the_statement_bag()
	{
		var (food, meal) = (Balance("b4"), Balance("b5"));
		OpenStatement(1);
		Screen.Tap("Transferir Saldo");
		Screen.Tap("Transferir entre benefícios");
		// The list of categories to move from leaves out the statement's own bag.
		Assert.DoesNotContain("Refeição", Screen.Render());
		Screen.Tap("Alimentação");
		// Text that is not a number shows an inline message on the page, with no alert to answer.
		Screen.Type("1", "abc");
		Screen.Tap("Transferir");
		Assert.Contains("Informe um valor maior que zero", Screen.Render());
		Screen.Type("1", "10");
		Phone.Answers.Enqueue("OK");
		Screen.Tap("Transferir");
		Assert.Equal(food - 10, Balance("b4"), 2);
		Assert.Equal(meal + 10, Balance("b5"), 2);
		Assert.Contains($"Saldo: {meal + 10:C2}", Screen.Render());
	}
}
