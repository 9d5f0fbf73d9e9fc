// Stand-in for the phone: its main (UI) thread, what it shows over the app (alerts, toasts, pickers)
// and the user's answers to them.
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Microsoft.Maui.Controls.Internals;

namespace PhoneStandIn;

/// <summary>
/// The phone's main thread and its screen outside the page. The app's work runs on one UI thread, as on
/// Android; async continuations come back to it. Alerts, action sheets, prompts and pickers wait for an
/// answer: the next of <see cref="Answers"/>, else the user's next line (<see cref="Answer"/>).
/// </summary>
public static class Phone
{
	static readonly BlockingCollection<(SendOrPostCallback, object)> queue = new();
	static readonly UiContext context = new();
	static readonly List<(string Text, Func<string, bool> TryAnswer)> questions = new();
	static readonly object gate = new();
	static int queued, operations, requests;
	static Thread thread;

	/// <summary>Answers scripted in advance, taken one per question before anybody is asked.</summary>
	public static ConcurrentQueue<string> Answers { get; } = new();

	/// <summary>Every alert, action sheet and prompt shown, as "title: message".</summary>
	public static List<string> Alerts { get; } = new();

	/// <summary>Every line the phone showed outside the page (alerts, toasts, loading, share, map, open).</summary>
	public static List<string> Log { get; } = new();

	/// <summary>Exceptions no app code caught: on a phone each would have closed the app.</summary>
	public static List<Exception> Crashes { get; } = new();

	/// <summary>Whether lines shown go to the console as well (tests may turn it off).</summary>
	public static bool Echo { get; set; } = true;

	/// <summary>The question waiting for the user, or null.</summary>
	public static string Pending { get { lock (gate) return questions.Count > 0 ? questions[0].Text : null; } }

	public static Thread UiThread { get { EnsureThread(); return thread; } }

	public static bool IsUiThread => Thread.CurrentThread == thread;

	static void EnsureThread()
	{
		lock (gate)
		{
			if (thread != null)
				return;
			thread = new Thread(() =>
			{
				SynchronizationContext.SetSynchronizationContext(context);
				foreach (var (work, state) in queue.GetConsumingEnumerable())
				{
					try { work(state); }
					catch (Exception e) { Crash(e); }
					finally { Interlocked.Decrement(ref queued); }
				}
			}) { IsBackground = true, Name = "main" };
			thread.Start();
			// Requests the app has in flight count as work still going on.
			ActivitySource.AddActivityListener(new ActivityListener
			{
				ShouldListenTo = source => source.Name == "System.Net.Http",
				Sample = (ref ActivityCreationOptions<ActivityContext> _) => ActivitySamplingResult.PropagationData,
				ActivityStarted = _ => Interlocked.Increment(ref requests),
				ActivityStopped = _ => Interlocked.Decrement(ref requests),
			});
		}
	}

	/// <summary>Queues work on the main thread, after <paramref name="delay"/> if given.</summary>
	public static void Post(Action work, TimeSpan delay = default)
	{
		EnsureThread();
		Interlocked.Increment(ref queued);
		if (delay <= TimeSpan.Zero)
			queue.Add((_ => work(), null));
		else
			Task.Delay(delay).ContinueWith(_ => queue.Add((_ => work(), null)));
	}

	/// <summary>Runs work on the main thread and waits for it; its exception is rethrown here.</summary>
	public static T Run<T>(Func<T> work)
	{
		if (UiThread == Thread.CurrentThread)
			return work();
		T result = default;
		ExceptionDispatchInfo error = null;
		using var done = new ManualResetEventSlim();
		Post(() =>
		{
			try { result = work(); }
			catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
			finally { done.Set(); }
		});
		done.Wait();
		error?.Throw();
		return result;
	}

	public static void Run(Action work) => Run(() => { work(); return 0; });

	/// <summary>
	/// Waits until the app settles: nothing queued on the main thread and no request in flight for 100 ms,
	/// or for 1 s while an async event handler or command is still running (unless it waits for an answer).
	/// Returns false if it did not settle within the timeout.
	/// </summary>
	public static bool WaitIdle(int timeoutMs = 10000)
	{
		if (IsUiThread)
			throw new InvalidOperationException("WaitIdle would block the main thread it waits for.");
		var clock = Stopwatch.StartNew();
		for (int quiet = 0; clock.ElapsedMilliseconds < timeoutMs;)
		{
			Thread.Sleep(10);
			quiet = Volatile.Read(ref queued) > 0 || Volatile.Read(ref requests) > 0 ? 0 : quiet + 1;
			if (quiet >= (Volatile.Read(ref operations) > 0 && Pending == null ? 100 : 10))
				return true;
		}
		return false;
	}

	/// <summary>Shows a line outside the page: on the console and in <see cref="Log"/>.</summary>
	public static void Show(string text)
	{
		lock (Log)
			Log.Add(text);
		if (Echo)
			Console.WriteLine(text);
	}

	/// <summary>Asks the user: <paramref name="tryAnswer"/> gets the answer and says whether it fits.</summary>
	public static void Ask(string text, Func<string, bool> tryAnswer)
	{
		Show(text);
		if (Answers.TryDequeue(out var answer))
		{
			Show("> " + answer);
			if (tryAnswer(answer))
				return;
			Show("[phone] not an answer: " + answer);
		}
		lock (gate)
			questions.Add((text, tryAnswer));
	}

	/// <summary>Answers the pending question; false (and it stays pending) if the answer does not fit it.</summary>
	public static bool Answer(string answer)
	{
		bool ok = Run(() =>
		{
			(string Text, Func<string, bool> TryAnswer) question;
			lock (gate)
			{
				if (questions.Count == 0)
					throw new InvalidOperationException("No question is waiting for an answer.");
				question = questions[0];
			}
			if (!question.TryAnswer(answer))
				return false;
			lock (gate)
				questions.Remove(question);
			return true;
		});
		if (!ok)
			Show("[phone] not an answer: " + answer);
		return ok;
	}

	/// <summary>
	/// Shows a dialog (kind: alert, sheet) and asks the user to choose one of its buttons, by text or
	/// number; gives the button chosen. Alerts and sheets are recorded in <see cref="Alerts"/>.
	/// </summary>
	public static void Choose(string kind, string title, string message, IList<string> buttons, Action<string> chosen)
	{
		lock (Alerts)
			Alerts.Add(title + ": " + message);
		var text = $"[{kind}] {title}" + (string.IsNullOrEmpty(message) ? "" : "\n  " + message) + "\n  "
			+ string.Join("   ", buttons.Select((b, i) => $"{i + 1}) {b}"));
		Ask(text, answer =>
		{
			var button = int.TryParse(answer.Trim(), out int n) && n >= 1 && n <= buttons.Count ? buttons[n - 1]
				: buttons.FirstOrDefault(b => string.Equals(b, answer.Trim(), StringComparison.OrdinalIgnoreCase));
			if (button == null)
				return false;
			chosen(button);
			return true;
		});
	}

	internal static void Crash(Exception e)
	{
		lock (Crashes)
			Crashes.Add(e);
		Show("[crash] " + e);
	}

	/// <summary>The main thread's context: posts go to its queue; async void work is counted.</summary>
	sealed class UiContext : SynchronizationContext
	{
		public override void Post(SendOrPostCallback d, object state)
		{
			EnsureThread();
			Interlocked.Increment(ref queued);
			queue.Add((d, state));
		}

		public override void Send(SendOrPostCallback d, object state) => Run(() => d(state));

		public override void OperationStarted() => Interlocked.Increment(ref operations);

		public override void OperationCompleted() => Interlocked.Decrement(ref operations);

		public override SynchronizationContext CreateCopy() => this;
	}
}

/// <summary>
/// The phone's dialogs for DisplayAlert, DisplayActionSheet and DisplayPromptAsync: a proxy of MAUI's
/// internal IAlertManagerSubscription, put in the window's services as a platform does.
/// </summary>
public class AlertDialogs : DispatchProxy
{
	public static object Create() => Create(typeof(Window).Assembly.GetType("Microsoft.Maui.Controls.Platform.IAlertManagerSubscription", true), typeof(AlertDialogs));

	protected override object Invoke(MethodInfo method, object[] args)
	{
		switch (args[1])
		{
			case AlertArguments a:
				Phone.Choose("alert", a.Title, a.Message, new[] { a.Accept, a.Cancel }.Where(b => b != null).ToList(), b => a.SetResult(b == a.Accept));
				break;
			case ActionSheetArguments s:
				var buttons = new[] { s.Destruction }.Concat(s.Buttons ?? []).Append(s.Cancel).Where(b => b != null).ToList();
				Phone.Choose("sheet", s.Title, null, buttons, s.SetResult);
				break;
			case PromptArguments p:
				lock (Phone.Alerts)
					Phone.Alerts.Add(p.Title + ": " + p.Message);
				Phone.Ask($"[prompt] {p.Title}\n  {p.Message}\n  (type the text, \"{p.Placeholder}\"{(string.IsNullOrEmpty(p.InitialValue) ? "" : $", now \"{p.InitialValue}\"")}; or {p.Cancel})", answer =>
				{
					p.SetResult(answer == p.Cancel ? null : answer);
					return true;
				});
				break;
		}
		return null;
	}
}
