using LanmeLia.Views.ForgotPassword;
using LanmeLia.Views.Home;
using LanmeLia.Views.Login;
using LanmeLia.Views.Documents;
using LanmeLia.Views.Refund;
using LanmeLia.Views.Vacations;

namespace LanmeLia;

/// <summary>
/// The app's navigation: the sign-in page first, then the home page, and a route for every page.
/// </summary>
public class AppShell : Shell
{
	public AppShell()
	{
		Items.Add(new ShellContent { Route = "login", ContentTemplate = new DataTemplate(typeof(LoginPage)) });
		Items.Add(new ShellContent { Route = "home", ContentTemplate = new DataTemplate(typeof(HomePage)) });

		Routing.RegisterRoute(nameof(ForgotPasswordPage), typeof(ForgotPasswordPage));
		Routing.RegisterRoute(nameof(VacationRequestPage), typeof(VacationRequestPage));
		Routing.RegisterRoute(nameof(RefundDetailPage), typeof(RefundDetailPage));
		Routing.RegisterRoute(nameof(SignatureDetailPage), typeof(SignatureDetailPage));
	}
}
