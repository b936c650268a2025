// Stand-in for the phone: boots the app as Android would, starts the backend stand-in when nothing
// listens on the app's domain, then reads a person's commands from standard input and prints the
// screen after each one.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using AndroidStandIn;

static class Program
{
	const string Help = @"tap <id o texto>   type <id> <texto>   clear <id>   item <id> <n>   pick <id> <n>
scroll <id>   menu <id>   up   back   wait <segundos>   notification <n>   offline | online
start <Activity> [clave=valor ...]   show <fragment> [campo=valor ...]   screen   quit";

	static int Main ()
	{
		Phone.Boot (typeof (cyvelin.Aplicacion).Assembly);
		var domain = Android.App.Application.Context.Resources.GetString (cyvelin.Resource.String.domain);
		if (!Backend.BackendServer.IsListening (domain))
			Backend.BackendServer.Start (domain);
		Phone.Launch ();
		Phone.WaitIdle ();
		Console.WriteLine (Phone.Screen ());
		string line;
		while ((line = Console.ReadLine ()) != null) {
			line = line.Trim ();
			if (line == "" || line.StartsWith ("#"))
				continue;
			if (line == "quit")
				break;
			Console.WriteLine ("> " + line);
			try {
				Do (line);
			} catch (Exception e) when (e is ArgumentException || e is System.IO.IOException || e is InvalidCastException || e is FormatException || e is IndexOutOfRangeException || e is ArgumentOutOfRangeException) {
				Console.WriteLine ("(" + e.Message + ")");
			}
			Console.WriteLine (Phone.Screen ());
		}
		return 0;
	}

	static void Do (string line)
	{
		var words = line.Split (' ', 2);
		var rest = words.Length > 1 ? words [1] : "";
		var args = rest.Split (' ', 2);
		switch (words [0]) {
		case "tap": Phone.Tap (rest); break;
		case "type": Phone.Type (args [0], args.Length > 1 ? args [1] : ""); break;
		case "clear": Phone.Clear (rest); break;
		case "item": Phone.Item (args [0], int.Parse (args [1])); break;
		case "pick": Phone.Pick (args [0], int.Parse (args [1])); break;
		case "scroll": Phone.Scroll (rest); break;
		case "menu": Phone.Menu (rest); break;
		case "up": Phone.Up (); break;
		case "back": Phone.Back (); break;
		case "wait": System.Threading.Thread.Sleep ((int)(double.Parse (rest, System.Globalization.CultureInfo.InvariantCulture) * 1000)); Phone.WaitIdle (); break;
		case "notification": Phone.TapNotification (int.Parse (rest)); break;
		case "offline": Phone.NetworkUp = false; break;
		case "online": Phone.NetworkUp = true; break;
		case "start": Phone.Start (args [0], Pairs (args.Length > 1 ? args [1] : "")); break;
		case "show": Phone.Show (args [0], Pairs (args.Length > 1 ? args [1] : "")); break;
		case "screen": break;
		default: Console.WriteLine (Help); break;
		}
	}

	// key=value pairs; a value runs until the next " key=".
	static Dictionary<string, string> Pairs (string text) =>
		Regex.Split (text, @"\s+(?=\w+=)").Where (p => p.Contains ('=')).ToDictionary (p => p.Substring (0, p.IndexOf ('=')), p => p.Substring (p.IndexOf ('=') + 1));
}
