// Stands in for CommunityToolkit.Maui (CommunityToolkit.Maui.Alerts): a toast handed to the phone stand-in.
using CommunityToolkit.Maui.Core;

namespace CommunityToolkit.Maui.Alerts;

/// <summary>A toast message. <see cref="Show"/> hands its text to <see cref="Shown"/>.</summary>
public class Toast : IToast
{
    /// <summary>Where shown toasts go; the phone stand-in may replace it. Defaults to the console.</summary>
    public static Action<string> Shown { get; set; } = text => Console.WriteLine("[toast] " + text);

    public string Text { get; private init; } = string.Empty;

    public static IToast Make(string text)
    {
        ArgumentNullException.ThrowIfNull(text);
        return new Toast { Text = text };
    }

    public Task Show(CancellationToken token = default)
    {
        token.ThrowIfCancellationRequested();
        Shown?.Invoke(Text);
        return Task.CompletedTask;
    }
}
