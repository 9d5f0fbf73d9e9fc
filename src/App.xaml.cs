namespace LanmeLia;

public partial class App : Application
{
	/// <summary>
	/// The app's services, for pages that are not built by the container.
	/// </summary>
	public static IServiceProvider Services { get; private set; }

	public App(IServiceProvider services)
	{
		Services = services;
		InitializeComponent();
	}

	protected override Window CreateWindow(IActivationState activationState) => new Window(new AppShell());

	public static Task GoToAsync(string route, IDictionary<string, object> query = null) =>
		query == null ? Shell.Current.GoToAsync(route) : Shell.Current.GoToAsync(route, new ShellNavigationQueryParameters(query));
}
