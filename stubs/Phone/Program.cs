// Stand-in for the phone: a console program that hosts the LanmeLia app as Android would, shows the
// current page as text and reads the user's commands (tap N, type N text, back, quit) from standard input.
using PhoneStandIn;

string api = null, data = Path.Combine(Path.GetTempPath(), "lanmelia-phone");
for (int i = 0; i + 1 < args.Length; i++)
	if (args[i] == "--api")
		api = args[++i];
	else if (args[i] == "--data")
		data = args[++i];
if (api == null)
{
	Console.Error.WriteLine("usage: Phone --api http://127.0.0.1:PORT/api/ [--data DIR]");
	return 2;
}

PhoneHost.Start(api, data);
while (true)
{
	bool settled = Phone.WaitIdle();
	string line;
	if (Phone.Pending != null)
	{
		Console.Write("? ");
		if ((line = Read()) == null)
			break;
		Phone.Answer(line);
		continue;
	}
	var screen = Steady();
	if (Phone.Pending != null)
		continue;
	Console.Write(screen);
	if (!settled)
		Console.WriteLine("(the app is still working)");
	Console.Write("> ");
	if ((line = Read()) == null || line.Trim() == "quit")
		break;
	try
	{
		Screen.Command(line);
	}
	catch (Exception e)
	{
		Console.WriteLine("[phone] " + e.Message);
	}
}
return 0;

// The screen once it has stopped changing for a moment (a page may still update after a timer),
// as a person would look at it.
static string Steady()
{
	var screen = Screen.Render();
	var quiet = System.Diagnostics.Stopwatch.StartNew();
	for (var clock = System.Diagnostics.Stopwatch.StartNew(); quiet.ElapsedMilliseconds < 1200 && clock.ElapsedMilliseconds < 10000 && Phone.Pending == null;)
	{
		Thread.Sleep(100);
		var now = Screen.Render();
		if (now != screen)
		{
			screen = now;
			quiet.Restart();
		}
	}
	return screen;
}

// A line from the user; echoed when the commands come from a pipe, so the transcript reads as a session.
static string Read()
{
	var line = Console.ReadLine();
	if (line != null && Console.IsInputRedirected)
		Console.WriteLine(line);
	return line;
}
