// Stand-in for the phone that runs the app: Android's UI thread and its message queue, the activity
// stack, the window of dialogs, toasts, notifications, alarms, the network switch, the other apps an
// intent can go to, and the app's resources read from src/Resources. Tests and the device program
// act on the app only as a person would: taps, typing, list items, pickers, menu, Up and Back.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Webkit;
using Android.Widget;

namespace AndroidStandIn
{
	public static class Phone
	{
		static readonly BlockingCollection<Action> queue = new BlockingCollection<Action> ();
		static Thread ui;
		static int work, operations, running;
		static readonly List<Timer> alarms = new List<Timer> ();
		static readonly HashSet<Activity> menusToBuild = new HashSet<Activity> ();
		static int shownToasts, shownApps;

		static bool networkUp = true;
		static readonly System.Net.IWebProxy systemProxy = System.Net.Http.HttpClient.DefaultProxy;

		/// <summary>The phone's network: switched off, the connectivity service reports none and no request gets out.</summary>
		public static bool NetworkUp {
			get => networkUp;
			set {
				networkUp = value;
				System.Net.Http.HttpClient.DefaultProxy = value ? systemProxy : new NoNetwork ();
				System.Net.WebRequest.DefaultWebProxy = System.Net.Http.HttpClient.DefaultProxy;
			}
		}

		// Every request, to this machine too, goes to a port where nothing listens.
		class NoNetwork : System.Net.IWebProxy
		{
			public System.Net.ICredentials Credentials { get; set; }
			public Uri GetProxy (Uri destination) => new Uri ("http://127.0.0.1:9/");
			public bool IsBypassed (Uri host) => false;
		}
		public static readonly List<Activity> Stack = new List<Activity> ();
		public static readonly List<Dialog> Dialogs = new List<Dialog> ();
		public static readonly List<string> Toasts = new List<string> ();
		public static readonly List<string> OtherApps = new List<string> ();
		public static readonly List<KeyValuePair<int, Notification>> Notifications = new List<KeyValuePair<int, Notification>> ();
		public static readonly List<Exception> Crashes = new List<Exception> ();
		static Assembly app;

		public static Activity Current => Stack.LastOrDefault ();

		/// <summary>Installs the app anew: its [Application] object is made and started; nothing else runs.</summary>
		public static void Boot (Assembly appAssembly)
		{
			if (ui == null) {
				// The phone's language: Spanish (Mexico).
				System.Globalization.CultureInfo.DefaultThreadCurrentCulture = new System.Globalization.CultureInfo ("es-MX");
				ui = new Thread (Loop) { IsBackground = true, Name = "main" };
				ui.Start ();
			}
			WaitIdle (5);
			Run (() => {
				foreach (var t in alarms) t.Dispose ();
				alarms.Clear ();
				PendingIntent.Forget ();
				Android.OS.AsyncTask.StartExecutor ();
				Stack.Clear (); Dialogs.Clear (); Toasts.Clear (); OtherApps.Clear (); Notifications.Clear (); Crashes.Clear ();
				shownToasts = shownApps = 0;
				NetworkUp = true;
				app = appAssembly;
				ResourceTable.Load (appAssembly);
				var type = appAssembly.GetTypes ().First (t => t.GetCustomAttribute<ApplicationAttribute> () != null);
				var application = (Application)Activator.CreateInstance (type, IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer);
				Application.Context = application;
				application.OnCreate ();
			});
		}

		/// <summary>The person taps the app's icon: its MainLauncher activity starts.</summary>
		public static void Launch ()
		{
			var type = app.GetTypes ().First (t => t.GetCustomAttribute<ActivityAttribute> ()?.MainLauncher == true);
			Act (() => StartActivity (new Intent (Application.Context, type)));
		}

		static void Loop ()
		{
			SynchronizationContext.SetSynchronizationContext (new UiContext ());
			foreach (var a in queue.GetConsumingEnumerable ()) {
				running = 1;
				// An exception from a queued action is recorded in Crashes, and the loop then
				// takes the next action. On Android an uncaught exception on the main thread ends
				// the app's process.
				try { a (); } catch (Exception e) { Crash (e); }
				running = 0;
			}
		}

		class UiContext : SynchronizationContext
		{
			public override void Post (SendOrPostCallback d, object state) => Phone.Post (() => d (state));
			public override void Send (SendOrPostCallback d, object state) => Run (() => d (state));
			public override void OperationStarted () => Interlocked.Increment (ref operations);
			public override void OperationCompleted () => Interlocked.Decrement (ref operations);
			public override SynchronizationContext CreateCopy () => this;
		}

		static void Crash (Exception e)
		{
			lock (Crashes) Crashes.Add (e);
			Console.Error.WriteLine ("[android] la aplicación se detuvo: " + e);
		}

		public static bool OnUiThread => Thread.CurrentThread == ui;
		public static void Post (Action a) => queue.Add (a);
		public static void RunOnUiThread (Action a) { if (OnUiThread) a (); else Post (a); }
		internal static void BeginWork () => Interlocked.Increment (ref work);
		internal static void EndWork () => Interlocked.Decrement (ref work);

		/// <summary>Runs on the UI thread and waits for it; an exception comes back to the caller.</summary>
		public static T Run<T> (Func<T> f)
		{
			if (OnUiThread)
				return f ();
			T result = default;
			Exception error = null;
			using (var done = new ManualResetEventSlim ()) {
				Post (() => { try { result = f (); } catch (Exception e) { error = e; } finally { done.Set (); } });
				done.Wait ();
			}
			if (error != null)
				throw new InvalidOperationException (error.Message, error);
			return result;
		}
		public static void Run (Action a) => Run (() => { a (); return 0; });

		/// <summary>Waits until the UI queue is empty and no background task or async handler is running.</summary>
		public static bool WaitIdle (double seconds = 20)
		{
			var end = DateTime.UtcNow.AddSeconds (seconds);
			int calm = 0;
			while (DateTime.UtcNow < end) {
				if (queue.Count == 0 && running == 0 && work == 0 && operations == 0) {
					if (++calm >= 4) return true;
				} else calm = 0;
				Thread.Sleep (25);
			}
			return false;
		}

		/// <summary>A person's action: runs on the UI thread (a failure is the app's crash), then the phone settles.</summary>
		public static void Act (Action a)
		{
			Run (() => { try { a (); } catch (Exception e) { Crash (e); } });
			WaitIdle ();
		}

		// ---- activities ----

		internal static void StartActivity (Intent intent)
		{
			// An implicit intent whose action is neither VIEW nor SEND is dropped without any sign
			// here, where Android throws ActivityNotFoundException when no app takes it. VIEW and
			// SEND are never refused, as if a browser and a share target were always installed.
			if (intent.Component == null) {
				if (intent.Action == Intent.ActionView)
					lock (OtherApps) OtherApps.Add ("navegador: " + intent.Data);
				else if (intent.Action == Intent.ActionSend)
					lock (OtherApps) OtherApps.Add ("compartir (" + intent.Type + "): " + intent.GetStringExtra (Intent.ExtraText));
				return;
			}
			Post (() => {
				var previous = Current;
				var a = (Activity)Activator.CreateInstance (intent.Component);
				a.Intent = intent;
				Stack.Add (a);
				a.PerformCreate ();
				InvalidateMenu (a);
				if (previous != null && previous.GetType ().GetCustomAttribute<ActivityAttribute> ()?.NoHistory == true)
					Finish (previous);
			});
		}

		internal static void Finish (Activity a)
		{
			if (a.IsFinishing)
				return;
			a.IsFinishing = true;
			Post (() => {
				bool top = a == Current;
				a.FragmentManager.DestroyAll ();
				Stack.Remove (a);
				Dialogs.RemoveAll (d => d.Context == a);
				if (top && Current != null)
					InvalidateMenu (Current);
			});
		}

		/// <summary>The options menu is made again by the activity and the fragments that have one.</summary>
		internal static void InvalidateMenu (Activity a)
		{
			if (!menusToBuild.Add (a))
				return;
			Post (() => {
				menusToBuild.Remove (a);
				if (a.IsFinishing) return;
				// Only the fragments that have a menu fill it: the activity's own
				// OnCreateOptionsMenu is not called here, while Android calls it before the
				// fragments'.
				var menu = new Android.Views.Menu ();
				foreach (var f in a.FragmentManager.added.ToList ())
					if (f.HasOptionsMenu)
						f.OnCreateOptionsMenu (menu, a.MenuInflater);
				a.OptionsMenu = menu;
			});
		}

		// ---- window: dialogs, toasts, notifications, alarms ----

		internal static void ShowDialog (Dialog d) { if (!Dialogs.Contains (d)) Dialogs.Add (d); }
		internal static void HideDialog (Dialog d) => Dialogs.Remove (d);
		internal static void Toast (string text) { lock (Toasts) Toasts.Add (text); }

		internal static void Notify (int id, Notification n)
		{
			lock (Notifications) {
				Notifications.RemoveAll (p => p.Key == id);
				Notifications.Add (new KeyValuePair<int, Notification> (id, n));
			}
		}

		internal static Timer Schedule (long delayMillis, Action a)
		{
			var t = new Timer (_ => Post (a), null, delayMillis, Timeout.Infinite);
			lock (alarms)
				alarms.Add (t);
			return t;
		}

		// ---- a person's actions ----

		static IEnumerable<View> Roots ()
		{
			var d = Dialogs.LastOrDefault ();
			if (d != null) {
				if (d.CustomTitle != null) yield return d.CustomTitle;
				if (d.ContentView != null) yield return d.ContentView;
				if (d is AlertDialog ad) foreach (var b in ad.Buttons) yield return b;
			} else if (Current?.Content != null)
				yield return Current.Content;
		}

		public static IEnumerable<View> Descendants (View v)
		{
			yield return v;
			if (v is ViewGroup g)
				foreach (var c in Shown (g))
					foreach (var d in Descendants (c))
						yield return d;
		}

		/// <summary>The children a person sees: in a FrameLayout, one that fills it and has a background hides those before it.</summary>
		static IEnumerable<View> Shown (ViewGroup g)
		{
			var children = g.children.ToList ();
			int top = g is FrameLayout ? children.FindLastIndex (c => c.HasBackground && c.Fills) : -1;
			return children.Skip (Math.Max (top, 0));
		}

		/// <summary>A view on the screen (the top dialog when one shows) by its id name, else by its text, else by its hint.</summary>
		public static View Find (string key) => Run (() => {
			var all = Roots ().SelectMany (Descendants).ToList ();
			return all.FirstOrDefault (v => ResourceTable.Name (v.Id) == key)
				?? all.FirstOrDefault (v => (v as TextView)?.Text == key)
				?? all.FirstOrDefault (v => (v as TextView)?.Hint == key);
		}) ?? throw new ArgumentException ("No hay en pantalla: " + key);

		public static void Tap (string key)
		{
			var v = Find (key);
			Act (() => {
				if (!v.PerformClick ())
					Console.Error.WriteLine ("[android] " + key + " no responde al toque");
			});
		}

		public static void Type (string key, string text)
		{
			var v = (TextView)Find (key);
			Act (() => { Current.CurrentFocus = v; foreach (var c in text) v.Type (c); });
		}

		public static void Clear (string key)
		{
			var v = (TextView)Find (key);
			Act (() => v.Clear ());
		}

		public static void Item (string key, int position)
		{
			var v = (AdapterView)Find (key);
			Act (() => v.PerformItemClick (position));
		}

		public static void Pick (string key, int value)
		{
			var v = Find (key);
			Act (() => { if (v is NumberPicker p) p.Pick (value); else ((AdapterView)v).SetSelection (value); });
		}

		public static void Scroll (string key)
		{
			var v = (AbsListView)Find (key);
			Act (() => v.ScrollToEnd ());
		}

		public static void Menu (string key)
		{
			NoDialog (key);
			var item = Run (() => (Current?.OptionsMenu as Android.Views.Menu)?.Items.FirstOrDefault (i => ResourceTable.Name (i.ItemId) == key || i.TitleFormatted == key))
				?? throw new ArgumentException ("No hay en el menú: " + key);
			Act (() => {
				var a = Current;
				if (item.ActionProvider is ShareActionProvider share) {
					if (share.ShareIntent != null) a.StartActivity (share.ShareIntent);
					return;
				}
				Select (a, item);
			});
		}

		static void Select (Activity a, IMenuItem item)
		{
			if (!a.OnOptionsItemSelected (item))
				foreach (var f in a.FragmentManager.added.ToList ())
					if (f.HasOptionsMenu && f.OnOptionsItemSelected (item))
						break;
		}

		public static void Up ()
		{
			NoDialog ("home");
			Act (() => Select (Current, new Android.Views.MenuItem { ItemId = Android.Resource.Id.Home }));
		}

		// A showing dialog covers the action bar: its Up arrow and menu cannot be reached.
		static void NoDialog (string key)
		{
			if (Run (() => Dialogs.Count) > 0)
				throw new ArgumentException ("No hay en pantalla: " + key);
		}

		public static void Back ()
		{
			Act (() => {
				var d = Dialogs.LastOrDefault ();
				if (d != null) {
					if (d.Cancelable) d.Cancel ();
				} else
					Current?.OnBackPressed ();
			});
		}

		public static void TapNotification (int index)
		{
			Act (() => {
				var n = Notifications [index].Value;
				if (n.AutoCancel) Notifications.RemoveAt (index);
				n.ContentIntent?.Send ();
			});
		}

		/// <summary>An explicit intent from the system to one of the app's activities.</summary>
		public static void Start (string activity, IDictionary<string, string> extras)
		{
			var intent = new Intent (Application.Context, AppType (activity));
			foreach (var e in extras)
				if (int.TryParse (e.Value, out var i)) intent.PutExtra (e.Key, i);
				else if (bool.TryParse (e.Value, out var b)) intent.PutExtra (e.Key, b);
				else intent.PutExtra (e.Key, e.Value);
			intent.AddFlags (ActivityFlags.NewTask);
			Act (() => StartActivity (intent));
		}

		/// <summary>Places a fragment that nothing opens in the current activity's container, its fields set from JSON values;
		/// a DialogFragment made from (Context, byte[]) gets the bytes of the file image=&lt;path&gt; and is shown as a dialog.</summary>
		public static void Show (string fragment, IDictionary<string, string> fields)
		{
			var type = AppType (fragment);
			var withImage = typeof (DialogFragment).IsAssignableFrom (type) ? type.GetConstructor (new [] { typeof (Context), typeof (byte []) }) : null;
			if (withImage != null) {
				if (!fields.TryGetValue ("image", out var path))
					throw new ArgumentException (fragment + " necesita image=<archivo>");
				var bytes = File.ReadAllBytes (path);
				Act (() => ((DialogFragment)withImage.Invoke (new object [] { Current, bytes })).Show (Current.FragmentManager, fragment));
				return;
			}
			var f = (Fragment)Activator.CreateInstance (type);
			foreach (var kv in fields) {
				var m = (MemberInfo)type.GetProperty (kv.Key) ?? type.GetField (kv.Key) ?? throw new ArgumentException ("No hay campo " + kv.Key);
				var t = m is PropertyInfo p ? p.PropertyType : ((FieldInfo)m).FieldType;
				object v;
				try { v = Newtonsoft.Json.JsonConvert.DeserializeObject (kv.Value, t); } catch (Newtonsoft.Json.JsonException) { v = kv.Value; }
				if (m is PropertyInfo pi) pi.SetValue (f, v); else ((FieldInfo)m).SetValue (f, v);
			}
			Act (() => {
				var a = Current;
				var container = new [] { "content_frame", "placeholder", "window" }.Select (n => ResourceTable.Id ("Id", n)).First (id => a.FindViewById (id) != null);
				a.FragmentManager.BeginTransaction ().Replace (container, f).AddToBackStack (null).Commit ();
			});
		}

		static Type AppType (string name) => app.GetTypes ().FirstOrDefault (t => t.Name == name) ?? throw new ArgumentException ("No existe " + name);

		// ---- the screen as text ----

		/// <summary>The current screen; toasts and other-app intents are those since the last call.</summary>
		public static string Screen () => Run (() => {
			var s = new StringBuilder ();
			var a = Current;
			if (a == null)
				s.AppendLine ("== (la aplicación está cerrada) ==");
			else {
				s.AppendLine ("== " + a.GetType ().Name + (a.ActionBar.HomeAsUp ? " [↑]" : "") + " | " + a.ActionBar.Title + " ==");
				var items = (a.OptionsMenu as Android.Views.Menu)?.Items;
				if (items != null && items.Count > 0)
					s.AppendLine ("menú: " + string.Join (", ", items.Select (i => ResourceTable.Name (i.ItemId) + " \"" + i.TitleFormatted + "\"")));
				if (a.Content != null) Draw (s, a.Content, 0);
			}
			foreach (var d in Dialogs) {
				if (d is ProgressDialog) {
					s.AppendLine ("-- progreso: " + ((ProgressDialog)d).Message + " --");
					continue;
				}
				s.AppendLine ("-- diálogo: " + d.Title + " --");
				if (d.CustomTitle != null) Draw (s, d.CustomTitle, 1);
				if (d is AlertDialog ad && ad.Message != null) s.AppendLine ("  " + ad.Message.Replace ("\n", "\n  ").TrimEnd ());
				if (d.ContentView != null) Draw (s, d.ContentView, 1);
				if (d is AlertDialog ab && ab.Buttons.Count > 0) s.AppendLine ("  " + string.Join (" ", ab.Buttons.Select (b => "[" + b.Text + (b.Enabled ? "" : " (desactivado)") + "]")));
			}
			lock (Toasts) { foreach (var t in Toasts.Skip (shownToasts)) s.AppendLine ("toast: " + t); shownToasts = Toasts.Count; }
			lock (OtherApps) { foreach (var o in OtherApps.Skip (shownApps)) s.AppendLine ("otra app: " + o); shownApps = OtherApps.Count; }
			lock (Notifications) for (int i = 0; i < Notifications.Count; i++) s.AppendLine ("notificación " + i + ": " + Notifications [i].Value.Title + " - " + Notifications [i].Value.Text);
			return s.ToString ();
		});

		static void Draw (StringBuilder s, View v, int depth)
		{
			var line = Describe (v);
			bool shown = line != null;
			if (shown) s.Append (new string (' ', depth * 2)).AppendLine (line);
			if (v is AdapterView list && !(v is Spinner)) {
				for (int i = 0; i < list.ChildCount; i++)
					s.Append (new string (' ', depth * 2 + 2)).AppendLine ("[" + i + "] " + string.Join (" | ", Descendants (list.GetChildAt (i)).Select (Describe).Where (x => x != null)));
				return;
			}
			if (v is ViewGroup g && !(v is NumberPicker))
				foreach (var c in Shown (g))
					Draw (s, c, shown ? depth + 1 : depth);
		}

		static string Describe (View v)
		{
			string id = v.Id != 0 && ResourceTable.HasName (v.Id) ? "#" + ResourceTable.Name (v.Id) : "";
			string name = v.GetType ().Name + id;
			switch (v) {
			case CheckedTextView c: return (c.Checked ? "[x] " : "[ ] ") + c.Text;
			case Button b: return name + " [" + b.Text + "]" + (b.Enabled ? "" : " (desactivado)");
			case TextView t: return name + " \"" + t.Text + "\"" + (string.IsNullOrEmpty (t.Hint) ? "" : " (" + t.Hint + ")");
			case ImageView i: return name + " <" + i.Source + ">";
			case WebView w: return name + ": " + System.Text.RegularExpressions.Regex.Replace (w.Data ?? "", @"\s+", " ");
			case NumberPicker p: return name + " = " + p.Shown + " (" + p.MinValue + ".." + p.MaxValue + ")";
			case Spinner sp: return name + " = " + string.Join (" ", Descendants (sp).OfType<TextView> ().Select (t => t.Text));
			case AdapterView l: return name + " (" + l.ChildCount + " filas)";
			}
			return id == "" ? null : name;
		}
	}

	/// <summary>The app's resources: ids through its Resource class, files from Resources/ beside the app.</summary>
	public static class ResourceTable
	{
		static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
		static readonly Dictionary<int, string> names = new Dictionary<int, string> ();
		static readonly Dictionary<string, int> ids = new Dictionary<string, int> ();
		static XElement values;
		static string dir;
		static int nextId = 0x7f0f0000;

		internal static void Load (Assembly app)
		{
			names.Clear (); ids.Clear ();
			var resource = app.GetTypes ().First (t => t.Name == "Resource" && t.GetNestedType ("Layout") != null);
			foreach (var cls in resource.GetNestedTypes ())
				foreach (var f in cls.GetFields ().Where (f => f.IsLiteral && f.FieldType == typeof (int))) {
					int v = (int)f.GetRawConstantValue ();
					ids [cls.Name + "/" + f.Name] = v;
					if (!names.ContainsKey (v)) names [v] = f.Name;
				}
			dir = Path.Combine (Path.GetDirectoryName (app.Location), "Resources");
			values = XElement.Load (Path.Combine (dir, "values", "strings.xml"));
		}

		public static bool HasName (int id) => names.ContainsKey (id);
		public static string Name (int id) => names.TryGetValue (id, out var n) ? n : id == Android.Resource.Id.Home ? "home" : id.ToString ();
		public static int Id (string cls, string name) => ids.TryGetValue (cls + "/" + name, out var v) ? v : 0;

		internal static int Identifier (string name, string type) => Id (char.ToUpper (type [0]) + type.Substring (1), name);

		static string Unescape (string s) => s.Replace ("\\'", "'").Replace ("\\\"", "\"").Replace ("\\n", "\n");

		internal static string String (int id) => StringNamed (Name (id));
		/// <summary>
		/// A missing string gives ArgumentException here, where Android throws
		/// Resources.NotFoundException.
		/// </summary>
		static string StringNamed (string name) =>
			Unescape (values.Elements ("string").FirstOrDefault (e => (string)e.Attribute ("name") == name)?.Value
				?? throw new ArgumentException ("No string resource " + name));

		/// <summary>
		/// A missing array gives InvalidOperationException from First, where Android throws
		/// Resources.NotFoundException.
		/// </summary>
		internal static string [] StringArray (int id) =>
			values.Elements ("string-array").First (e => (string)e.Attribute ("name") == Name (id)).Elements ("item").Select (e => Unescape (e.Value)).ToArray ();

		static string Text (string value) => value != null && value.StartsWith ("@string/") ? StringNamed (value.Substring (8)) : value;

		static int ViewId (string value)
		{
			if (value == null) return 0;
			var name = value.Substring (value.IndexOf ('/') + 1);
			var key = "Id/" + name;
			if (!ids.TryGetValue (key, out var id)) {
				ids [key] = id = nextId++;
				names [id] = name;
			}
			return id;
		}

		internal static View InflateLayout (Context context, int layout)
		{
			switch (layout) {
			case Android.Resource.Layout.SimpleListItemMultipleChoice: return new CheckedTextView (context);
			case Android.Resource.Layout.SimpleListItem1:
			case Android.Resource.Layout.SimpleSpinnerItem:
			case Android.Resource.Layout.SimpleSpinnerDropDownItem: return new TextView (context);
			}
			return Make (context, XElement.Load (Path.Combine (dir, "layout", Name (layout) + ".xml")));
		}

		static readonly Dictionary<string, Type> widgets = typeof (View).Assembly.GetTypes ()
			.Where (t => typeof (View).IsAssignableFrom (t) && !t.IsAbstract && t.IsPublic)
			.GroupBy (t => t.Name).ToDictionary (g => g.Key, g => g.First ());

		static View Make (Context context, XElement e)
		{
			var simple = e.Name.LocalName.Split ('.').Last ();
			// A tag matching no widget class becomes a FrameLayout when it has child elements and
			// a plain View otherwise, where Android's inflater throws InflateException for a class
			// it cannot find. Only the attributes read below are applied; the rest are ignored.
			View v = widgets.TryGetValue (simple, out var t) ? (View)Activator.CreateInstance (t, context)
				: e.HasElements ? new FrameLayout (context) : new View (context);
			v.Id = ViewId ((string)e.Attribute (android + "id"));
			string width = (string)e.Attribute (android + "layout_width"), height = (string)e.Attribute (android + "layout_height");
			if (width != null && height != null)
				v.LayoutParameters = new ViewGroup.LayoutParams (Size (width), Size (height));
			v.HasBackground = e.Attribute (android + "background") != null;
			if (v is TextView tv) {
				tv.Text = Text ((string)e.Attribute (android + "text")) ?? "";
				tv.Hint = Text ((string)e.Attribute (android + "hint"));
				if ((string)e.Attribute (android + "clickable") == "true") tv.Clickable = true;
			}
			if (v is LinearLayout ll && (string)e.Attribute (android + "orientation") == "vertical")
				ll.Orientation = Orientation.Vertical;
			if (v is ImageView iv && e.Attribute (android + "src") != null)
				iv.Source = ((string)e.Attribute (android + "src")).Split ('/').Last ();
			if (v is ViewGroup g)
				foreach (var c in e.Elements ())
					g.AddView (Make (context, c));
			return v;
		}

		/// <summary>
		/// Any size other than match_parent or fill_parent, an explicit dp size included, counts as
		/// wrap_content here, while Android keeps the given dimension.
		/// </summary>
		static int Size (string value) => value == "match_parent" || value == "fill_parent" ? ViewGroup.LayoutParams.MatchParent : ViewGroup.LayoutParams.WrapContent;

		/// <summary>
		/// Only each item's id, title and a ShareActionProvider are read. Other attributes, such as
		/// icons, showAsAction or other action providers, are ignored.
		/// </summary>
		internal static void InflateMenu (int menuRes, Android.Views.Menu menu)
		{
			foreach (var item in XElement.Load (Path.Combine (dir, "menu", Name (menuRes) + ".xml")).Elements ("item")) {
				var provider = (string)item.Attribute (android + "actionProviderClass");
				menu.Items.Add (new Android.Views.MenuItem {
					ItemId = ViewId ((string)item.Attribute (android + "id")),
					TitleFormatted = Text ((string)item.Attribute (android + "title")),
					ActionProvider = provider != null && provider.EndsWith ("ShareActionProvider") ? new ShareActionProvider (Application.Context) : null,
				});
			}
		}
	}
}
