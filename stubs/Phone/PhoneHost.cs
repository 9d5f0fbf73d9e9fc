// Stand-in for the phone: boots the app as Android does (services, MauiApp, window) and gives every
// element a handler, so pages are platform-enabled and navigation completes.
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;

namespace PhoneStandIn;

public static class PhoneHost
{
	static readonly object gate = new();

	/// <summary>The app's window, once started.</summary>
	public static Window Window { get; private set; }

	/// <summary>The window's context (its scoped services); handlers carry it.</summary>
	public static IMauiContext Context { get; private set; }

	/// <summary>
	/// Starts the app once per process: installs the device services (data in <paramref name="dataDir"/>,
	/// a fresh temporary folder if null), points Settings.DisplayUrlApi at <paramref name="apiUrl"/>,
	/// builds MauiProgram.CreateMauiApp(), opens the window and waits until the app settles.
	/// Later calls return the same window (and set the API URL again if one is given).
	/// </summary>
	public static Window Start(string apiUrl, string dataDir = null)
	{
		lock (gate)
		{
			if (Window == null)
				Window = Phone.Run(() => Boot(apiUrl, dataDir ?? Directory.CreateTempSubdirectory("lanmelia-phone-").FullName));
			else if (apiUrl != null)
				Phone.Run(() => LanmeLia.Helpers.Settings.DisplayUrlApi = apiUrl);
		}
		Phone.WaitIdle();
		return Window;
	}

	static Window Boot(string apiUrl, string dataDir)
	{
		DeviceServices.Install(dataDir);
		if (apiUrl != null)
			LanmeLia.Helpers.Settings.DisplayUrlApi = apiUrl;
		var mauiApp = LanmeLia.MauiProgram.CreateMauiApp();
		foreach (var service in mauiApp.Services.GetServices<IMauiInitializeService>())
			service.Initialize(mauiApp.Services); // among others, bridges MainThread.* to the dispatcher
		var app = mauiApp.Services.GetRequiredService<IApplication>();
		IPlatformApplication.Current = new PlatformApplication(mauiApp.Services, app); // as Android's MauiApplication does
		((Element)app).Handler = new PhoneHandler(new MauiContext(mauiApp.Services));

		var context = new MauiContext(mauiApp.Services.CreateScope().ServiceProvider);
		typeof(MauiContext).GetMethod("AddSpecific", BindingFlags.Instance | BindingFlags.NonPublic)
			.MakeGenericMethod(typeof(Window).Assembly.GetType("Microsoft.Maui.Controls.Platform.IAlertManagerSubscription"))
			.Invoke(context, [AlertDialogs.Create()]);
		foreach (var service in context.Services.GetServices<IMauiInitializeScopedService>())
			service.Initialize(context.Services);
		Context = context;

		var window = (Window)app.CreateWindow(new ActivationState(context));
		window.DescendantAdded += (_, e) => Attach(e.Element);
		window.ModalPushing += (_, e) => Attach(e.Modal);
		window.PropertyChanged += (_, e) => { if (e.PropertyName == nameof(Window.Page)) Follow(window.Page); };
		Attach(window);
		Follow(window.Page);
		((IWindow)window).Created();
		((IWindow)window).Activated();
		return window;
	}

	/// <summary>Gives the element and everything in it a handler, where it has none yet.</summary>
	public static void Attach(Element element)
	{
		if (Context == null || element == null)
			return;
		if (element.Handler == null)
			element.Handler = new PhoneHandler(Context);
		foreach (var child in ((IVisualTreeElement)element).GetVisualChildren())
			Attach(child as Element);
	}

	/// <summary>Shows the Shell's current content as the platform does: its page is made when it is shown.</summary>
	static void Follow(Page page)
	{
		if (page is not Shell shell)
			return;
		shell.PropertyChanged -= OnShellChanged;
		shell.PropertyChanged += OnShellChanged;
		ShowCurrentContent(shell);
	}

	static void OnShellChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
	{
		if (e.PropertyName is nameof(Shell.CurrentItem) or nameof(Shell.CurrentState))
			ShowCurrentContent((Shell)sender);
	}

	internal static void ShowCurrentContent(Shell shell)
	{
		if (shell.CurrentItem?.CurrentItem?.CurrentItem is IShellContentController content)
			Attach(content.GetOrCreateContent());
	}
}

/// <summary>
/// The handler the phone gives every element: no native view to draw, but the element is platform-enabled
/// (OnHandlerChanged runs) and the requests a native view answers are answered.
/// </summary>
public sealed class PhoneHandler(IMauiContext context) : IViewHandler
{
	public IMauiContext MauiContext { get; private set; } = context;
	public IElement VirtualView { get; private set; }
	IView IViewHandler.VirtualView => VirtualView as IView;
	public object PlatformView { get; } = new();
	public object ContainerView => null;
	public bool HasContainer { get => false; set { } }

	public void SetMauiContext(IMauiContext mauiContext) => MauiContext = mauiContext;
	public void SetVirtualView(IElement view) => VirtualView = view;
	public void UpdateValue(string property) { }
	public void DisconnectHandler() => VirtualView = null;
	public Size GetDesiredSize(double widthConstraint, double heightConstraint) => Size.Zero;
	public void PlatformArrange(Rect frame) { }

	public void Invoke(string command, object args = null)
	{
		switch (args)
		{
			case NavigationRequest request when VirtualView is IStackNavigation stack:
				// The native stack has shown the new pages.
				Phone.Post(() => stack.NavigationFinished(request.NavigationStack));
				break;
			case RetrievePlatformValueRequest<bool> focus:
				focus.TrySetResult(true);
				break;
			default:
				if (command == "RequestScrollTo" && VirtualView is IScrollView scroll)
					Phone.Post(scroll.ScrollFinished);
				break;
		}
	}
}

/// <summary>
/// What the app reaches through IPlatformApplication.Current: the app's services and application.
/// </summary>
sealed class PlatformApplication(IServiceProvider services, IApplication application) : IPlatformApplication
{
	public IServiceProvider Services { get; } = services;
	public IApplication Application { get; } = application;
}
