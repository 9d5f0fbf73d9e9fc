// Stand-in for the phone: its screen as text. It shows the current page's visible elements, numbers what
// can be tapped or typed into, and taps or types as the user's finger would.
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Input;
using Microsoft.Maui.Controls.Internals;

namespace PhoneStandIn;

public static class Screen
{
	/// <summary>One line of the screen; numbered if it can be tapped or typed into.</summary>
	sealed class Thing
	{
		public string Kind, Name, State = "";
		public int Depth, Number;
		public bool Enabled = true;
		public Action Tap;
		public Action<string> Type;

		public string Line => Kind == null ? Name : Kind + (string.IsNullOrEmpty(Name) ? "" : $" \"{Name}\"") + State + (Enabled ? "" : " (disabled)");
	}

	static readonly MethodInfo sendTapped = typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.NonPublic);
	static readonly ConditionalWeakTable<ItemsView, Dictionary<object, View>> realized = new();
	static readonly ConditionalWeakTable<ItemsView, Dictionary<string, View>> parts = new();
	static readonly CultureInfo brazil = CultureInfo.GetCultureInfo("pt-BR");

	/// <summary>The page the user sees: the top modal, else the Shell's (or navigation page's) current page.</summary>
	public static Page CurrentPage => Phone.Run(Top);

	public static string Render() => Phone.Run(() => Text(Top()));

	public static string Render(Page page) => Phone.Run(() => Text(page));

	/// <summary>Taps the numbered thing with this number, or whose text is (else contains) this text; waits until the app settles.</summary>
	public static void Tap(string what) => Tap(null, what);

	public static void Tap(Page page, string what) => Act(page, what, t => t.Tap != null, t => t.Tap());

	/// <summary>Types into the entry, editor, date or time field with this number or placeholder/title; waits until the app settles.</summary>
	public static void Type(string what, string text) => Type(null, what, text);

	public static void Type(Page page, string what, string text) => Act(page, what, t => t.Type != null, t => t.Type(text));

	/// <summary>Presses the phone's back button; waits until the app settles.</summary>
	public static void Back()
	{
		Phone.Run(() =>
		{
			var window = PhoneHost.Window;
			if (((IWindow)window).BackButtonClicked())
				return;
			if (window.Navigation.ModalStack.Count > 0)
				_ = window.Navigation.PopModalAsync();
			else
				Phone.Show("[back] the app would close");
		});
		Phone.WaitIdle();
	}

	/// <summary>Runs one user command: "tap N|text", "type N|text words...", "back".</summary>
	public static void Command(string line)
	{
		var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		switch (words.FirstOrDefault()?.ToLowerInvariant())
		{
			case "tap" when words.Length > 1:
				Tap(line.Trim()[3..].Trim());
				break;
			case "type" when words.Length > 1:
				Type(words[1], words.Length > 2 ? words[2] : "");
				break;
			case "back":
				Back();
				break;
			default:
				throw new ArgumentException("commands: tap N, type N text, back, quit");
		}
	}

	static Page Top()
	{
		var window = PhoneHost.Window ?? throw new InvalidOperationException("The app is not started (PhoneHost.Start).");
		var page = window.Navigation.ModalStack.LastOrDefault() ?? window.Page;
		while (true)
		{
			var inner = page switch
			{
				Shell shell => CurrentOf(shell),
				NavigationPage navigation => navigation.CurrentPage,
				TabbedPage tabs => tabs.CurrentPage,
				_ => null,
			};
			if (inner == null || inner == page)
				return page;
			page = inner;
		}
	}

	static Page CurrentOf(Shell shell)
	{
		PhoneHost.ShowCurrentContent(shell);
		return shell.CurrentPage;
	}

	static void Act(Page page, string what, Func<Thing, bool> can, Action<Thing> act)
	{
		Phone.Run(() =>
		{
			page ??= Top();
			what = what.Trim();
			var things = Collect(page).Where(t => t.Number > 0 && can(t)).ToList();
			var thing = int.TryParse(what, out int n) ? things.FirstOrDefault(t => t.Number == n)
				: things.FirstOrDefault(t => string.Equals(t.Name, what, StringComparison.OrdinalIgnoreCase))
					?? things.FirstOrDefault(t => t.Name?.Contains(what, StringComparison.OrdinalIgnoreCase) == true);
			if (thing == null)
				throw new InvalidOperationException($"No \"{what}\" to do that with on this screen:\n{Text(page)}");
			if (!thing.Enabled)
				throw new InvalidOperationException($"{thing.Kind} \"{thing.Name}\" is disabled.");
			act(thing);
		});
		Phone.WaitIdle();
	}

	static string Text(Page page)
	{
		var text = new StringBuilder($"=== {page.Title} ({page.GetType().Name}) ===\n");
		if (page.IsBusy)
			text.AppendLine("     (busy)");
		foreach (var thing in Collect(page))
			text.Append((thing.Number > 0 ? $"[{thing.Number}]" : "").PadRight(5)).Append(' ', 2 * thing.Depth).AppendLine(thing.Line);
		return text.ToString();
	}

	static List<Thing> Collect(Page page)
	{
		var things = new List<Thing>();
		if (page.Parent is Element parent && FindShellItem(parent) is { } item && Shell.GetTabBarIsVisible(page) && item.Items.Count(s => s.IsVisible) > 1)
			foreach (var section in item.Items.Where(s => s.IsVisible))
				things.Add(new Thing { Kind = "tab", Name = section.Title, State = section == item.CurrentItem ? " (current)" : "", Tap = () => ((IShellItemController)item).ProposeSection(section) });
		foreach (var tool in page.ToolbarItems)
			things.Add(new Thing { Kind = "toolbar", Name = tool.Text, Enabled = tool.IsEnabled, Tap = ((IMenuItemController)tool).Activate });
		Walk(page, 0, things, false);
		int number = 0;
		foreach (var thing in things.Where(t => t.Tap != null || t.Type != null))
			thing.Number = ++number;
		return things;
	}

	static ShellItem FindShellItem(Element e) => e as ShellItem ?? (e.Parent is { } p ? FindShellItem(p) : null);

	/// <summary>Adds the element's lines; quiet: inside something tappable, whose summary already has the texts.</summary>
	static void Walk(Element e, int depth, List<Thing> things, bool quiet)
	{
		if (e is VisualElement { IsVisible: false })
			return;
		if (e.Handler == null)
			PhoneHost.Attach(e);
		bool enabled = e is not VisualElement { IsEnabled: false };
		void Add(string kind, string name, string state = "", Action tap = null, Action<string> type = null) =>
			things.Add(new Thing { Kind = kind, Name = name, State = state, Depth = depth, Enabled = enabled, Tap = tap, Type = type });

		switch (e)
		{
			case Button b:
				Add("button", b.Text, tap: b.SendClicked);
				return;
			case Entry en:
				Add("entry", en.Placeholder, $" = \"{(en.IsPassword ? new string('•', en.Text?.Length ?? 0) : en.Text)}\"", type: t => Typing(en, t));
				return;
			case Editor ed:
				Add("editor", ed.Placeholder, $" = \"{ed.Text}\"", type: t => Typing(ed, t));
				return;
			case Switch s:
				Add("switch", s.AutomationId, s.IsToggled ? " on" : " off", tap: () => s.IsToggled = !s.IsToggled);
				return;
			case DatePicker d:
				Add("date", d.AutomationId, $" {d.Date:dd/MM/yyyy}", type: t => d.Date = DateTime.Parse(t, brazil));
				return;
			case TimePicker tp:
				Add("time", tp.AutomationId, $" {tp.Time:hh\\:mm}", type: t => tp.Time = TimeSpan.Parse(t, CultureInfo.InvariantCulture));
				return;
			case ListView list:
				WalkList(list, depth, things);
				return;
			case ItemsView items:
				WalkItems(items, depth, things);
				return;
			case ContentView component when component.GetType().Assembly != typeof(View).Assembly
				&& (component.GetType().GetEvent("Clicked") ?? component.GetType().GetEvent("Tapped")) is { } clicked:
				// A component of the app with a Clicked event: what taps it inside, else the component as one.
				var inner = new List<Thing>();
				foreach (var child in ((IVisualTreeElement)e).GetVisualChildren())
					Walk((Element)child, depth, inner, quiet);
				if (inner.Any(t => t.Tap != null))
					things.AddRange(inner);
				else
					Add("tap", Summary(e), tap: () => Raise(component, clicked));
				return;
		}

		if (e is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList() is { Count: > 0 } taps)
		{
			var single = taps.Where(t => t.NumberOfTapsRequired <= 1).ToList();
			Add("tap", Summary(e), tap: () => (single.Count > 0 ? single : taps).ForEach(t => sendTapped.Invoke(t, [view, null])));
			quiet = true;
			depth++;
		}
		else if (e is Label label)
		{
			if (!quiet && Text(label) is { Length: > 0 } text)
				Add(null, text);
			return;
		}
		else if (e is ActivityIndicator { IsRunning: true })
			Add(null, "(busy)");
		foreach (var child in ((IVisualTreeElement)e).GetVisualChildren())
			Walk((Element)child, depth, things, quiet);
	}

	static void Typing(InputView input, string text)
	{
		((IView)input).IsFocused = true;
		// The whole string is set in one change with focus raised around it, so text handlers see
		// only the final value; a keyboard on a real phone changes the text one character at a
		// time, and the handlers run for each of those changes.
		input.Text = text;
		((IView)input).IsFocused = false;
	}

	static void Raise(ContentView component, EventInfo clicked)
	{
		for (var type = component.GetType(); type != null; type = type.BaseType)
			if (type.GetField(clicked.Name, BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(component) is Delegate handler)
			{
				handler.DynamicInvoke(component, EventArgs.Empty);
				break;
			}
		if (component.GetType().GetProperty("Command")?.GetValue(component) is ICommand command)
		{
			var parameter = component.GetType().GetProperty("CommandParameter")?.GetValue(component);
			if (command.CanExecute(parameter))
				command.Execute(parameter);
		}
	}

	static string Text(Label label) => (label.FormattedText?.ToString() ?? label.Text)?.Trim();

	/// <summary>The visible texts inside an element, else a name for it.</summary>
	static string Summary(Element e)
	{
		var texts = new List<string>();
		void Gather(Element x)
		{
			if (x is VisualElement { IsVisible: false })
				return;
			var text = x switch { Label l => Text(l), Button b => b.Text, _ => null };
			if (!string.IsNullOrWhiteSpace(text))
				texts.Add(text.Trim());
			foreach (var child in ((IVisualTreeElement)x).GetVisualChildren())
				Gather((Element)child);
		}
		Gather(e);
		return texts.Count > 0 ? string.Join(" | ", texts) : Describe(e);
	}

	static string Describe(Element e)
	{
		string Image(Element x) => x switch
		{
			Image { Source: FileImageSource f } => f.File,
			ImageButton { Source: FileImageSource f } => f.File,
			Image { Source: FontImageSource f } => f.Glyph,
			_ => ((IVisualTreeElement)x).GetVisualChildren().Select(c => Image((Element)c)).FirstOrDefault(s => s != null),
		};
		return e.AutomationId ?? SemanticProperties.GetDescription(e) ?? Image(e) ?? e.GetType().Name;
	}

	static void WalkList(ListView list, int depth, List<Thing> things)
	{
		if (list.Header is View header)
			Walk(header, depth, things, false);
		else if (list.Header is string title)
			things.Add(new Thing { Name = title, Depth = depth });
		var rows = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
		for (int g = 0; g < (list.IsGroupingEnabled ? rows.Count : 1); g++)
		{
			var group = list.IsGroupingEnabled ? rows.GetGroup(g) : rows;
			if (list.IsGroupingEnabled && group.HeaderContent is { } head)
				things.Add(new Thing { Name = CellText(head), Depth = depth });
			for (int i = 0; i < group.Count; i++)
			{
				var cell = group[i];
				var view = (cell as ViewCell)?.View;
				int groupIndex = g, index = i;
				things.Add(new Thing { Kind = "row", Name = view != null ? Summary(view) : CellText(cell), Depth = depth, Enabled = cell.IsEnabled && list.IsEnabled, Tap = () => list.NotifyRowTapped(groupIndex, index, cell) });
				if (view != null)
					Walk(view, depth + 1, things, true);
			}
		}
	}

	static string CellText(Cell cell) => cell switch
	{
		TextCell t => string.Join(" | ", new[] { t.Text, t.Detail }.Where(s => !string.IsNullOrEmpty(s))),
		SwitchCell s => $"{s.Text} {(s.On ? "on" : "off")}",
		EntryCell en => $"{en.Label} = {en.Text}",
		ViewCell v => v.View != null ? Summary(v.View) : "",
		_ => cell?.ToString(),
	};

	static void WalkItems(ItemsView items, int depth, List<Thing> things)
	{
		void Part(object part, DataTemplate template, string key)
		{
			if (part is View view)
				Walk(view, depth, things, false);
			else if (template != null)
			{
				var cache = parts.GetValue(items, _ => new());
				if (!cache.TryGetValue(key, out var made))
					cache[key] = made = Make(items, template, part ?? items.BindingContext);
				made.BindingContext = part ?? items.BindingContext;
				Walk(made, depth, things, false);
			}
			else if (part != null)
				things.Add(new Thing { Name = part.ToString(), Depth = depth });
		}
		var structured = items as StructuredItemsView;
		if (structured != null)
			Part(structured.Header, structured.HeaderTemplate, "header");

		// What the list shows: for a grouped list each group's header, then the group's items.
		var shown = new List<(object Item, DataTemplate Template, bool Header)>();
		var groups = items as GroupableItemsView;
		foreach (var item in items.ItemsSource ?? Array.Empty<object>())
		{
			if (groups is { IsGrouped: true } && item is IEnumerable group)
			{
				if (groups.GroupHeaderTemplate != null)
					shown.Add((item, groups.GroupHeaderTemplate, true));
				foreach (var member in group)
					shown.Add((member, items.ItemTemplate, false));
			}
			else if (item != null)
				shown.Add((item, items.ItemTemplate, false));
		}
		var views = Realize(items, shown);
		if (shown.Count == 0)
			Part(items.EmptyView, items.EmptyViewTemplate, "empty");

		var selectable = items as SelectableItemsView;
		for (int i = 0; i < shown.Count; i++)
		{
			var item = shown[i].Item;
			if (shown[i].Header || selectable == null || selectable.SelectionMode == SelectionMode.None)
			{
				Walk(views[i], depth, things, false);
				continue;
			}
			bool selected = selectable.SelectionMode == SelectionMode.Single ? Equals(selectable.SelectedItem, item) : selectable.SelectedItems.Contains(item);
			things.Add(new Thing { Kind = "item", Name = Summary(views[i]), State = selected ? " (selected)" : "", Depth = depth, Enabled = items.IsEnabled, Tap = () => Select(selectable, item) });
			Walk(views[i], depth + 1, things, true);
		}
		if (structured != null)
			Part(structured.Footer, structured.FooterTemplate, "footer");
	}

	/// <summary>
	/// The views of a list's items, made from its template (or template selector) with the item as their
	/// BindingContext, as a platform's list does; kept while the item stays in the list.
	/// </summary>
	static List<View> Realize(ItemsView items, List<(object Item, DataTemplate Template, bool Header)> shown)
	{
		var before = realized.GetValue(items, _ => new(ReferenceEqualityComparer.Instance));
		var now = new Dictionary<object, View>(ReferenceEqualityComparer.Instance);
		// Every item in the source gets a view at once, where a platform list builds views only
		// for the rows scrolled into sight.
		var views = shown.Select(s => now[s.Item] = now.GetValueOrDefault(s.Item) ?? (before.Remove(s.Item, out var v) ? v : Make(items, s.Template, s.Item))).ToList();
		foreach (var gone in before.Values)
			items.RemoveLogicalChild(gone);
		realized.AddOrUpdate(items, now);
		return views;
	}

	static View Make(ItemsView items, DataTemplate template, object item)
	{
		var content = template?.SelectDataTemplate(item, items).CreateContent();
		var view = content as View ?? (content as ViewCell)?.View ?? new Label { Text = item?.ToString() };
		view.BindingContext = item;
		items.AddLogicalChild(view);
		PhoneHost.Attach(view);
		return view;
	}

	static void Select(SelectableItemsView list, object item)
	{
		if (list.SelectionMode == SelectionMode.Single)
			list.SelectedItem = item;
		else
		{
			var selected = list.SelectedItems.ToList();
			if (!selected.Remove(item))
				selected.Add(item);
			list.UpdateSelectedItems(selected);
		}
	}
}
