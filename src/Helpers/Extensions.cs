using LanmeLia.Models;

namespace LanmeLia.Helpers;

public static class Extensions
{
	public static bool IsNullOrEmpty<T>(this IEnumerable<T> src) => src == null || !src.Any();

	public static ObservableListCollection<T> ToObservableListCollection<T>(this IEnumerable<T> src) => new(src);

	/// <summary>
	/// The text an enum member shows in the app (its Description).
	/// </summary>
	public static string GetResourceValue(this Enum value) => Utils.GetEnumDescription(value);

	/// <summary>
	/// The image's bytes as base64, or null when the image cannot be read (e.g. a missing file).
	/// </summary>
	public static string ToBase64String(this ImageSource src)
	{
		using var stream = src switch
		{
			StreamImageSource s => s.Stream(CancellationToken.None).GetAwaiter().GetResult(),
			FileImageSource f when File.Exists(f.File) => File.OpenRead(f.File),
			_ => null
		};
		if (stream == null)
			return null;
		using var memory = new MemoryStream();
		stream.CopyTo(memory);
		return Convert.ToBase64String(memory.ToArray());
	}
}
