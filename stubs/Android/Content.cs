// Stand-in for Android's context, intents, resources, background tasks, alarms, notifications and
// connectivity (Android.Content, Android.OS, Android.Runtime, Android.Net, Android.Util): each does
// what Android does, with the phone itself played by AndroidStandIn.Phone.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using AndroidStandIn;

namespace Android.Runtime
{
	public enum JniHandleOwnership { DoNotTransfer = 0 }

	public static class ResourceIdManager
	{
		public static void UpdateIdValues () { }
	}
}

namespace Android.Content
{
	using Android.Content.Res;
	using Android.OS;

	[Flags]
	public enum ActivityFlags { NewTask = 0x10000000 }

	public abstract class Context : Java.Lang.Object
	{
		public const string LayoutInflaterService = "layout_inflater";
		public const string AlarmService = "alarm";
		public const string NotificationService = "notification";
		public const string ConnectivityService = "connectivity";
		public const string InputMethodService = "input_method";

		public virtual Resources Resources => Resources.System;
		/// <summary>
		/// The package name is a fixed string here, where Android gives the package name of the
		/// installed app.
		/// </summary>
		public string PackageName => "cyvelin";
		public string GetString (int resId) => Resources.GetString (resId);

		/// <summary>
		/// Each call makes a new manager object here, where Android hands back the same system
		/// service object for a context. An unknown name gives null, as in Android.
		/// </summary>
		public virtual Java.Lang.Object GetSystemService (string name)
		{
			switch (name) {
			case LayoutInflaterService: return new Android.Views.LayoutInflater (this);
			case AlarmService: return new Android.App.AlarmManager ();
			case NotificationService: return new Android.App.NotificationManager ();
			case ConnectivityService: return new Android.Net.ConnectivityManager ();
			case InputMethodService: return new Android.Views.InputMethods.InputMethodManager ();
			}
			return null;
		}

		public virtual void StartActivity (Intent intent) => Phone.StartActivity (intent);
		public void StartActivity (Type type) => StartActivity (new Intent (this, type));
	}

	public class Intent : Java.Lang.Object
	{
		public const string ActionMain = "android.intent.action.MAIN";
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionSend = "android.intent.action.SEND";
		public const string CategoryLauncher = "android.intent.category.LAUNCHER";
		public const string CategoryDefault = "android.intent.category.DEFAULT";
		public const string ExtraText = "android.intent.extra.TEXT";

		public readonly Dictionary<string, object> Extras = new Dictionary<string, object> ();
		public Type Component { get; private set; }
		public string Action { get; private set; }
		public Android.Net.Uri Data { get; private set; }
		public string Type { get; private set; }

		public Intent (Context context, Type type) { Component = type; }
		public Intent (string action) { Action = action; }
		public Intent (string action, Android.Net.Uri uri) { Action = action; Data = uri; }

		public Intent PutExtra (string name, string value) { Extras [name] = value; return this; }
		public Intent PutExtra (string name, int value) { Extras [name] = value; return this; }
		public Intent PutExtra (string name, bool value) { Extras [name] = value; return this; }
		public string GetStringExtra (string name) => Extras.TryGetValue (name, out var v) ? v as string : null;
		public int GetIntExtra (string name, int defaultValue) => Extras.TryGetValue (name, out var v) && v is int i ? i : defaultValue;
		public bool GetBooleanExtra (string name, bool defaultValue) => Extras.TryGetValue (name, out var v) && v is bool b ? b : defaultValue;
		public Intent SetType (string type) { Type = type; return this; }
		/// <summary>
		/// The flags are dropped and the intent comes back unchanged, where Android adds them to
		/// the intent's flags.
		/// </summary>
		public Intent AddFlags (ActivityFlags flags) => this;
	}

	public abstract class BroadcastReceiver : Java.Lang.Object
	{
		public abstract void OnReceive (Context context, Intent intent);
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public class IntentFilterAttribute : Attribute
	{
		public IntentFilterAttribute (string [] actions) { }
		public string [] Categories { get; set; }
	}

	[AttributeUsage (AttributeTargets.Class)]
	public class BroadcastReceiverAttribute : Attribute { }
}

namespace Android.Content.PM
{
	public enum ScreenOrientation { Portrait = 1 }

	[Flags]
	public enum ConfigChanges { Orientation = 0x80, ScreenSize = 0x400 }
}

namespace Android.Content.Res
{
	using Android.Util;

	public class Resources : Java.Lang.Object
	{
		public static readonly Resources System = new Resources ();
		public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics ();
		public string GetString (int id) => ResourceTable.String (id);
		public string [] GetStringArray (int id) => ResourceTable.StringArray (id);
		public int GetIdentifier (string name, string defType, string defPackage) => ResourceTable.Identifier (name, defType);
	}
}

namespace Android.Util
{
	public class DisplayMetrics : Java.Lang.Object
	{
		// A phone-sized screen: 1080 x 1920 pixels at xxhdpi.
		public int WidthPixels { get; set; } = 1080;
		public int HeightPixels { get; set; } = 1920;
		public float Density { get; set; } = 3f;
		public float Xdpi { get; set; } = 480f;
	}

	public class SparseBooleanArray : Java.Lang.Object
	{
		readonly SortedDictionary<int, bool> map = new SortedDictionary<int, bool> ();
		public void Put (int key, bool value) => map [key] = value;
		public bool Get (int key) => map.TryGetValue (key, out var v) && v;
		public int Size () => map.Count;
		public int KeyAt (int index) => map.Keys.ElementAt (index);
		public bool ValueAt (int index) => map.Values.ElementAt (index);
	}

	public enum ComplexUnitType { Dip = 1 }

	public interface IAttributeSet : Java.Lang.IJavaObject { }
}

namespace Android.OS
{
	public class Bundle : Java.Lang.Object { }

	public interface IBinder : Java.Lang.IJavaObject { }

	public static class SystemClock
	{
		static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew ();
		/// <summary>
		/// Milliseconds since this class was first used in the process, where Android counts from
		/// the device's boot, time asleep included.
		/// </summary>
		public static long ElapsedRealtime () => clock.ElapsedMilliseconds;
	}

	/// <summary>OnPreExecute at once, DoInBackground on the background thread of the tasks, OnPostExecute posted to the UI queue.</summary>
	public abstract class AsyncTask : Java.Lang.Object
	{
		/// <summary>
		/// Never true here, since this stub has no Cancel. In Android it turns true once the task
		/// is cancelled, and OnCancelled then runs instead of OnPostExecute.
		/// </summary>
		public bool IsCancelled => false;
		protected virtual void OnPreExecute () { }
		protected abstract Java.Lang.Object DoInBackground (params Java.Lang.Object [] @params);
		protected virtual void OnPostExecute (Java.Lang.Object result) { }
		protected virtual void OnCancelled () { }

		// Android runs the tasks of Execute one at a time, in their order, on one background thread;
		// each started process has its own.
		static BlockingCollection<Action> serial;

		internal static void StartExecutor ()
		{
			var queue = serial = new BlockingCollection<Action> ();
			new Thread (() => { foreach (var a in queue.GetConsumingEnumerable ()) a (); }) { IsBackground = true, Name = "AsyncTask #1" }.Start ();
		}

		/// <summary>
		/// Nothing stops a second Execute on the same task here, so the task is simply queued
		/// again; Android throws IllegalStateException in that case.
		/// </summary>
		public AsyncTask Execute (params Java.Lang.Object [] @params)
		{
			OnPreExecute ();
			Phone.BeginWork ();
			serial.Add (() => {
				Java.Lang.Object result;
				try {
					result = DoInBackground (@params);
				} catch (Exception e) {
					// An exception from DoInBackground is thrown again on the UI queue, where
					// Phone's loop records it as a crash and carries on. In Android it ends the
					// process from the background thread.
					Phone.Post (() => { Phone.EndWork (); throw new InvalidOperationException ("AsyncTask.DoInBackground failed", e); });
					return;
				}
				Phone.Post (() => {
					try {
						OnPostExecute (result);
					} finally {
						Phone.EndWork ();
					}
				});
			});
			return this;
		}
	}
}

namespace Android.Net
{
	public class Uri : Java.Lang.Object
	{
		readonly string text;
		Uri (string s) { text = s; }
		public static Uri Parse (string s) => new Uri (s);
		public override string ToString () => text;
	}

	public class NetworkInfo : Java.Lang.Object
	{
		public bool IsConnectedOrConnecting => true;
	}

	public class ConnectivityManager : Java.Lang.Object
	{
		public NetworkInfo ActiveNetworkInfo => Phone.NetworkUp ? new NetworkInfo () : null;
	}
}

namespace Android.App
{
	using Android.Content;

	[Flags]
	public enum PendingIntentFlags { UpdateCurrent = 0x8000000 }

	public enum AlarmType { ElapsedRealtime = 3 }

	public class PendingIntent : Java.Lang.Object
	{
		// The system keeps one PendingIntent for a request code and an intent of the same target, action
		// and data (extras aside); UpdateCurrent gives it the newest intent's extras.
		static readonly Dictionary<string, PendingIntent> issued = new Dictionary<string, PendingIntent> ();
		Intent intent;
		readonly bool broadcast;
		internal Timer Alarm;
		PendingIntent (Intent i, bool b) { intent = i; broadcast = b; }
		public static PendingIntent GetBroadcast (Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get (requestCode, intent, flags, true);
		public static PendingIntent GetActivity (Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get (requestCode, intent, flags, false);

		static PendingIntent Get (int requestCode, Intent intent, PendingIntentFlags flags, bool broadcast)
		{
			string key = broadcast + " " + requestCode + " " + intent.Component + " " + intent.Action + " " + intent.Data;
			lock (issued) {
				if (!issued.TryGetValue (key, out var p))
					issued [key] = p = new PendingIntent (intent, broadcast);
				else if (flags.HasFlag (PendingIntentFlags.UpdateCurrent))
					p.intent = intent;
				return p;
			}
		}

		internal static void Forget () { lock (issued) issued.Clear (); }

		public void Send ()
		{
			if (!broadcast) {
				Phone.StartActivity (intent);
				return;
			}
			var receiver = (BroadcastReceiver)Activator.CreateInstance (intent.Component);
			receiver.OnReceive (Application.Context, intent);
		}
	}

	public class AlarmManager : Java.Lang.Object
	{
		public void Set (AlarmType type, long triggerAtMillis, PendingIntent operation)
		{
			long delay = Math.Max (0, triggerAtMillis - Android.OS.SystemClock.ElapsedRealtime ());
			lock (operation) {
				operation.Alarm?.Dispose (); // an alarm set again with the same PendingIntent replaces the earlier one
				operation.Alarm = Phone.Schedule (delay, operation.Send);
			}
		}
	}

	public class Notification : Java.Lang.Object
	{
		public string Title, Text;
		public PendingIntent ContentIntent;
		public bool AutoCancel;

		public class Builder : Java.Lang.Object
		{
			readonly Notification n = new Notification ();
			public Builder (Context context) { }
			public Builder SetContentTitle (string title) { n.Title = title; return this; }
			public Builder SetContentText (string text) { n.Text = text; return this; }
			public Builder SetSmallIcon (int icon) => this;
			public Builder SetAutoCancel (bool autoCancel) { n.AutoCancel = autoCancel; return this; }
			public Builder SetContentIntent (PendingIntent intent) { n.ContentIntent = intent; return this; }
			public Notification Build () => n;
		}
	}

	public class NotificationManager : Java.Lang.Object
	{
		public void Notify (int id, Notification notification) => Phone.Notify (id, notification);
	}
}

namespace Android.Views.InputMethods
{
	public enum HideSoftInputFlags { }

	public class InputMethodManager : Java.Lang.Object
	{
		/// <summary>
		/// Always true here; Android returns true only when the request changed the keyboard's
		/// state.
		/// </summary>
		public bool HideSoftInputFromWindow (Android.OS.IBinder windowToken, HideSoftInputFlags flags) => true;
	}
}
