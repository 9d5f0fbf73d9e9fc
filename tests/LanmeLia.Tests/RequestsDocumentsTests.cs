/*
 * Covers absence requests, refund detail and signature detail, mostly through the screen as the
 * seeded employee or manager, with the fake server's store as the record of what was sent. Choose
 * drives pickers by queuing the option and tapping the dropdown. Dates, notes and the refusal
 * reason are set on the bound objects inside Phone.Run instead of being typed. One test builds the
 * refund view model directly and swaps the signed-in id and role in Settings, restoring them in
 * finally.
 */
using LanmeLia.Helpers;
using LanmeLia.Models;
using LanmeLia.ViewModels.Refund;
using LanmeLia.Views.Documents;
using LanmeLia.Views.Refund;
using LanmeLia.Views.Vacations;
using PhoneStandIn;

namespace LanmeLia.Tests;

public class RequestsDocumentsTests : IClassFixture<AppFixture>
{
	readonly AppFixture app;

	public RequestsDocumentsTests(AppFixture fixture)
	{
		app = fixture;
	}

	/// <summary>
	/// Opens the request form for the signed-in employee by passing their own id, and returns the
	/// page so tests can reach its VacationCommand.
	/// </summary>
	VacationRequestPage OpenVacationRequest()
	{
		app.SignInAsEmployee();
		app.GoTo("VacationRequestPage", new Dictionary<string, object> { { "userId", Settings.DisplayUserId } });
		return Assert.IsType<VacationRequestPage>(Screen.CurrentPage);
	}

	/// <summary>
	/// The option is queued before the tap because the tap opens the sheet that consumes it.
	/// </summary>
	void Choose(string dropdown, string option)
	{
		Phone.Answers.Enqueue(option);
		Screen.Tap(dropdown);
	}

	[Fact]
	public void Vacation_request_uploads_the_file_and_posts_the_request()
	{
		var page = OpenVacationRequest();
		var file = Path.Combine(Path.GetTempPath(), "atestado-medico.pdf");
		// Only the bytes matter, since they are compared against the stored upload at the end.
		File.WriteAllBytes(file, "%PDF-1.4 atestado"u8.ToArray());

		Choose("Tipo de afastamento", "Atestado médico");
		Choose("Motivo do ponto por exceção", "Viagem a serviço");
		Phone.Run(() =>
		{
			page.VacationCommand.StartDate = new DateTime(2026, 12, 15);
			page.VacationCommand.EndDate = new DateTime(2026, 12, 17);
			page.VacationCommand.Notes = "Consulta";
		});
		Phone.Answers.Enqueue("Escolher arquivo");
		Phone.Answers.Enqueue(file);
		Screen.Tap("Adicionar arquivo");
		Assert.Contains("atestado-medico.pdf", Screen.Render());
		// The success alert takes this answer, and afterwards the app is back on the home page.
		Phone.Answers.Enqueue("OK");
		Screen.Tap("Enviar solicitação");

		Assert.Equal("Atenção: Sua solicitação foi enviada com sucesso!", Phone.Alerts[^1]);
		Assert.Equal("HomePage", Screen.CurrentPage.GetType().Name);
		var request = Assert.Single(app.Store.Items("absenceRequests"));
		Assert.Equal("u2", (string)request["userId"]);
		Assert.Equal((int)EUserVacationType.MedicalCertificate, (int)request["type"]);
		Assert.Equal("2026-12-15", (string)request["initDate"]);
		Assert.Equal("2026-12-17", (string)request["endDate"]);
		// Both ends count, so the 15th to the 17th is three days.
		Assert.Equal(3, (int)request["days"]);
		Assert.Equal("Consulta", (string)request["notes"]);
		// The category id that the chosen exception reason has in the seeded data.
		Assert.Equal("sc2", (string)request["sporadicCategoryId"]);
		// For a path of /uploads/{id}/{file}, Uri.Segments gives /, uploads/, {id}/ and {file}, so
		// item 2 without its slash is the upload id.
		var uploadId = new Uri((string)request["imageUri"]).Segments[2].TrimEnd('/');
		var upload = app.Store.Find("uploads", uploadId);
		Assert.Equal("application/pdf", (string)upload["contentType"]);
		// The server keeps the upload base64-encoded, so decoding must give back the file's bytes.
		Assert.Equal(File.ReadAllBytes(file), Convert.FromBase64String((string)upload["data"]));
	}

	[Fact]
	public void Vacation_request_without_a_type_or_with_start_after_end_alerts_and_sends_nothing()
	{
		var page = OpenVacationRequest();
		// Counted first so the final check proves neither refused send stored anything.
		var before = app.Store.Items("absenceRequests").Count;

		Phone.Answers.Enqueue("OK");
		Screen.Tap("Enviar solicitação");
		Assert.Equal("Erro: Tipo de férias não informado.", Phone.Alerts[^1]);

		Choose("Tipo de afastamento", "Férias");
		// A start one day after the end shows the inline warning before any send.
		Phone.Run(() => page.VacationCommand.StartDate = page.VacationCommand.EndDate.AddDays(1));
		Assert.Contains("A data de início não pode ser maior", Screen.Render());
		Phone.Answers.Enqueue("OK");
		Screen.Tap("Enviar solicitação");
		Assert.Equal("Erro: Data de início não pode ser posterior à data final.", Phone.Alerts[^1]);

		Assert.Equal(before, app.Store.Items("absenceRequests").Count);
		// The same page instance, because neither error navigates.
		Assert.Same(page, Screen.CurrentPage);
	}

	[Fact]
	public void Requester_reopens_a_refused_refund()
	{
		app.SignInAsEmployee();
		app.GoTo("RefundDetailPage", new Dictionary<string, object> { { "refundId", "r2" } });
		var screen = Screen.Render();
		// A refused refund shows its reason, and the note area falls back to its empty text.
		Assert.Contains("Motivo: Falta a nota fiscal.", screen);
		Assert.Contains("Não há observação", screen);

		Phone.Answers.Enqueue("OK");
		Screen.Tap("Reabrir solicitação");

		// Reopening returns the refund to pending, clears the refusal reason and leaves no notice
		// pointing at it.
		var stored = app.Store.Find("refunds", "r2");
		Assert.Equal("Pendente", (string)stored["status"]);
		Assert.Null((string)stored["deniedReason"]);
		Assert.DoesNotContain(app.Store.Items("notices"), n => (string)n["targetId"] == "r2");
		screen = Screen.Render();
		Assert.Contains("Pendente", screen);
		// Once pending again, the reopen button is gone.
		Assert.DoesNotContain("Reabrir solicitação", screen);
	}

	[Fact]
	public void Manager_refuses_with_a_reason_then_pays_and_opens_the_receipt_and_the_requester()
	{
		app.SignInAsManager();
		app.GoTo("RefundDetailPage", new Dictionary<string, object> { { "refundId", "r3" } });
		var page = Assert.IsType<RefundDetailPage>(Screen.CurrentPage);
		var vm = (VMRefundDetail)page.BindingContext;
		// Opening an attachment writes its server URL to Phone.Log.
		Screen.Tap("Anexo 1.pdf");
		Assert.EndsWith("/uploads/up2/nota-hotel.pdf", Phone.Log[^1]);

		Choose("Alterar status para", "Recusado");
		Phone.Answers.Enqueue("OK");
		Screen.Tap("Atualizar solicitação");
		// A refusal without a reason is stopped by an alert, and the stored status stays pending.
		Assert.Equal("Reembolso: Informe o motivo da recusa.", Phone.Alerts[^1]);
		Assert.Equal("Pendente", (string)app.Store.Find("refunds", "r3")["status"]);

		// The reason is set on the view model directly, then the same update is sent again.
		Phone.Run(() => vm.DeniedReason = "Nota sem CNPJ");
		Phone.Answers.Enqueue("OK");
		Screen.Tap("Atualizar solicitação");
		var stored = app.Store.Find("refunds", "r3");
		Assert.Equal("Recusado", (string)stored["status"]);
		Assert.Equal("Nota sem CNPJ", (string)stored["deniedReason"]);
		// The notice goes to the requester, u3, and not to the manager making the change, u1.
		Assert.Contains(app.Store.Items("notices"), n => (string)n["userId"] == "u3" && (string)n["targetId"] == "r3");
		Assert.DoesNotContain(app.Store.Items("notices"), n => (string)n["userId"] == "u1" && (string)n["targetId"] == "r3");
		Assert.Contains("Motivo: Nota sem CNPJ", Screen.Render());

		Choose("Alterar status para", "Pago");
		Phone.Answers.Enqueue("OK");
		Screen.Tap("Atualizar solicitação");
		Assert.Equal("Pago", (string)app.Store.Find("refunds", "r3")["status"]);
		// A paid refund offers no further updates.
		Assert.DoesNotContain("Atualizar solicitação", Screen.Render());
		Screen.Tap("Ver extrato");
		Assert.Contains("/comprovante.txt", Phone.Log[^1]);

		// The profile handler is called directly, and the test waits for navigation to settle.
		Phone.Run(() => page.ViewUserProfile_Tapped(page, EventArgs.Empty));
		Phone.WaitIdle();
		Assert.Equal("ProfilePage", Screen.CurrentPage.GetType().Name);
		Assert.Contains("bruno@lanmelia.test", Screen.Render());
	}

	[Fact]
	public void Refund_options_follow_the_user_and_the_status()
	{
		// Saved and restored in finally, because the view models read the signed-in id and role
		// from Settings.
		var (userId, role) = (Settings.DisplayUserId, Settings.DisplayUserRole);
		try
		{
			Settings.DisplayUserId = "u2";
			Settings.DisplayUserRole = "Employee";
			// As employee u2, an own refused refund shows user options, an own approved one no
			// actions title, and someone else's pending one no manager options.
			Assert.True(new VMRefundDetail(new() { UserId = "u2", Status = "Recusado" }).ShowUserOptions);
			Assert.False(new VMRefundDetail(new() { UserId = "u2", Status = "Aprovado" }).ShowActionsTitle);
			Assert.False(new VMRefundDetail(new() { UserId = "u3", Status = "Pendente" }).ShowManagerOptions);

			Settings.DisplayUserId = "u1";
			Settings.DisplayUserRole = "Manager";
			// As manager u1, another user's refused refund shows manager options but not user
			// options, and a paid one shows no actions title.
			var other = new VMRefundDetail(new() { UserId = "u3", Status = "Recusado" });
			Assert.True(other.ShowManagerOptions);
			Assert.False(other.ShowUserOptions);
			Assert.False(new VMRefundDetail(new() { UserId = "u3", Status = "Pago" }).ShowActionsTitle);
			// Choosing the refused status brings up the reason editor.
			other.SelectedStatus = (int)ERefundStatus.Refused;
			Assert.True(other.DisplayReasonEditor);
		}
		finally
		{
			(Settings.DisplayUserId, Settings.DisplayUserRole) = (userId, role);
		}
	}

	[Fact]
	public void Signature_detail_marks_the_signed_in_signer_and_colours_each_status()
	{
		app.SignInAsEmployee();
		app.GoTo("SignatureDetailPage", new Dictionary<string, object> { { "inviteId", "i1" } });
		var page = Assert.IsType<SignatureDetailPage>(Screen.CurrentPage);
		var screen = Screen.Render();
		Assert.Contains("Termo de uso de equipamento", screen);
		// Only the signer matching the signed-in user gets the (Você) prefix.
		Assert.Contains("(Você) Ana Souza", screen);
		Assert.Contains("Assina como: Colaboradora", screen);
		Assert.Contains("Status: Pendente", screen);
		Assert.Contains("Status: Assinado em 10/12/2026", screen);
		Assert.DoesNotContain("(Você) Marina", screen);
		// Pending signers use the main yellow and signed ones the light green.
		Assert.Equal(Utils.GetAppColor(Helpers.Enums.EAppColor.nMainYellow), page.Invite.Signers[0].StatusColor);
		Assert.Equal(Utils.GetAppColor(Helpers.Enums.EAppColor.nLightGreen), page.Invite.Signers[1].StatusColor);
	}
}
