/*
 * Checks sign-in, sign-out, the home menu and password recovery against the fake server. SignIn
 * calls AuthService straight on the phone thread so its results and exceptions reach the test. The
 * other tests go through the login and home screens and read alerts, the current page type and the
 * session stored in Settings.
 */
using LanmeLia.Helpers;
using LanmeLia.Helpers.Security;
using LanmeLia.Views.ForgotPassword;
using PhoneStandIn;

namespace LanmeLia.Tests;

public class StartTests : IClassFixture<AppFixture>
{
	readonly AppFixture app;

	public StartTests(AppFixture fixture)
	{
		app = fixture;
	}

	/// <summary>
	/// Returns the sign-in task run on the phone, so callers await it and receive its exceptions.
	/// </summary>
	static Task SignIn(string email, string password) =>
		Phone.Run(() => ServiceHelper.GetService<AuthService>().SignInAsync(email, password));

	[Fact]
	public async Task Sign_in_stores_the_session_and_refuses_wrong_or_empty_fields()
	{
		await SignIn("ana@lanmelia.test", "Senha@123");
		Assert.Equal("Ana Souza", Settings.DisplayUserName);
		Assert.Equal("Employee", Settings.DisplayUserRole);
		Assert.Equal("LanmeLia Demo", Settings.DisplayUserCompanyName);
		var token = Settings.DisplayUserToken;
		// A successful sign-in leaves a non-empty token, kept here to show that failed attempts do
		// not replace it.
		Assert.False(string.IsNullOrEmpty(token));

		// A wrong password comes back as an HttpRequestException carrying the server's message,
		// and a blank password is rejected with ArgumentException.
		var wrong = await Assert.ThrowsAsync<HttpRequestException>(() => SignIn("ana@lanmelia.test", "errada"));
		Assert.Equal("E-mail ou senha inválidos", wrong.Message);
		await Assert.ThrowsAsync<ArgumentException>(() => SignIn("ana@lanmelia.test", " "));
		Assert.Equal(token, Settings.DisplayUserToken);
	}

	[Fact]
	public void Login_page_alerts_on_a_wrong_password_and_stays()
	{
		app.GoTo("//login");
		Screen.Type("E-mail", "bruno@lanmelia.test");
		Screen.Type("Senha", "errada");
		// The alert's answer is queued before tapping Entrar.
		Phone.Answers.Enqueue("OK");
		Screen.Tap("Entrar");
		Assert.Equal("Atenção: E-mail ou senha inválidos", Phone.Alerts[^1]);
		Assert.Equal("LoginPage", Screen.CurrentPage.GetType().Name);
	}

	[Fact]
	public void Home_menu_lists_the_entries_the_user_may_see()
	{
		app.SignInAsEmployee();
		var employee = Screen.Render();
		// The employee sees their balance and own items, while the team entries appear only for
		// the manager.
		Assert.Contains("Banco de horas | +03:00", employee);
		Assert.Contains("Reembolso aprovado", employee);
		Assert.Contains("Solicitar férias ou afastamento", employee);
		Assert.DoesNotContain("Minha equipe", employee);
		Assert.DoesNotContain("Pontos fora da área", employee);

		app.SignInAsManager();
		var manager = Screen.Render();
		Assert.Contains("Minha equipe", manager);
		Assert.Contains("Pontos fora da área", manager);
	}

	[Fact]
	public void Home_balance_opens_the_own_profile_whose_rows_open_the_own_days()
	{
		app.SignInAsEmployee();
		Screen.Tap("Banco de horas");
		Assert.Contains("ana@lanmelia.test", Screen.Render());
		// A balance row on the own profile opens that user's day detail.
		Screen.Tap("Saldo acumulado");
		Assert.Equal("DayDetailPage", Screen.CurrentPage.GetType().Name);
	}

	[Fact]
	public void Sign_out_asks_clears_the_session_and_signing_in_again_reaches_the_same_server()
	{
		app.SignInAsEmployee();
		// Confirms the sign-out question, after which the token is empty and the login page is
		// shown.
		Phone.Answers.Enqueue("Sim");
		Screen.Tap("Sair");
		Assert.Equal("Sair: Deseja mesmo sair da sua conta?", Phone.Alerts[^1]);
		Assert.Equal("LoginPage", Screen.CurrentPage.GetType().Name);
		Assert.Equal("", Settings.DisplayUserToken);

		Screen.Type("E-mail", "ana@lanmelia.test");
		Screen.Type("Senha", "Senha@123");
		// Signing in again with the same credentials reaches the home page, so the cleared session
		// still reaches the server.
		Screen.Tap("Entrar");
		Assert.Equal("HomePage", Screen.CurrentPage.GetType().Name);
	}

	[Fact]
	public void Forgot_password_reaches_the_server_and_shows_the_email()
	{
		app.GoTo("//login");
		// The email comes in as a navigation parameter, so the form opens already filled.
		app.GoTo(nameof(ForgotPasswordPage), new Dictionary<string, object> { { "email", "bruno@lanmelia.test" } });
		Screen.Tap("Enviar");
		Assert.Contains(app.Store.Items("passwordResets"), r => (string)r["email"] == "bruno@lanmelia.test");
		Assert.Contains("bruno@lanmelia.test", Screen.Render());
		// After sending, the send button is gone and only the email is shown.
		Assert.DoesNotContain("Enviar", Screen.Render());
	}
}
