/*
 * Builds the shell that drives navigation: two root pages and a table of pushable routes. The
 * sign-in and home pages are the shell's only items, so the app opens on sign-in and reaches home
 * by switching root. Every other page is registered as a route and is created only when GoToAsync
 * names it; App.GoToAsync forwards that call, with optional query values.
 */
using LanmeLia.Views.AdjustmentAbonoRequest;
using LanmeLia.Views.Checkin;
using LanmeLia.Views.DayDetail;
using LanmeLia.Views.Benefits;
using LanmeLia.Views.Benefits.PixTransfer;
using LanmeLia.Views.Benefits.TransactionDetail;
using LanmeLia.Views.Benefits.Transfer;
using LanmeLia.Views.ForgotPassword;
using LanmeLia.Views.Home;
using LanmeLia.Views.Logging;
using LanmeLia.Views.Login;
using LanmeLia.Views.Documents;
using LanmeLia.Views.Refund;
using LanmeLia.Views.Vacations;
using LanmeLia.Views.OutOfBoundsRegister;
using LanmeLia.Views.SyncPoints;

namespace LanmeLia;

/// <summary>
/// The app's navigation: the sign-in page first, then the home page, and a route for every page.
/// </summary>
public class AppShell : Shell
{
	public AppShell()
	{
		// Added first, so this is the item shown when the window opens; the DataTemplate defers
		// building the page until the item is shown.
		Items.Add(new ShellContent { Route = "login", ContentTemplate = new DataTemplate(typeof(LoginPage)) });
		// A second root item; an absolute route such as "//home" switches to it instead of
		// stacking it over the sign-in page.
		Items.Add(new ShellContent { Route = "home", ContentTemplate = new DataTemplate(typeof(HomePage)) });

		// nameof makes each route string equal to the page's class name, so callers navigate with
		// nameof(ForgotPasswordPage) and both sides stay in step on a rename.
		Routing.RegisterRoute(nameof(ForgotPasswordPage), typeof(ForgotPasswordPage));
		Routing.RegisterRoute(nameof(VacationRequestPage), typeof(VacationRequestPage));
		Routing.RegisterRoute(nameof(RefundDetailPage), typeof(RefundDetailPage));
		Routing.RegisterRoute(nameof(SignatureDetailPage), typeof(SignatureDetailPage));
		Routing.RegisterRoute(nameof(DayDetailPage), typeof(DayDetailPage));
		Routing.RegisterRoute(nameof(CheckinDayDetailPage), typeof(CheckinDayDetailPage));
		Routing.RegisterRoute(nameof(AdjustmentAbonoRequestPage), typeof(AdjustmentAbonoRequestPage));
		// These pages are written through Views. because their namespaces are not among the using
		// lines; the route is still only the class name.
		Routing.RegisterRoute(nameof(Views.Team.TeamPage), typeof(Views.Team.TeamPage));
		Routing.RegisterRoute(nameof(Views.Profile.ProfilePage), typeof(Views.Profile.ProfilePage));
		Routing.RegisterRoute(nameof(Views.AdjustmentRequest.AdjustmentRequestList), typeof(Views.AdjustmentRequest.AdjustmentRequestList));
		Routing.RegisterRoute(nameof(Views.AdjustmentRequest.AdjustmentRequestDetailPage), typeof(Views.AdjustmentRequest.AdjustmentRequestDetailPage));
		Routing.RegisterRoute(nameof(WalletPage), typeof(WalletPage));
		// A literal route, spelled the same as the class name that the other routes use.
		Routing.RegisterRoute("ExtractPage", typeof(Views.Benefits.ExtractPage.ExtractPage));
		Routing.RegisterRoute(nameof(TransactionDetailPage), typeof(TransactionDetailPage));
		Routing.RegisterRoute(nameof(CardDetailsPage), typeof(CardDetailsPage));
		Routing.RegisterRoute(nameof(DetailsPage), typeof(DetailsPage));
		Routing.RegisterRoute(nameof(PixTransferPage), typeof(PixTransferPage));
		Routing.RegisterRoute(nameof(BenefitTransfer), typeof(BenefitTransfer));
		Routing.RegisterRoute(nameof(UsageLogPage), typeof(UsageLogPage));
		Routing.RegisterRoute(nameof(SyncPointsPage), typeof(SyncPointsPage));
		Routing.RegisterRoute(nameof(OutOfBoundsRegisterPage), typeof(OutOfBoundsRegisterPage));
	}
}
