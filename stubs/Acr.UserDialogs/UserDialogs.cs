// Stands in for Acr.UserDialogs: loading indicator and toast, handed to the phone stand-in.
namespace Acr.UserDialogs;

public interface IUserDialogs
{
    void ShowLoading(string title = null);

    void HideLoading();

    IDisposable Toast(string title, TimeSpan? dismissTimer = null);
}

public static class UserDialogs
{
    /// <summary>Where what the dialogs show goes; the phone stand-in may replace it. Defaults to the console.</summary>
    public static Action<string> Shown { get; set; } = Console.WriteLine;

    /// <summary>The dialogs the app uses; replaceable.</summary>
    public static IUserDialogs Instance { get; set; } = new UserDialogsImplementation();
}

/// <summary>Shows loading and toasts as lines handed to <see cref="UserDialogs.Shown"/>.</summary>
public class UserDialogsImplementation : IUserDialogs
{
    readonly object gate = new();

    /// <summary>Whether a loading indicator is up.</summary>
    bool loading;

    public void ShowLoading(string title = null)
    {
        lock (gate)
            loading = true;
        UserDialogs.Shown?.Invoke("[loading] " + title);
    }

    public void HideLoading()
    {
        lock (gate)
        {
            if (!loading)
                return;
            loading = false;
        }
        UserDialogs.Shown?.Invoke("[loading done]");
    }

    public IDisposable Toast(string title, TimeSpan? dismissTimer = null)
    {
        UserDialogs.Shown?.Invoke("[toast] " + title);
        return new ToastHandle();
    }

    /// <summary>Dismisses a toast; a printed toast has nothing left to take down.</summary>
    sealed class ToastHandle : IDisposable
    {
        public void Dispose() { }
    }
}
