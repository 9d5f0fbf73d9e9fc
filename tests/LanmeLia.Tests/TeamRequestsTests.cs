/*
 * Tests the manager's team page, member profiles, and approval and refusal of adjustment requests,
 * checking both the screen and the stored request. Last finds the number of the latest on-screen
 * element with a given label, for buttons that appear more than once. Status reads a request's
 * status straight from the store. Screens that load after navigation are read through
 * AppFixture.WaitFor.
 */
using LanmeLia.Views.AdjustmentRequest;
using LanmeLia.Views.Team;
using PhoneStandIn;

namespace LanmeLia.Tests;

public class TeamRequestsTests : IClassFixture<AppFixture>
{
	readonly AppFixture app;

	public TeamRequestsTests(AppFixture fixture)
	{
		app = fixture;
	}

	/// <summary>The number of the last item on the screen that reads exactly this text.</summary>
	static string Last(string text) =>
		Screen.Render().Split('\n').Last(l => l.Contains($"\"{text}\"") || l.EndsWith(text)).Split(']')[0].TrimStart('[');

	/// <summary>
	/// Reads the stored status of an adjustment request by id, without going through the screen.
	/// </summary>
	string Status(string id) => (string)app.Store.Find("adjustmentRequests", id)["status"];

	[Fact]
	public void Team_shows_status_ratios_and_a_status_tap_toggles_the_member_filter()
	{
		app.SignInAsManager();
		app.GoTo(nameof(TeamPage), new Dictionary<string, object> { { "userId", "u1" } });
		// The ratios load after the page opens; with one member working and one late, each is 50%.
		var screen = AppFixture.WaitFor("Atrasado | 50%");
		Assert.Contains("Trabalhando | 50%", screen);
		Assert.Contains("Atrasado | 50%", screen);
		Assert.Contains("Ana Souza | Trabalhando", screen);

		// Tapping a status filters the members to that status, and tapping it again restores the
		// full list.
		Screen.Tap("Atrasado | 50%");
		Thread.Sleep(100);
		screen = AppFixture.WaitFor("Bruno Lima | Atrasado");
		Assert.DoesNotContain("Ana Souza", screen);
		var late = Assert.Single(((TeamPage)Screen.CurrentPage).DisplayEmployees);
		// The only remaining member is the late one, coloured main yellow.
		Assert.Equal(Helpers.Utils.GetAppColor(Helpers.Enums.EAppColor.nMainYellow), late.StatusColor);

		Screen.Tap("Atrasado | 50%");
		Assert.Contains("Bruno Lima", AppFixture.WaitFor("Ana Souza"));

		Screen.Tap("Bruno Lima | Atrasado");
		// Tapping a member opens their profile with its balance section.
		Assert.Contains("Bruno Lima", AppFixture.WaitFor("Saldo acumulado"));
	}

	[Fact]
	public void Profile_shows_the_member_overview_and_opens_their_requests()
	{
		app.SignInAsManager();
		app.GoTo("ProfilePage", new Dictionary<string, object> { { "userId", "u3" } });
		var screen = Screen.Render();
		// Overview counts for u3 from the seeded data.
		Assert.Contains("Saldo acumulado | -05:55", screen);
		Assert.Contains("Faltas | 0", screen);
		Assert.Contains("Ocorrências | 5", screen);
		Assert.Contains("Ajustes | 3", screen);
		Screen.Tap("Ocorrências | 5");
		Assert.Equal("ProfilePage", Screen.CurrentPage.GetType().Name); // the day detail is the signed-in user's

		Screen.Tap("Histórico de solicitações");
		screen = Screen.Render();
		// The history list is filtered to this member, so the other member's requests are absent.
		Assert.IsType<AdjustmentRequestList>(Screen.CurrentPage);
		Assert.Contains("Solicitações do colaborador", screen);
		Assert.Contains("11/12/2026 • Ajuste de ponto • Recusado", screen);
		Assert.DoesNotContain("Ana Souza", screen);
	}

	[Fact]
	public void Profile_of_someone_outside_the_team_is_refused()
	{
		app.SignInAsEmployee();
		Phone.Answers.Enqueue("OK");
		app.GoTo("ProfilePage", new Dictionary<string, object> { { "userId", "u3" } });
		// An employee asking for a profile outside their team gets an error alert instead of the
		// page.
		Assert.Equal("Erro: Perfil não encontrado", Phone.Alerts[^1]);
	}

	[Fact]
	public void Manager_list_shows_the_team_requests_and_approving_one_updates_it()
	{
		app.SignInAsManager();
		app.GoTo(nameof(TeamPage));
		Screen.Tap("Ver solicitações da equipe");
		var screen = Screen.Render();
		Assert.Contains("Solicitações da equipe", screen);
		Assert.Contains("Ana Souza | 08/12/2026 • Ajuste de ponto • Aprovado", screen);
		Assert.Contains("Bruno Lima | 09/12/2026 • Ajuste de ponto • Pendente", screen);

		Screen.Tap("Esqueci de registrar");
		Assert.Contains("Total solicitado", Screen.Render());
		// Aprovar appears more than once on screen, so the last match is tapped.
		Screen.Tap(Last("Aprovar"));
		Assert.Equal("Aprovado", Status("a1"));
		// The approval is stored with notifyByEmail set and announced by a toast.
		Assert.Equal(true, (bool)app.Store.Find("adjustmentRequests", "a1")["notifyByEmail"]);
		Assert.Contains("[toast] Solicitação aprovada", Phone.Log);
		Assert.DoesNotContain("Aprovar", Screen.Render());

		Screen.Back();
		// Going back shows the list already updated to approved.
		Assert.Contains("Bruno Lima | 09/12/2026 • Ajuste de ponto • Aprovado", Screen.Render());
		app.GoTo("//home");
		// Once the other pending item has loaded, the home screen no longer lists a pending
		// adjustment.
		Assert.DoesNotContain("Ajuste pendente", AppFixture.WaitFor("Assinatura pendente"));
	}

	[Fact]
	public void Refusal_needs_a_reason_and_stores_it()
	{
		app.SignInAsManager();
		app.GoTo(nameof(AdjustmentRequestDetailPage), new Dictionary<string, object> { { "requestId", "a4" } });
		// The notification switch, shown as on, is tapped before refusing, and the stored
		// notifyByEmail is later asserted false.
		Screen.Tap(Last("switch on"));
		Screen.Tap("Recusar");
		// Recusar first selects refusal, then the last matching button confirms it; without a
		// reason a toast appears and the status stays pending.
		Screen.Tap(Last("Recusar"));
		Assert.Contains("[toast] Informe o motivo da recusa", Phone.Log);
		Assert.Equal("Pendente", Status("a4"));

		Screen.Type("Informe o motivo da recusa", "Sem registro na portaria.");
		Screen.Tap(Last("Recusar"));
		var stored = app.Store.Find("adjustmentRequests", "a4");
		Assert.Equal("Recusado", (string)stored["status"]);
		Assert.Equal("Sem registro na portaria.", (string)stored["refusedReason"]);
		Assert.Equal(false, (bool)stored["notifyByEmail"]);
		Assert.Contains("Sem registro na portaria.", Screen.Render());
	}

	[Fact]
	public void Requester_sees_their_pending_request_without_approve_or_refuse()
	{
		// Adds a pending request owned by the employee, u2, so they view their own request.
		app.Store.Add("adjustmentRequests", Newtonsoft.Json.Linq.JObject.FromObject(new
		{
			id = "t1", userId = "u2", userName = "Ana Souza", date = "2026-12-10", type = "Ajuste de ponto", status = "Pendente",
			reason = "Teste", before = new object[0], after = new object[0], totalMinutes = 0, createdAt = "2026-12-12T10:00:00",
		}));
		app.SignInAsEmployee();
		app.GoTo(nameof(AdjustmentRequestDetailPage), new Dictionary<string, object> { { "requestId", "t1" } });
		var screen = Screen.Render();
		Assert.Contains("Pendente", screen);
		Assert.DoesNotContain("Aprovar", screen);
		Assert.DoesNotContain("Recusar", screen);
	}
}
