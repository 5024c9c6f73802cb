// The start: plays the host's part for the game's scripts. It starts the game server stand-in on a
// free loopback port, registers the two scenes and loads the splash scene, then reads commands, one
// a line, from standard input; after each it runs frames until the game settles and prints the new
// log lines, repeats collapsed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using Standin;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Main starts things in a fixed order and then loops. Run turns one split command line into
	/// calls on Host, on scene components, or on device and server state. Settle runs frames and
	/// prints only what is new since its last call. It tracks what is new with four counters:
	/// logSeen, urlsSeen, requestsSeen and activitiesSeen. Each counter is set to the length of its
	/// list once that list has been printed. A command that throws prints its message and the loop
	/// goes on. The server field is shared by Main, Run and Settle.
	/// </summary>
	public static class Program
	{
		static GameServer.Server server;
		/// <summary>
		/// Count of Host.Log lines already printed; Settle prints only the lines after it.
		/// </summary>
		static int logSeen;

		public static void Main()
		{
			// With the invariant culture, float.Parse and int.Parse in the commands read "0.5" the
			// same on every machine, and printed numbers use a dot.
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			Host.Reset(typeof(WebViewInterface).Assembly);
			Host.EchoLog = false;
			server = new GameServer.Server();
			// Start picks the port, and Url carries port 0 until then, so Register must come after
			// Start to hand the scenes the real address.
			server.Start();
			Scenes.Register(server.Url);
			Console.WriteLine("game server stand-in at " + server.Url);
			Host.LoadFirstScene(Scenes.Splash);
			// Settles once before the first command so the splash scene's own output is printed
			// before any input is read.
			Settle();
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				line = line.Trim();
				// Blank lines and lines starting with # are skipped without being echoed or
				// settled.
				if (line.Length == 0 || line.StartsWith("#")) continue;
				Console.WriteLine("> " + line);
				bool quit = false;
				// Splits into at most three parts, so the third keeps the rest of the line whole:
				// "click Canvas OnClick 1 2" gives "click", "Canvas" and "OnClick 1 2". A throwing
				// command is reported and Settle still runs after it.
				try { quit = Run(line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries)); }
				catch (Exception e) { Console.WriteLine("  ! " + e.Message); }
				Settle();
				if (quit || Host.QuitRequested)
				{
					if (Host.QuitRequested) Console.WriteLine("  (the game asked to quit)");
					Host.Quit();
					break;
				}
			}
			server.Stop();
		}

		static bool Run(string[] c)
		{
			// A missing argument throws with the command's name; Main catches it and prints it as
			// a "!" line.
			string Arg(int i) { return c.Length > i ? c[i] : throw new ArgumentException("missing argument for " + c[0]); }
			switch (c[0])
			{
				case "click":
					// The rest of the line is split into words: the first word and the remaining
					// words go to Host.Click separately, then one frame runs.
					var words = Arg(2).Split(' ', StringSplitOptions.RemoveEmptyEntries);
					Host.Click(Arg(1), words[0], words.Skip(1).ToArray()); Host.Frame();
					break;
				// Leaving out the text sets the field to an empty string.
				case "type": Find(Arg(1)).GetComponent<InputField>().text = c.Length > 2 ? c[2] : ""; break;
				case "pick": Find(Arg(1)).GetComponent<Dropdown>().value = int.Parse(Arg(2)); break;
				// The key name must match a KeyCode member exactly; an unknown name makes
				// Enum.Parse throw.
				case "key": Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), Arg(1))); Host.Frame(); break;
				case "swipe":
					// Starts a touch at (540, 960) and ends it Arg(1) pixels to the right, so
					// "swipe -300" ends at (240, 960); each phase gets its own frame.
					Host.Touch(new Vector2(540, 960), TouchPhase.Began); Host.Frame();
					Host.Touch(new Vector2(540 + float.Parse(Arg(1)), 960), TouchPhase.Ended); Host.Frame();
					break;
				// Unlike Find, this searches all scene objects, inactive ones included, and takes
				// the last one with that name; Last throws when none matches.
				case "open": Host.SceneObjects().Last(g => g.name == Arg(1)).SetActive(true); break;
				case "push": Push(Arg(1), c.Length > 2 ? c[2] : "{}"); break;
				case "wait": Host.Run(float.Parse(Arg(1))); break;
				case "account":
					// With fewer than two values the account is cleared; otherwise the second and
					// third words are passed to Set.
					if (c.Length < 3) FacebookAccount.User = null;
					else FacebookAccount.Set(c[1], c[2]);
					break;
				case "device":
					var rest = Arg(2);
					// Any value other than "on" turns the permission off.
					if (Arg(1) == "permission") Device.PhonePermission = rest == "on";
					else if (Arg(1) == "install") Device.InstalledPackages.Add(rest);
					else if (Arg(1) == "remove") Device.InstalledPackages.Remove(rest);
					else throw new ArgumentException("device permission on|off, device install|remove PACKAGE");
					break;
				case "ads":
					Ads.Loaded.Clear();
					// The list is cleared first, so "ads" alone leaves none loaded. Each name is
					// upper-cased and read as a static field of Appodeal, so "ads banner" adds the
					// value of BANNER; an unknown name gives a null field and throws.
					foreach (var type in c.Skip(1).SelectMany(a => a.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
						Ads.Loaded.Add((int)typeof(AppodealAds.Unity.Api.Appodeal).GetField(type.ToUpperInvariant()).GetValue(null));
					break;
				case "server":
					// Any word other than "stop" starts the server.
					if (Arg(1) == "stop") server.Stop(); else server.Start();
					break;
				case "show":
					// Only active roots are printed, and Show descends only into children that are
					// active themselves.
					foreach (var root in Host.SceneObjects().Where(g => g.transform.parent == null && g.activeInHierarchy)) Show(root, "  ");
					break;
				// Only "quit" returns true; Main then calls Host.Quit and leaves the loop.
				case "quit": return true;
				case "relaunch": Host.Quit(); Host.Relaunch(); break;
				default: throw new ArgumentException("unknown command " + c[0]);
			}
			return false;
		}

		/// <summary>
		/// GameObject.Find only finds active objects, hence the message.
		/// </summary>
		static GameObject Find(string name) { return GameObject.Find(name) ?? throw new ArgumentException("no active object " + name); }

		/// <summary>JSON: {"title":..,"body":..,"focus":true|false,"data":{..}}.</summary>
		static void Push(string kind, string json)
		{
			var root = JsonDocument.Parse(json).RootElement;
			// A missing key gives null.
			string Get(string key) { return root.TryGetProperty(key, out var v) ? v.GetString() : null; }
			// String values keep their text and any other kind becomes its raw JSON text, so
			// {"data":{"n":5}} gives "5". Without "data" the dictionary is null.
			var data = root.TryGetProperty("data", out var d) ? d.EnumerateObject().ToDictionary(p => p.Name, p => (object)(p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.ToString())) : null;
			// Only the kind "opened" calls Open; any other kind calls Receive, with focus true
			// when the JSON has no "focus".
			if (kind == "opened") Standin.Push.Open(Get("title"), Get("body"), data);
			else Standin.Push.Receive(Get("title"), Get("body"), data, !root.TryGetProperty("focus", out var f) || f.GetBoolean());
		}

		static void Show(GameObject go, string indent)
		{
			string line = indent + go.name;
			// Newlines are escaped so each object stays on one output line.
			if (go.GetComponent<Text>() is Text text) line += " \"" + text.text.Replace("\n", "\\n") + "\"";
			if (go.GetComponent<InputField>() is InputField input) line += " [input \"" + input.text + "\"]";
			if (go.GetComponent<Dropdown>() is Dropdown dropdown) line += " [dropdown " + dropdown.value + " of " + dropdown.options.Count + "]";
			if (go.GetComponent<Image>() is Image image && image.sprite != null) line += " [sprite " + image.sprite.name + "]";
			if (go.GetComponent<AudioSource>() is AudioSource audio) line += audio.isPlaying ? " [playing]" : " [stopped]";
			if (go.GetComponent<WebViewObject>() is WebViewObject web) line += " [web view " + web.url + (web.visible ? "" : ", hidden") + "]";
			if (go.GetComponent<Button>() is Button button) line += button.interactable ? " [button]" : " [button, disabled]";
			Console.WriteLine(line);
			// Each level of nesting adds two spaces of indent.
			for (int i = 0; i < go.transform.childCount; i++)
				if (go.transform.GetChild(i).gameObject.activeSelf) Show(go.transform.GetChild(i).gameObject, indent + "  ");
		}

		static void Settle()
		{
			// Host.Settle returns false when the game has not settled.
			if (!Host.Settle()) Console.WriteLine("  (still busy after 60 s of game time)");
			var lines = Host.LogSince(logSeen).ToList();
			logSeen = Host.Log.Count;
			// GroupBy collapses equal lines anywhere in the batch, not only adjacent ones, and
			// keeps first-seen order: three "tick" lines print once as "tick (x3)". Continuation
			// lines of a multi-line entry are indented to match.
			foreach (var group in lines.GroupBy(l => l))
				Console.WriteLine("  " + group.Key.Replace("\n", "\n  ") + (group.Count() > 1 ? " (x" + group.Count() + ")" : ""));
			foreach (var url in Host.OpenedUrls.Skip(urlsSeen)) Console.WriteLine("  opened " + url);
			urlsSeen = Host.OpenedUrls.Count;
			// Requests returns a copy, and the counter is taken from that same copy, so a request
			// that arrives meanwhile is printed on the next Settle.
			var requests = server.Requests;
			foreach (var request in requests.Skip(requestsSeen)) Console.WriteLine("  server got " + request);
			requestsSeen = requests.Count;
			foreach (var intent in Device.StartedActivities.Skip(activitiesSeen)) Console.WriteLine("  started " + Describe(intent));
			activitiesSeen = Device.StartedActivities.Count;
		}

		static string Describe(AndroidJavaObject o)
		{
			// Nested objects are described recursively and null fields print as "null".
			return o.className + " {" + string.Join(", ", o.fields.Select(f => f.Key + ": " + (f.Value is AndroidJavaObject j ? Describe(j) : f.Value ?? "null"))) + "}";
		}

		static int urlsSeen, requestsSeen, activitiesSeen;
	}
}
