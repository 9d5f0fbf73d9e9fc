// Stand-in for the phone: the device services that the plain net10.0 build of MAUI leaves unimplemented,
// installed where the platform build would install them.
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Media;
using Microsoft.Maui.Networking;

namespace PhoneStandIn;

public static class DeviceServices
{
	/// <summary>
	/// Installs the phone's services: dispatcher, preferences (dataDir/preferences.json), app data folder
	/// (dataDir/files, dataDir/cache), named font sizes, camera, file picker, share, map, launcher,
	/// and sends toasts and UserDialogs to the phone's screen. MAUI keeps the setters internal: reflection.
	/// </summary>
	public static void Install(string dataDir)
	{
		Directory.CreateDirectory(dataDir);
		// The phone's locale: Brazilian Portuguese, for the main thread and every other.
		CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.GetCultureInfo("pt-BR");
		DispatcherProvider.SetCurrent(new PhoneDispatcher());
		SetDefault(typeof(Preferences), new JsonPreferences(Path.Combine(dataDir, "preferences.json")));
		SetDefault(typeof(FileSystem), new PhoneFileSystem(dataDir));
		var device = new PhoneDevice();
		foreach (var facade in new[] { typeof(MediaPicker), typeof(FilePicker), typeof(Share), typeof(Map), typeof(Launcher) })
			SetDefault(facade, device);
		DependencyService.Register<IFontNamedSizeService, FontNamedSizes>();
		CommunityToolkit.Maui.Alerts.Toast.Shown = text => Phone.Show("[toast] " + text);
		Acr.UserDialogs.UserDialogs.Shown = Phone.Show;
	}

	static void SetDefault(Type facade, object implementation)
	{
		var set = facade.GetMethod("SetDefault", BindingFlags.Static | BindingFlags.NonPublic)
			?? facade.GetMethod("SetCurrent", BindingFlags.Static | BindingFlags.NonPublic)
			?? throw new MissingMethodException(facade.Name, "SetDefault");
		set.Invoke(null, [implementation]);
	}
}

/// <summary>The main thread's dispatcher, for every thread (as the app's one UI thread).</summary>
public sealed class PhoneDispatcher : IDispatcher, IDispatcherProvider
{
	public bool IsDispatchRequired => !Phone.IsUiThread;

	public bool Dispatch(Action action) { Phone.Post(action); return true; }

	public bool DispatchDelayed(TimeSpan delay, Action action) { Phone.Post(action, delay); return true; }

	public IDispatcherTimer CreateTimer() => new Timer();

	public IDispatcher GetForCurrentThread() => this;

	sealed class Timer : IDispatcherTimer
	{
		System.Threading.Timer timer;

		public TimeSpan Interval { get; set; }
		public bool IsRepeating { get; set; } = true;
		public bool IsRunning => timer != null;
		public event EventHandler Tick;

		public void Start()
		{
			Stop();
			var every = Interval > TimeSpan.Zero ? Interval : TimeSpan.FromMilliseconds(1);
			timer = new System.Threading.Timer(_ => Phone.Post(OnTick), null, every, IsRepeating ? every : Timeout.InfiniteTimeSpan);
		}

		void OnTick()
		{
			if (!IsRunning)
				return;
			if (!IsRepeating)
				Stop();
			Tick?.Invoke(this, EventArgs.Empty);
		}

		public void Stop()
		{
			timer?.Dispose();
			timer = null;
		}
	}
}

/// <summary>Preferences kept in one JSON file: { sharedName: { key: value } }, "" for the default store.</summary>
public sealed class JsonPreferences(string file) : IPreferences
{
	readonly JsonObject stores = File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)).AsObject() : new JsonObject();

	JsonObject Store(string sharedName) => (stores[sharedName ?? ""] ??= new JsonObject()).AsObject();

	public bool ContainsKey(string key, string sharedName = null) { lock (stores) return Store(sharedName).ContainsKey(key); }

	public void Remove(string key, string sharedName = null) { lock (stores) { Store(sharedName).Remove(key); Save(); } }

	public void Clear(string sharedName = null) { lock (stores) { Store(sharedName).Clear(); Save(); } }

	public void Set<T>(string key, T value, string sharedName = null)
	{
		lock (stores)
		{
			if (value == null)
				Store(sharedName).Remove(key);
			else
				Store(sharedName)[key] = JsonSerializer.SerializeToNode(value);
			Save();
		}
	}

	public T Get<T>(string key, T defaultValue, string sharedName = null)
	{
		lock (stores)
		{
			try { return Store(sharedName)[key] is { } value ? value.Deserialize<T>() : defaultValue; }
			catch (Exception e) when (e is JsonException or InvalidOperationException or FormatException) { return defaultValue; }
		}
	}

	void Save() => File.WriteAllText(file, stores.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
}

/// <summary>The app's folders on the phone; its package files are the files beside the program.</summary>
public sealed class PhoneFileSystem(string dataDir) : IFileSystem
{
	public string CacheDirectory => Directory.CreateDirectory(Path.Combine(dataDir, "cache")).FullName;

	public string AppDataDirectory => Directory.CreateDirectory(Path.Combine(dataDir, "files")).FullName;

	/// <summary>
	/// Package files are read from the program's own folder, not from the app package's assets as
	/// on Android; a missing file makes File.OpenRead throw.
	/// </summary>
	public Task<Stream> OpenAppPackageFileAsync(string filename) => Task.FromResult<Stream>(File.OpenRead(Path.Combine(AppContext.BaseDirectory, filename)));

	public Task<bool> AppPackageFileExistsAsync(string filename) => Task.FromResult(File.Exists(Path.Combine(AppContext.BaseDirectory, filename)));
}

/// <summary>Android's named font sizes, for FontSize="Micro|Small|Medium|Large|..." in XAML.</summary>
public sealed class FontNamedSizes : IFontNamedSizeService
{
	public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
	{
		NamedSize.Micro => 10,
		NamedSize.Small => 14,
		NamedSize.Medium => 17,
		NamedSize.Large => 22,
		NamedSize.Body => 16,
		NamedSize.Caption => 12,
		NamedSize.Header => 96,
		NamedSize.Subtitle => 16,
		NamedSize.Title => 24,
		_ => 14,
	};
}

/// <summary>
/// Camera, gallery and file picker ask the user for the path of a file that stands for the photo or the
/// document (empty answer: cancelled); share, map and launcher print what they would open.
/// </summary>
public sealed class PhoneDevice : IMediaPicker, IFilePicker, IShare, IMap, ILauncher
{
	static Task<FileResult> AskFile(string what, string title = null)
	{
		var result = new TaskCompletionSource<FileResult>(TaskCreationOptions.RunContinuationsAsynchronously);
		// Unlike the platform pickers, this shows no system picker UI and applies neither the file
		// types in PickOptions nor MediaPickerOptions; only the picker title labels the question.
		// An answer naming a file that does not exist returns false, so the question stays
		// pending.
		Phone.Ask($"[{what}] {title}{(string.IsNullOrEmpty(title) ? "" : ": ")}path of the file (empty: cancel)", answer =>
		{
			answer = answer.Trim().Trim('"');
			if (answer.Length == 0)
				return result.TrySetResult(null);
			if (!File.Exists(answer))
				return false;
			return result.TrySetResult(new FileResult(Path.GetFullPath(answer), ContentType(answer)));
		});
		return result.Task;
	}

	static async Task<List<FileResult>> AskFiles(string what, string title = null) => await AskFile(what, title) is { } file ? [file] : [];

	static string ContentType(string path) => Path.GetExtension(path).ToLowerInvariant() switch
	{
		".jpg" or ".jpeg" => "image/jpeg",
		".png" => "image/png",
		".gif" => "image/gif",
		".webp" => "image/webp",
		".heic" => "image/heic",
		".mp4" => "video/mp4",
		".pdf" => "application/pdf",
		".txt" => "text/plain",
		_ => "application/octet-stream",
	};

	static Task<bool> Open(string line) { Phone.Show(line); return Task.FromResult(true); }

	/// <summary>
	/// Reported as true on any machine, whereas the platform checks whether the device has a
	/// camera.
	/// </summary>
	public bool IsCaptureSupported => true;
	public Task<FileResult> PickPhotoAsync(MediaPickerOptions options = null) => AskFile("gallery");
	public Task<List<FileResult>> PickPhotosAsync(MediaPickerOptions options = null) => AskFiles("gallery");
	public Task<FileResult> CapturePhotoAsync(MediaPickerOptions options = null) => AskFile("camera");
	public Task<FileResult> PickVideoAsync(MediaPickerOptions options = null) => AskFile("gallery video");
	public Task<List<FileResult>> PickVideosAsync(MediaPickerOptions options = null) => AskFiles("gallery video");
	public Task<FileResult> CaptureVideoAsync(MediaPickerOptions options = null) => AskFile("camera video");

	public Task<FileResult> PickAsync(PickOptions options = null) => AskFile("files", options?.PickerTitle);
	public async Task<IEnumerable<FileResult>> PickMultipleAsync(PickOptions options = null) => await AskFiles("files", options?.PickerTitle);

	public Task RequestAsync(ShareTextRequest request) => Open($"[share] {request.Title} {request.Text} {request.Uri}".Replace("  ", " ").Trim());
	public Task RequestAsync(ShareFileRequest request) => Open($"[share] {request.Title} {request.File?.FullPath}".Trim());
	public Task RequestAsync(ShareMultipleFilesRequest request) => Open($"[share] {request.Title} {string.Join(", ", request.Files.Select(f => f.FullPath))}".Trim());

	public Task OpenAsync(double latitude, double longitude, MapLaunchOptions options) => Open(FormattableString.Invariant($"[map] {latitude},{longitude} {options?.Name}").Trim());
	public Task OpenAsync(Placemark placemark, MapLaunchOptions options) => Open($"[map] {placemark} {options?.Name}".Trim());
	public Task<bool> TryOpenAsync(double latitude, double longitude, MapLaunchOptions options) => OpenAsync(latitude, longitude, options).ContinueWith(_ => true);
	public Task<bool> TryOpenAsync(Placemark placemark, MapLaunchOptions options) => OpenAsync(placemark, options).ContinueWith(_ => true);

	/// <summary>
	/// Every URI counts as openable here, whereas the platform launcher asks the system whether
	/// some app can handle it.
	/// </summary>
	public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(true);
	public Task<bool> OpenAsync(Uri uri) => Open($"[open] {uri}");
	public Task<bool> OpenAsync(OpenFileRequest request) => Open($"[open] {request.File?.FullPath}");
	public Task<bool> TryOpenAsync(Uri uri) => OpenAsync(uri);
}
