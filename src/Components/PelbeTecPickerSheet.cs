using LanmeLia.Views.General;

namespace LanmeLia.Components;

/// <summary>
/// Lets the user add an attachment: an action sheet titled <see cref="Title"/> offers the camera
/// (when <see cref="FileTypes"/> allows images) and the file picker (limited to
/// <see cref="FileTypes"/>). A photo or a picked image raises <see cref="OnImageAvailable"/> with
/// its bytes; any other picked file raises <see cref="OnFileAvailable"/>. The control itself
/// shows nothing.
/// </summary>
public class PelbeTecPickerSheet : ContentView
{
    [Flags]
    public enum AllowedFileTypes
    {
        JPG = 1,
        PNG = 2,
        BMP = 4,
        PDF = 8,
        DOC = 16,
        XLS = 32,
        Images = JPG | PNG | BMP,
        All = Images | PDF | DOC | XLS
    }

    /// <summary>
    /// A picked file that is not an image. FileType is the lower-case extension without the dot
    /// ("pdf", "doc", ...); Data holds the file's bytes.
    /// </summary>
    public class PelbeTecPickerFile
    {
        public string FileType { get; set; }
        public string FileName { get; set; }
        public object Data { get; set; }
    }

    public delegate void ImageAvailableHandler(byte[] data);

    public delegate void FileAvailableHandler(PelbeTecPickerFile file);

    public static readonly BindableProperty TitleProperty =
        BindableProperty.Create(nameof(Title), typeof(string), typeof(PelbeTecPickerSheet), "Adicionar anexo");

    public static readonly BindableProperty FileTypesProperty =
        BindableProperty.Create(nameof(FileTypes), typeof(AllowedFileTypes), typeof(PelbeTecPickerSheet), AllowedFileTypes.All);

    public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
    public AllowedFileTypes FileTypes { get => (AllowedFileTypes)GetValue(FileTypesProperty); set => SetValue(FileTypesProperty, value); }

    public event ImageAvailableHandler OnImageAvailable;

    public event FileAvailableHandler OnFileAvailable;

    const string CameraOption = "Tirar foto";
    const string FileOption = "Escolher arquivo";
    const string CancelOption = "Cancelar";

    /// <summary>
    /// Extensions (without the dot), Android MIME types and Apple type identifiers per file type.
    /// </summary>
    static readonly (AllowedFileTypes Type, string[] Extensions, string[] Mimes, string[] Utis)[] Formats =
    {
        (AllowedFileTypes.JPG, new[] { "jpg", "jpeg" }, new[] { "image/jpeg" }, new[] { "public.jpeg" }),
        (AllowedFileTypes.PNG, new[] { "png" }, new[] { "image/png" }, new[] { "public.png" }),
        (AllowedFileTypes.BMP, new[] { "bmp" }, new[] { "image/bmp" }, new[] { "com.microsoft.bmp" }),
        (AllowedFileTypes.PDF, new[] { "pdf" }, new[] { "application/pdf" }, new[] { "com.adobe.pdf" }),
        (AllowedFileTypes.DOC, new[] { "doc", "docx" },
            new[] { "application/msword", "application/vnd.openxmlformats-officedocument.wordprocessingml.document" },
            new[] { "com.microsoft.word.doc", "org.openxmlformats.wordprocessingml.document" }),
        (AllowedFileTypes.XLS, new[] { "xls", "xlsx" },
            new[] { "application/vnd.ms-excel", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" },
            new[] { "com.microsoft.excel.xls", "org.openxmlformats.spreadsheetml.sheet" }),
    };

    public PelbeTecPickerSheet()
    {
        IsVisible = false;
        InputTransparent = true;
    }

    /// <summary>
    /// Offers camera or file, then raises the matching event. Cancelling does nothing; a failure
    /// is shown in an alert.
    /// </summary>
    public async Task Show()
    {
        var options = new List<string>();
        if ((FileTypes & AllowedFileTypes.Images) != 0)
            options.Add(CameraOption);
        options.Add(FileOption);

        var choice = await Shell.Current.DisplayActionSheet(Title, CancelOption, null, options.ToArray());
        try
        {
            if (choice == CameraOption)
                await TakePhoto();
            else if (choice == FileOption)
                await PickFile();
        }
        catch (Exception ex)
        {
            await Shell.Current.DisplayAlert("Erro", ex.Message, "OK");
        }
    }

    public void ToggleView() => _ = Show();

    async Task TakePhoto()
    {
        // A page holding its own camera view takes the photo there.
        Element host = Parent;
        while (host != null && host is not ICameraViewHost)
            host = host.Parent;
        var bytes = host is ICameraViewHost cameraHost ? await cameraHost.ShowAsync() : await CapturePhoto();
        if (bytes != null)
            OnImageAvailable?.Invoke(bytes);
    }

    /// <summary>
    /// A photo from the device camera, or null when the user cancels.
    /// </summary>
    internal static async Task<byte[]> CapturePhoto() =>
        await MediaPicker.Default.CapturePhotoAsync() is { } photo ? await ReadAllBytes(photo) : null;

    async Task PickFile()
    {
        var allowed = Formats.Where(f => FileTypes.HasFlag(f.Type)).ToArray();
        var extensions = allowed.SelectMany(f => f.Extensions).ToArray();
        var pickerTypes = new FilePickerFileType(new Dictionary<DevicePlatform, IEnumerable<string>>
        {
            { DevicePlatform.Android, allowed.SelectMany(f => f.Mimes).ToArray() },
            { DevicePlatform.iOS, allowed.SelectMany(f => f.Utis).ToArray() },
            { DevicePlatform.MacCatalyst, allowed.SelectMany(f => f.Utis).ToArray() },
            { DevicePlatform.WinUI, extensions.Select(e => "." + e).ToArray() },
            { DevicePlatform.Unknown, extensions.Select(e => "." + e).ToArray() },
        });

        var file = await FilePicker.Default.PickAsync(new PickOptions { PickerTitle = Title, FileTypes = pickerTypes });
        if (file is null)
            return;

        var extension = Path.GetExtension(file.FileName).TrimStart('.').ToLowerInvariant();
        var data = await ReadAllBytes(file);
        var isImage = Formats.Any(f => (f.Type & AllowedFileTypes.Images) != 0 && f.Extensions.Contains(extension));

        if (isImage && OnImageAvailable is not null)
            OnImageAvailable(data);
        else
            OnFileAvailable?.Invoke(new PelbeTecPickerFile { FileType = extension, FileName = file.FileName, Data = data });
    }

    /// <summary>
    /// Reads the file straight from its path when there is one, otherwise through its stream.
    /// </summary>
    internal static async Task<byte[]> ReadAllBytes(FileResult file)
    {
        if (!string.IsNullOrEmpty(file.FullPath) && File.Exists(file.FullPath))
            return await File.ReadAllBytesAsync(file.FullPath);

        using var stream = await file.OpenReadAsync();
        using var memory = new MemoryStream();
        await stream.CopyToAsync(memory);
        return memory.ToArray();
    }
}
