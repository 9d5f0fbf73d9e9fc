/*
 * Drives the day detail screen and the adjustment request page it opens, signing in through
 * AppFixture and checking both the rendered screen text and what the fake server's store holds
 * afterwards. Alerts and pickers are answered by queuing text in Phone.Answers before the tap that
 * raises them. Tests that write to the phone database remove what they inserted in finally. The
 * last three tests build AdjustmentRequestPage directly with PageWith, so they check row placement
 * and drag ordering without navigation.
 */
using System.Windows.Input;
using LanmeLia.Database.Entities;
using LanmeLia.Models;
using LanmeLia.Models.Attendances;
using LanmeLia.Models.Shift;
using LanmeLia.Views.AdjustmentRequest;
using LanmeLia.Views.Checkin;
using LanmeLia.Views.DayDetail;
using LanmeLia.Views.General;
using Newtonsoft.Json.Linq;
using PhoneStandIn;

namespace LanmeLia.Tests;

public class DayDetailTests : IClassFixture<AppFixture>
{
	readonly AppFixture app;

	public DayDetailTests(AppFixture fixture)
	{
		app = fixture;
	}

	/// <summary>The numbers of the date fields on the screen, top to bottom.</summary>
	static List<string> DateFields() =>
		Screen.Render().Split('\n').Where(l => l.Contains(" date ")).Select(l => l.Split(']')[0].TrimStart('[')).ToList();

	/// <summary>
	/// Signs in with the shared test password and opens the day page, passing the date as
	/// yyyy-MM-dd text in the Date parameter.
	/// </summary>
	void OpenDay(string email, string date)
	{
		app.SignIn(email, "Senha@123");
		app.GoTo("DayDetailPage", new Dictionary<string, object> { { "Date", date } });
	}

	[Fact]
	public void Day_detail_shows_the_seeded_day_hours_punches_and_receipt()
	{
		OpenDay("bruno@lanmelia.test", "2026-12-09");
		var screen = Screen.Render();
		// Carriage returns are stripped so the multi-line match holds whatever line ending Render
		// uses; 04:00 worked against 08:00 expected leaves 04:00 missing.
		Assert.Contains("Horas trabalhadas\n     04:00\n     Horas previstas\n     08:00\n     Horas faltantes\n     04:00", screen.Replace("\r", ""));
		Assert.Contains("08:00\n     Entrada\n     12:00\n     Saída", screen.Replace("\r", ""));
		Assert.Contains("Ponto 2:09/12/2026 12:00 (Saída)", screen);
		Assert.Contains("Bruno Lima (345.678.901-20)", screen);

		Screen.Tap("Compartilhar");
		Assert.Equal(2, Phone.Log[^1].Split("Comprovante de Registro de Ponto do Trabalhador").Length); // the title, once
	}

	[Fact]
	public async Task Today_with_an_entry_and_an_exit_in_the_phone_alerts_the_day_is_registered()
	{
		var db = await LanmeLia.Models.DatabaseStorage.Database.Connection();
		// An entry and an exit stamped now make today complete in the local database before the
		// page opens.
		await db.InsertAsync(new PointEntity { Date = DateTime.Now, IsEntry = true });
		await db.InsertAsync(new PointEntity { Date = DateTime.Now, IsEntry = false });
		try
		{
			// The alert appears while the page opens, so its answer must be queued first.
			Phone.Answers.Enqueue("Ok");
			OpenDay("ana@lanmelia.test", DateTime.Today.ToString("yyyy-MM-dd"));
			Assert.StartsWith("¡Completado!: Ya has registrado tu jornada de hoy", Phone.Alerts[^1]);
			// Today's entry, as the team page reads it ("Trabalhando").
			Assert.Contains("Incompleto", Screen.Render());
			Assert.Contains("08:00\n     Entrada", Screen.Render().Replace("\r", ""));
		}
		finally
		{
			// Removed even on failure, so points stamped today do not remain for later tests.
			await db.DeleteAllAsync<PointEntity>();
		}
	}

	[Fact]
	public void Receipt_email_is_sent_only_when_confirmed_and_shows_the_server_refusal()
	{
		OpenDay("bruno@lanmelia.test", "2026-12-10");
		// Declining the confirmation must send nothing, so the store stays empty.
		Phone.Answers.Enqueue("Não");
		Screen.Tap("Enviar por e-mail");
		Assert.Empty(app.Store.Items("receiptEmails"));

		Phone.Answers.Enqueue("Sim");
		Screen.Tap("Enviar por e-mail");
		var sent = Assert.Single(app.Store.Items("receiptEmails"));
		Assert.Equal("d14", (string)sent["dayId"]);
		Assert.Equal("bruno@lanmelia.test", (string)sent["email"]);
		Assert.Contains("[toast] Comprovante enviado com sucesso. Verifique sua caixa de entrada ou spam.", Phone.Log);

		// Deleting the day on the server under the store lock makes the next send fail; the
		// confirmation and the error alert each take one queued answer.
		app.Store.Lock(d => ((JArray)d["days"]).First(x => (string)x["id"] == "d14").Remove());
		Phone.Answers.Enqueue("Sim");
		Phone.Answers.Enqueue("Ok");
		Screen.Tap("Enviar por e-mail");
		Assert.Equal("Calma ai...: Comprovante não encontrado.", Phone.Alerts[^1]);
		// Still one stored email, because the refused attempt added nothing.
		Assert.Single(app.Store.Items("receiptEmails"));
	}

	[Fact]
	public void Checkins_of_a_chosen_day_open_one_card_per_place_and_without_details_alert_and_go_back()
	{
		app.SignInAsEmployee();
		Screen.Tap("Ver meu histórico de ponto");
		// The first date field on the history page picks the day, typed as dd/MM/yyyy.
		Screen.Type(DateFields()[0], "09/12/2026");
		Screen.Tap("Visitas do dia");
		Assert.IsType<CheckinDayDetailPage>(Screen.CurrentPage);
		// Cards load after the page opens, so the test waits for the last place name before
		// reading.
		var screen = AppFixture.WaitFor("Fornecedor Beta");
		Assert.Contains("Cliente Alfa\n     Entradas\n     09:00, 14:00\n     Saídas\n     10:30, 15:00", screen.Replace("\r", ""));
		Assert.Contains("Fornecedor Beta", screen);

		var visits = Screen.CurrentPage;
		var depth = Phone.Run(() => Shell.Current.Navigation.NavigationStack.Count);
		// Opened without any parameters, so the page has no checkin to show and raises an alert.
		app.GoTo("CheckinDayDetailPage");
		// The user answers once the page is open, as a person reading the alert would.
		AppFixture.Until(() => Phone.Pending?.Contains("Detalhes do checkin não encontrados.") == true && Shell.Current.Navigation.NavigationStack.Count == depth + 1);
		Assert.Equal("Erro: Detalhes do checkin não encontrados.", Phone.Alerts[^1]);
		Phone.Answer("OK");
		// Answering the alert makes the page go back; the wait ends once the visits page is
		// current again.
		AppFixture.Until(() => Shell.Current.CurrentPage == visits);
		Assert.Contains("Fornecedor Beta", Screen.Render());

		// Back on the day detail, the chosen day stays.
		Screen.Back();
		Assert.Contains("09/12/2026 - quarta-feira", Screen.Render());
	}

	[Fact]
	public async Task Adjustment_request_is_built_from_the_day_and_stored_as_pending()
	{
		OpenDay("bruno@lanmelia.test", "2026-12-09");
		Screen.Tap("Solicitar ajuste");
		var page = Assert.IsType<AdjustmentRequestPage>(Screen.CurrentPage);
		// Counted once the page is open, so the check after sending measures only this request.
		var count = app.Store.Items("adjustmentRequests").Count;
		Screen.Tap("Adicionar período");
		// The day's two punches plus the new row make three; the new row's date field is the last
		// one on screen and is moved to the next day.
		AppFixture.Until(() => page.DraggablePointList.Count == 3);
		Screen.Type(DateFields()[^1], "10/12/2026");

		var photo = Path.Combine(Path.GetTempPath(), "adjustment-photo.jpg");
		// Four arbitrary bytes are enough to compare against what the server serves back later.
		File.WriteAllBytes(photo, [1, 2, 3, 4]);
		Assert.DoesNotContain("Remover anexo", Screen.Render());
		// Two answers: the attachment sheet's choice, then the file path the picker returns.
		Phone.Answers.Enqueue("Tirar foto");
		Phone.Answers.Enqueue(photo);
		Screen.Tap("Adicionar anexo");
		Assert.Contains("Remover anexo", Screen.Render());
		Screen.Tap("Enviar solicitação de ajuste");

		var requests = app.Store.Items("adjustmentRequests");
		Assert.Equal(count + 1, requests.Count);
		var request = requests[^1];
		// The request carries the signed-in user's id and name and the opened day, not the date
		// typed into the new row.
		Assert.Equal(("u3", "Bruno Lima", "2026-12-09"), ((string)request["userId"], (string)request["userName"], (string)request["date"]));
		Assert.Equal("Pendente", (string)request["status"]);
		Assert.Equal("Ponto por exceção", (string)request["type"]);
		Assert.Equal("Esqueci de marcar; Ponto por exceção", (string)request["reason"]);
		// after holds the day's two punches followed by the added row, while before holds only the
		// original two.
		Assert.Equal(["2026-12-09 08:00", "2026-12-09 12:00", "2026-12-10 07:00"], request["after"].Select(p => $"{p["date"]} {p["time"]}"));
		Assert.Equal(["Entrada", "Saída", "Entrada"], request["after"].Select(p => (string)p["type"]));
		Assert.Equal(2, request["before"].Count());
		// 240 minutes matches the four worked hours this day shows in the first test.
		Assert.Equal(240, (int)request["totalMinutes"]);
		// The attachment URL is fetched over HTTP and must return the same bytes that were picked.
		var file = await new HttpClient().GetByteArrayAsync((string)request["attachmentUrl"]);
		Assert.Equal(new byte[] { 1, 2, 3, 4 }, file);
		// A successful send returns to the day detail page.
		Assert.IsType<DayDetailPage>(Screen.CurrentPage);
	}

	[Fact]
	public void Adjustment_request_without_rows_or_abono_alerts_and_sends_nothing()
	{
		// No rows are added and only a reason is chosen, which the page refuses.
		OpenDay("ana@lanmelia.test", "2026-12-06");
		Screen.Tap("Solicitar ajuste");
		var before = app.Store.Items("adjustmentRequests").Count;
		Phone.Answers.Enqueue("Esqueci de marcar");
		Screen.Tap("Motivo");
		Phone.Answers.Enqueue("OK");
		Screen.Tap("Enviar solicitação de ajuste");
		Assert.Equal("Atenção: Não é possivel criar uma solicitação com os dados fornecidos", Phone.Alerts[^1]);
		Assert.Equal(before, app.Store.Items("adjustmentRequests").Count);
		Assert.IsType<AdjustmentRequestPage>(Screen.CurrentPage);
	}

	/// <summary>
	/// Builds the page without navigation: each time becomes a row whose period starts and ends at
	/// that time, and Started steps back one minute per row so no two rows share it.
	/// </summary>
	static AdjustmentRequestPage PageWith(params TimeSpan[] times) => Phone.Run(() =>
	{
		var page = new AdjustmentRequestPage();
		page.ApplyQueryAttributes(new Dictionary<string, object>
		{
			{ "DraggablePointList", times.Select((t, i) => new Schedule { Started = DateTime.Today.AddMinutes(-i), Period = new WorkPeriod { StartTime = t, EndTime = t } }).ToList() }
		});
		return page;
	});

	[Theory]
	[InlineData(6, 30, 13, 0, 14, 0)]
	[InlineData(5, 59, 6, 59, 6, 59)]
	[InlineData(7, 0, 6, 0, 7, 0)]
	public void New_row_after_the_last_takes_its_college_slot_from_the_last_end_hour(int h, int m, int startH, int startM, int endH, int endM)
	{
		// Worked cases: a last row ending 6:30 gives a new college slot of 13:00 to 14:00, 5:59
		// gives 6:59 to 6:59, and 7:00 gives 6:00 to 7:00; in all three the school part starts at
		// 7:00.
		var page = PageWith(new TimeSpan(h, m, 0));
		Phone.Run(() => page.AddNewItemCommand.Execute(null));
		// The row is added asynchronously, so the test waits for the count to reach two.
		AppFixture.Until(() => page.DraggablePointList.Count == 2);

		var row = page.DraggablePointList[1];
		var college = row.Period.As<CollegialPeriod>().College;
		Assert.Equal((new TimeSpan(startH, startM, 0), new TimeSpan(endH, endM, 0)), (college.StartTime, college.EndTime));
		Assert.Equal(new TimeSpan(7, 0, 0), row.Period.As<CollegialPeriod>().School.StartTime);
		Assert.True(row.IsNewItem);
	}

	[Fact]
	public void Dropping_or_focusing_a_dragged_row_keeps_one_row_per_id()
	{
		// Rows a, b and c are the 17:00, 13:00 and 8:00 entries, in that order.
		var page = PageWith(new(17, 0, 0), new(13, 0, 0), new(8, 0, 0));
		var (a, b, c) = (page.DraggablePointList[0], page.DraggablePointList[1], page.DraggablePointList[2]);

		Phone.Run(() =>
		{
			page.ItemDragged.Execute(c);
			// Focusing row a while c is being dragged moves c into a's place, giving c, a, b.
			page.OnDownFocused(new BorderView { BindingContext = a }, EventArgs.Empty);
		});
		AppFixture.Until(() => page.DraggablePointList[0] == c);
		Assert.Equal([c, a, b], page.DraggablePointList);

		Phone.Run(() =>
		{
			page.ItemDragged.Execute(b);
			// Dropping b onto c swaps them, giving b, a, c, and Index is renumbered to the new
			// positions.
			page.ItemDropped.Execute(c);
		});
		AppFixture.Until(() => page.DraggablePointList[0] == b);
		Assert.Equal([b, a, c], page.DraggablePointList);
		Assert.Equal([0L, 1L, 2L], page.DraggablePointList.Select(p => p.Index));

		// A drop right after a drag-over finds the list as the drag-over left it.
		Phone.Run(() =>
		{
			page.ItemDragged.Execute(a);
			page.ItemDraggedOver.Execute(b);
			page.ItemDropped.Execute(b);
			// Checked inside the same Run, so the drop must act on the order the drag-over already
			// produced.
			Assert.Equal([a, c, b], page.DraggablePointList);
		});
	}
}
