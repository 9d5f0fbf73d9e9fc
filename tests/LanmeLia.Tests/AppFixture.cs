using System.Reflection;
using Backend;
using LanmeLia.Helpers;
using LanmeLia.Helpers.Security;
using Microsoft.AspNetCore.Builder;
using PhoneStandIn;
using Xunit.Sdk;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: LanmeLia.Tests.FailOnCrash]

namespace LanmeLia.Tests;

/// <summary>
/// Fails a test whose run left a crash on the phone: an exception no app code caught on the main
/// thread (an async event handler, say), which on a phone would have closed the app.
/// </summary>
[AttributeUsage(AttributeTargets.Assembly)]
public sealed class FailOnCrashAttribute : BeforeAfterTestAttribute
{
	public override void After(MethodInfo methodUnderTest)
	{
		Phone.WaitIdle();
		Exception[] crashes;
		lock (Phone.Crashes)
		{
			crashes = Phone.Crashes.ToArray();
			Phone.Crashes.Clear();
		}
		if (crashes.Length > 0)
			throw new AggregateException("The app crashed on the phone.", crashes);
	}
}

/// <summary>
/// The app on the phone stand-in, for a test class that calls no server.
/// </summary>
public sealed class PhoneFixture
{
	public PhoneFixture()
	{
		Phone.Echo = false;
		PhoneHost.Start(null);
	}
}

/// <summary>
/// A fresh server stand-in on 127.0.0.1 for a test class, and the app on the phone stand-in
/// (one phone per process) pointed at it.
/// </summary>
public sealed class AppFixture : IDisposable
{
	public WebApplication Server { get; }
	public Store Store => Server.Store();

	public AppFixture()
	{
		Server = BackendServer.Start("http://127.0.0.1:0");
		Phone.Echo = false;
		PhoneHost.Start(Server.BaseUrl() + "/api/");
	}

	/// <summary>
	/// Signs in through the app's AuthService and opens the home page, as the sign-in page does.
	/// </summary>
	public void SignIn(string email, string password)
	{
		GoTo("//login");
		Phone.Run(() => ServiceHelper.GetService<AuthService>().SignInAsync(email, password)).GetAwaiter().GetResult();
		Phone.Run(() => Shell.Current.GoToAsync("//home")).GetAwaiter().GetResult();
		Phone.WaitIdle();
	}

	public void SignInAsManager() => SignIn("gestor@lanmelia.test", "Gestor@123");

	public void SignInAsEmployee() => SignIn("ana@lanmelia.test", "Senha@123");

	/// <summary>
	/// Opens a route on the running app and waits until it settles.
	/// </summary>
	public void GoTo(string route, IDictionary<string, object> query = null)
	{
		Phone.Run(() => App.GoToAsync(route, query)).GetAwaiter().GetResult();
		Phone.WaitIdle();
	}

	/// <summary>
	/// Waits (up to 5 s) until the condition holds on the main thread, as a page may still update after
	/// a timer or an animation.
	/// </summary>
	public static void Until(Func<bool> done)
	{
		for (int i = 0; i < 500 && !Phone.Run(done); i++)
			Thread.Sleep(10);
		Phone.WaitIdle();
		Assert.True(Phone.Run(done));
	}

	/// <summary>
	/// The screen once it shows <paramref name="text"/> (up to 5 s).
	/// </summary>
	public static string WaitFor(string text)
	{
		for (int i = 0; i < 50 && !Screen.Render().Contains(text); i++)
			Thread.Sleep(100);
		return Screen.Render();
	}

	public void Dispose()
	{
		// Dialogs a test left open (e.g. a page that reloaded behind it) are dismissed with their first button.
		for (int i = 0; i < 5 && Phone.WaitIdle() && Phone.Pending != null; i++)
			Phone.Answer("1");
		Phone.Answers.Clear();
		Server.StopAsync().GetAwaiter().GetResult();
	}
}
