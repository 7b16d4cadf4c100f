// The example host: plays the ERP host's part for the add-on. It loads the add-on into the host
// stand-in (stubs/PX), empties the in-memory database and runs a script, one command a line, printing
// what each did (commands: README.md). An error is printed as "error: <message>" and the script goes on.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Alvinix.CM;
using PX.Data;
using PX.SM;

static class Program
{
	static readonly Type[] Types = new[] { typeof(TALNEMEXSetup).Assembly, typeof(PXGraph).Assembly }
		.SelectMany(a => a.GetTypes()).ToArray();
	static PXGraph graph;

	static int Main(string[] args)
	{
		if (args.Length != 1) { Console.Error.WriteLine("usage: Host <script>"); return 2; }
		// The signed-in user's locale: amounts in mail templates print as the host's users see them.
		CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("en-US");
		PXDatabase.Reset();
		foreach (var line in File.ReadLines(args[0]).Select(l => l.Trim()).Where(l => l.Length > 0))
		{
			Console.WriteLine(line.StartsWith('#') ? line : "> " + line);
			if (line.StartsWith('#')) continue;
			try { Run(Regex.Matches(line, "(?:[^\\s\"]+|\"[^\"]*\")+").Select(m => m.Value).ToArray()); }
			catch (Exception e) { Error(e); }
		}
		return 0;
	}

	static void Run(string[] t)
	{
		var pairs = t.Skip(2).Select(p => p.Split('=', 2)).Select(p => (Name: p[0], Text: p.Length > 1 ? p[1].Trim('"') : "")).ToList();
		PXView view;
		switch (t[0])
		{
			case "row":
				var plain = PXGraph.CreateInstance<PXGraph>();
				var type = Find(t[1], typeof(IBqlTable));
				var cache = plain.Caches[type];
				// Field=null leaves the column NULL, as in rows saved before the column existed.
				var row = Set(cache, cache.Insert(), pairs.Where(p => p.Text != "null").ToList());
				foreach (var name in pairs.Where(p => p.Text == "null").Select(p => Field(cache, p.Name)?.Name ?? p.Name))
				{
					cache.SetValue(row, name, null);
					PXDefaultAttribute.SetPersistingCheck(cache, name, row, PXPersistingCheck.Nothing);
				}
				plain.Persist();
				var keys = cache.Keys.Concat(type.GetProperties().Where(p => p.IsDefined(typeof(PXDBIdentityAttribute), true)).Select(p => p.Name));
				Console.WriteLine($"  saved {type.Name}: {Format(cache, row, keys.Distinct(StringComparer.OrdinalIgnoreCase))}");
				break;
			case "user":
				var user = User(t[1]);
				PXHost.Accessinfo.UserID = user.PKID;
				PXHost.Accessinfo.UserName = user.Username;
				Console.WriteLine($"  signed in as {user.Username}");
				break;
			case "date":
				PXHost.Accessinfo.BusinessDate = (DateTime)Value(typeof(DateTime), t[1]);
				Console.WriteLine($"  business date {Show(PXHost.Accessinfo.BusinessDate)}");
				break;
			case "publish":
				var logged = Customization.CustomizationPlugin.Log.Count;
				new Collections.Plugin.TALNEMEXCollectionsPlugin().UpdateDatabase();
				foreach (var l in Customization.CustomizationPlugin.Log.Skip(logged)) Console.WriteLine("  log: " + l);
				break;
			case "open":
				// The user is signed in to the screen of the graph's site map row, in its dotted form (none without a row).
				var graphType = Find(t[1], typeof(PXGraph));
				var screenID = PXSelect<SiteMap, Where<SiteMap.graphtype, Equal<Required<SiteMap.graphtype>>>>.Select(PXGraph.CreateInstance<PXGraph>(), graphType.FullName)
					.RowCast<SiteMap>().FirstOrDefault()?.ScreenID;
				PXHost.Accessinfo.ScreenID = screenID == null ? null : string.Join(".", screenID.Chunk(2).Select(c => new string(c)));
				graph = PXGraph.CreateInstance(graphType);
				Console.WriteLine($"  views: {string.Join(", ", graph.Views.Keys)}");
				break;
			case "insert":
			case "set":
				view = View(t[1]);
				if (t[0] == "insert" && !Shown(view.Cache, view.Cache.Current).AllowInsert) throw new Exception($"{t[1]}: new rows cannot be added");
				row = t[0] == "insert" ? view.Cache.Insert() : view.Cache.Current ?? throw new Exception($"{t[1]} has no current row");
				view.Cache.Current = Set(view.Cache, row, pairs, true);
				// The screen refreshes after the change: the rules set in RowSelected hold at the next Save.
				Shown(view.Cache, view.Cache.Current);
				Console.WriteLine("  " + Format(view.Cache, view.Cache.Current, t[0] == "set" ? pairs.Select(p => p.Name) : null));
				break;
			case "find":
				view = View(t[1]);
				view.Cache.Current = Rows(view).FirstOrDefault(r => Matches(view.Cache, r, pairs)) ?? throw new Exception($"no such row in {t[1]}");
				Console.WriteLine("  " + Format(view.Cache, view.Cache.Current));
				break;
			case "check":
				view = View(t[1]);
				var ticked = Rows(view).Where(r => Matches(view.Cache, r, pairs)).ToList();
				foreach (var r in ticked) Set(view.Cache, r, new() { ("Selected", "true") }, true);
				Console.WriteLine($"  ticked {ticked.Count} row(s)");
				break;
			case "answer":
				PXHost.DialogAnswer = Enum.Parse<WebDialogResult>(t[1], true);
				Console.WriteLine($"  the next dialog is answered {PXHost.DialogAnswer}");
				break;
			case "press":
				if (graph == null) throw new Exception("no screen is open");
				PXHost.ProcessingMessages.Clear();
				PXHost.LastOperationError = null;
				try { (graph.Actions[t[1]] ?? throw new Exception($"{graph.GetType().Name} has no action {t[1]}")).Press(); Console.WriteLine("  done"); }
				catch (PXRedirectRequiredException e)
				{
					graph = e.Graph;
					var current = graph.PrimaryItemType == null ? null : graph.Caches[graph.PrimaryItemType].Current;
					Console.WriteLine($"  opened {graph.GetType().Name}" + (current == null ? "" : ": " + Format(graph.Caches[graph.PrimaryItemType], current)));
				}
				catch (PXBaseRedirectException e) { Console.WriteLine($"  {e.GetType().Name}: {e.Message}"); }
				foreach (var (r, level, message) in PXHost.ProcessingMessages)
					Console.WriteLine($"  {level}: {message}" + (r == null ? "" : $" ({Format(graph.Caches[r.GetType()], r)})"));
				if (PXHost.LastOperationError != null) Error(PXHost.LastOperationError);
				break;
			case "show":
				view = View(t[1]);
				var rows = Rows(view).ToList();
				foreach (var r in rows) Console.WriteLine("  " + Format(view.Cache, r, t.Skip(2)));
				if (rows.Count == 0) Console.WriteLine("  (no rows)");
				break;
			default: throw new Exception($"unknown command {t[0]}");
		}
	}

	// By simple name; of same-named types (a host DAC and its namesake in another namespace) the base one.
	static Type Find(string name, Type kind)
	{
		var found = Types.Where(x => x.Name == name && kind.IsAssignableFrom(x) && !x.IsAbstract).ToList();
		return found.FirstOrDefault(x => !found.Any(y => y != x && y.IsAssignableFrom(x))) ?? throw new Exception($"no {kind.Name} named {name}");
	}

	static PXView View(string name) => (graph ?? throw new Exception("no screen is open")).Views.TryGetValue(name, out var v) ? v
		: throw new Exception($"{graph.GetType().Name} has no view {name}");

	static IEnumerable<object> Rows(PXView view) => view.SelectMulti().Select(i => i is PXResult r ? r[view.GetItemType()] : i);

	static Users User(string name) => PXSelect<Users, Where<Users.username, Equal<Required<Users.username>>>>.Select(PXGraph.CreateInstance<PXGraph>(), name)
		.RowCast<Users>().FirstOrDefault() ?? throw new Exception($"no user {name}");

	// The row's fields with their types: the DAC's own properties and those of its cache extensions.
	static IEnumerable<PropertyInfo> Fields(Type dac) => Types
		.Where(x => x.BaseType is { IsGenericType: true } b && b.Name.StartsWith("PXCacheExtension") && b.GetGenericArguments().Last().IsAssignableFrom(dac))
		.Prepend(dac).SelectMany(x => x.GetProperties()).Where(p => p.IsDefined(typeof(PXEventSubscriberAttribute), true));

	static PropertyInfo Field(PXCache cache, string name) => Fields(cache.GetItemType()).FirstOrDefault(p => p.Name.Equals(name, StringComparison.OrdinalIgnoreCase));

	// The screen shows its current record and the row (RowSelected runs), as before a user types or clicks.
	static PXCache Shown(PXCache cache, object row)
	{
		var primary = graph.Views[graph.PrimaryView ?? ""]?.Cache;
		if (primary != null && primary != cache && primary.Current != null) primary.RaiseRowSelected(primary.Current);
		if (row != null) cache.RaiseRowSelected(row);
		return cache;
	}

	// Sets the values as a user types them (defaults, selectors and verifying run; an empty value is null), then updates
	// the row. On a screen, a field takes a value only while the shown row lets the user type into it.
	static object Set(PXCache cache, object row, List<(string Name, string Text)> pairs, bool screen = false)
	{
		foreach (var (name, text) in pairs)
		{
			var field = Field(cache, name);
			// A saved row the screen shows read-only takes no more values (a new row is typed in while inserts are
			// allowed); values typed before it made the row read-only are kept.
			if (screen && !Shown(cache, row).AllowUpdate && cache.GetStatus(row) != PXEntryStatus.Inserted)
			{
				if (name != pairs[0].Name) cache.Update(row);
				throw new Exception($"{cache.GetItemType().Name}: the row cannot be changed");
			}
			try
			{
				if (screen && !cache.GetStateExt(row, field?.Name ?? name).Enabled) throw new Exception("the field is disabled");
				cache.SetValueExt(row, field?.Name ?? name, text.Length == 0 ? null : Value(field?.PropertyType, text));
			}
			catch (Exception e) { Error(e, name + ": "); }
		}
		return cache.Update(row);
	}

	static bool Matches(PXCache cache, object row, List<(string Name, string Text)> pairs) => pairs.All(p =>
		Equals(cache.GetValue(row, Field(cache, p.Name)?.Name ?? p.Name), Value(Field(cache, p.Name)?.PropertyType, p.Text))
		|| string.Equals(Show(cache.GetValue(row, p.Name)).Trim('"'), p.Text, StringComparison.OrdinalIgnoreCase));

	// Script text to the field's type; text that doesn't parse goes as is, for the field's selector to convert.
	static object Value(Type type, string text)
	{
		var u = type == null ? typeof(string) : Nullable.GetUnderlyingType(type) ?? type;
		var today = Regex.Match(text, @"^today([+-]\d+)?$");
		if (u == typeof(string)) return text;
		if (u == typeof(DateTime) && today.Success) return DateTime.Today.AddDays(today.Groups[1].Success ? int.Parse(today.Groups[1].Value) : 0);
		if (u == typeof(Guid)) return text.StartsWith('@') ? User(text[1..]).PKID : Guid.TryParse(text, out var g) ? g : text;
		try { return Convert.ChangeType(text, u, CultureInfo.InvariantCulture); }
		catch (Exception e) when (e is FormatException or InvalidCastException or OverflowException) { return text; }
	}

	static string Format(PXCache cache, object row, IEnumerable<string> names = null)
	{
		// Unnamed, all fields with a value but the audit fields, timestamp and note (show names them when wanted).
		var fields = names?.Any() == true ? names.Select(n => Field(cache, n)?.Name ?? n) : Fields(row.GetType())
			.Where(p => p.PropertyType != typeof(byte[]) && cache.GetValue(row, p.Name) != null && !p.GetCustomAttributes<PXEventSubscriberAttribute>(true)
				.Any(a => Regex.IsMatch(a.GetType().Name, "^PX(DBCreated|DBLastModified|Note)"))).Select(p => p.Name);
		return string.Join(" ", fields.Distinct().Select(f => $"{f}={Show(cache.GetValue(row, f))}"));
	}

	static string Show(object v) => v switch
	{
		null => "null",
		bool b => b ? "true" : "false",
		DateTime d => d.ToString(d.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss"),
		Guid g => PXSelect<Users, Where<Users.pKID, Equal<Required<Users.pKID>>>>.Select(PXGraph.CreateInstance<PXGraph>(), g)
			.RowCast<Users>().FirstOrDefault() is Users u ? "@" + u.Username : g.ToString(),
		string s when s.Length == 0 || s.Contains(' ') => $"\"{s}\"",
		_ => Convert.ToString(v, CultureInfo.InvariantCulture),
	};

	static void Error(Exception e, string prefix = "")
	{
		while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
		Console.WriteLine($"error: {prefix}{e.Message}");
	}
}
