// Stand-in for Android.App: the application object, activities with their action bar and options
// menu, fragments with the fragment manager and its back stack, and dialogs. Lifecycles follow
// Android's order; the stack of activities and the showing dialogs are kept by AndroidStandIn.Phone.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidStandIn;

namespace Android.App
{
	[AttributeUsage (AttributeTargets.Class)]
	public class ApplicationAttribute : Attribute { }

	[AttributeUsage (AttributeTargets.Class)]
	public class ActivityAttribute : Attribute
	{
		public bool MainLauncher { get; set; }
		public bool NoHistory { get; set; }
		public string Label { get; set; }
		public string Icon { get; set; }
		public string Theme { get; set; }
		public ScreenOrientation ScreenOrientation { get; set; }
		public ConfigChanges ConfigurationChanges { get; set; }
	}

	public class Application : Context
	{
		public static Context Context { get; internal set; }
		public Application () { }
		protected Application (IntPtr javaReference, JniHandleOwnership transfer) { }
		public virtual void OnCreate () { }
	}

	public enum FragmentTransit { FragmentFade = 4099 }

	public class ActionBar : Java.Lang.Object
	{
		public string Title { get; set; }
		public bool HomeAsUp { get; private set; }
		public void SetDisplayHomeAsUpEnabled (bool on) => HomeAsUp = on;
		/// <summary>
		/// These setters ignore their argument, unlike Android, which applies them to the bar; only
		/// Title and HomeAsUp are recorded.
		/// </summary>
		public void SetDisplayShowHomeEnabled (bool on) { }
		public void SetDisplayShowTitleEnabled (bool on) { }
		public void SetDisplayUseLogoEnabled (bool on) { }
		public void SetHomeButtonEnabled (bool on) { }
		public void SetLogo (int resId) { }
		public void SetBackgroundDrawable (Android.Graphics.Drawables.Drawable d) { }
	}

	public class Activity : Context
	{
		public Intent Intent { get; set; }
		public ActionBar ActionBar { get; } = new ActionBar ();
		public FragmentManager FragmentManager { get; }
		public Application Application => (Application)Android.App.Application.Context;
		/// <summary>
		/// Every activity returns Resources.System here. In Android, that object holds only
		/// framework resources, while an activity's Resources holds the app's.
		/// </summary>
		public override Resources Resources => Resources.System;
		public LayoutInflater LayoutInflater => new LayoutInflater (this);
		public MenuInflater MenuInflater => new MenuInflater ();
		public View CurrentFocus { get; internal set; }
		public bool IsFinishing { get; internal set; }
		internal View Content;
		internal IMenu OptionsMenu;

		public Activity () { FragmentManager = new FragmentManager (this); }

		protected virtual void OnCreate (Bundle savedInstanceState) { }
		public virtual bool OnOptionsItemSelected (IMenuItem item) => false;
		public virtual void OnBackPressed ()
		{
			if (FragmentManager.BackStackEntryCount > 0)
				FragmentManager.PopBackStack ();
			else
				Finish ();
		}

		/// <summary>
		/// Always passes a null bundle, so saved state is never restored, unlike Android after an
		/// activity is recreated.
		/// </summary>
		internal void PerformCreate () => OnCreate (null);

		public void SetContentView (int layoutResID) => Content = new LayoutInflater (this).Inflate (layoutResID, null);
		public View FindViewById (int id) => Content?.FindViewById (id);
		public T FindViewById<T> (int id) where T : View => FindViewById (id) as T;
		public void Finish () => Phone.Finish (this);
		public void RunOnUiThread (Action action) => Phone.RunOnUiThread (action);
	}

	public class Fragment : Java.Lang.Object
	{
		public Activity Activity { get; internal set; }
		public FragmentManager FragmentManager => Activity?.FragmentManager;
		public Resources Resources => Activity.Resources;
		public View View { get; internal set; }
		public string Tag { get; internal set; }
		public bool HasOptionsMenu { get; private set; }
		internal int ContainerId;
		internal bool Created;

		public virtual void OnCreate (Bundle savedInstanceState) { }
		public virtual View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
		public virtual void OnResume () { }
		public virtual void OnPause () { }
		public virtual void OnDestroyView () { }
		public virtual void OnDestroy () { }
		public virtual void OnCreateOptionsMenu (IMenu menu, MenuInflater inflater) { }
		public virtual bool OnOptionsItemSelected (IMenuItem item) => false;
		public void SetHasOptionsMenu (bool hasMenu)
		{
			HasOptionsMenu = hasMenu;
			if (Activity != null) Phone.InvalidateMenu (Activity);
		}
		public void StartActivity (Intent intent) => Activity.StartActivity (intent);
	}

	public class FragmentManager : Java.Lang.Object
	{
		internal readonly Activity activity;
		internal readonly List<Fragment> added = new List<Fragment> ();
		readonly List<FragmentTransaction> backStack = new List<FragmentTransaction> ();

		internal FragmentManager (Activity a) { activity = a; }

		public int BackStackEntryCount => backStack.Count;
		public FragmentTransaction BeginTransaction () => new FragmentTransaction (this);
		public Fragment FindFragmentByTag (string tag) => added.FirstOrDefault (f => f.Tag == tag);

		public void PopBackStack () => Phone.Post (() => PopBackStackImmediate ());

		public bool PopBackStackImmediate ()
		{
			if (backStack.Count == 0 || activity.IsFinishing)
				return false;
			var t = backStack [backStack.Count - 1];
			backStack.RemoveAt (backStack.Count - 1);
			Remove (t.Added, true);
			foreach (var f in t.Removed)
				Add (f, f.ContainerId);
			Phone.InvalidateMenu (activity);
			return true;
		}

		internal void Execute (FragmentTransaction t)
		{
			if (activity.IsFinishing)
				return;
			foreach (var f in added.Where (f => f.ContainerId == t.ContainerId).ToList ()) {
				t.Removed.Add (f);
				Remove (f, t.BackStackName == null);
			}
			Add (t.Added, t.ContainerId);
			if (t.BackStackName != null)
				backStack.Add (t);
			Phone.InvalidateMenu (activity);
		}

		void Add (Fragment f, int containerId)
		{
			var container = activity.FindViewById (containerId) as ViewGroup;
			if (container == null)
				throw new InvalidOperationException ("No view found for id " + ResourceTable.Name (containerId) + " for fragment " + f.GetType ().Name);
			f.Activity = activity;
			f.ContainerId = containerId;
			added.Add (f);
			if (!f.Created) {
				f.Created = true;
				f.OnCreate (null);
			}
			f.View = f.OnCreateView (new LayoutInflater (activity), container, null);
			if (f.View != null)
				container.AddView (f.View);
			// OnResume follows OnCreateView directly; Android's OnAttach, OnActivityCreated and
			// OnStart steps do not exist in this stub.
			f.OnResume ();
			Reattach ();
		}

		internal void Remove (Fragment f, bool destroy)
		{
			added.Remove (f);
			f.OnPause ();
			f.View?.Parent?.RemoveView (f.View);
			f.OnDestroyView ();
			f.View = null;
			if (destroy)
				f.OnDestroy ();
		}

		// A fragment whose container was inside another fragment's view goes back into that
		// container when the view is made again.
		void Reattach ()
		{
			foreach (var f in added.ToList ()) {
				if (f.View == null || f.View.IsInside (activity.Content))
					continue;
				if (activity.FindViewById (f.ContainerId) is ViewGroup c) {
					f.View.Parent?.RemoveView (f.View);
					c.AddView (f.View);
				}
			}
		}

		internal void DestroyAll ()
		{
			foreach (var f in added.ToList ())
				Remove (f, true);
		}
	}

	public class FragmentTransaction : Java.Lang.Object
	{
		readonly FragmentManager manager;
		internal int ContainerId;
		internal Fragment Added;
		internal string BackStackName;
		internal readonly List<Fragment> Removed = new List<Fragment> ();

		internal FragmentTransaction (FragmentManager m) { manager = m; }

		public FragmentTransaction Replace (int containerViewId, Fragment fragment) => Replace (containerViewId, fragment, null);
		public FragmentTransaction Replace (int containerViewId, Fragment fragment, string tag)
		{
			ContainerId = containerViewId;
			Added = fragment;
			fragment.Tag = tag;
			return this;
		}
		public FragmentTransaction AddToBackStack (string name) { BackStackName = name ?? ""; return this; }
		/// <summary>
		/// The transit is ignored, so no animation runs, unlike Android.
		/// </summary>
		public FragmentTransaction SetTransition (FragmentTransit transit) => this;
		public int Commit ()
		{
			Phone.Post (() => manager.Execute (this));
			return 0;
		}
	}

	public enum DialogButtonType { Positive = -1, Negative = -2, Neutral = -3 }

	public class DialogClickEventArgs : EventArgs { }

	public class Dialog : Java.Lang.Object
	{
		public Context Context { get; }
		public string Title { get; private set; }
		public View CustomTitle { get; private set; }
		public View ContentView { get; internal set; }
		public bool Cancelable { get; set; } = true;

		public Dialog (Context context) { Context = context; }
		public void SetTitle (string title) => Title = title;
		public void SetCustomTitle (View view) => CustomTitle = view;
		public void Show () => Phone.ShowDialog (this);
		public void Hide () => Phone.HideDialog (this);
		public void Dismiss () => Phone.HideDialog (this);
		public void Cancel () => Dismiss ();
	}

	public class AlertDialog : Dialog
	{
		public string Message { get; private set; }
		internal readonly List<Button> Buttons = new List<Button> ();
		readonly Dictionary<Button, int> kinds = new Dictionary<Button, int> ();

		protected AlertDialog (Context context) : base (context) { }

		public void SetMessage (string message) => Message = message;
		public Button GetButton (int whichButton) => Buttons.FirstOrDefault (b => kinds [b] == whichButton);

		void AddButton (DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler)
		{
			var b = new Button (Context) { Text = text };
			kinds [b] = (int)which;
			b.Click += (s, e) => {
				handler?.Invoke (this, new DialogClickEventArgs ());
				Dismiss ();
			};
			Buttons.Add (b);
		}

		public class Builder : Java.Lang.Object
		{
			readonly AlertDialog d;
			public Builder (Context context) { d = new AlertDialog (context); }
			public Builder SetTitle (string title) { d.SetTitle (title); return this; }
			public Builder SetMessage (string message) { d.SetMessage (message); return this; }
			public Builder SetCancelable (bool cancelable) { d.Cancelable = cancelable; return this; }
			public Builder SetView (View view) { d.ContentView = view; return this; }
			public Builder SetPositiveButton (string text, EventHandler<DialogClickEventArgs> handler) { d.AddButton (DialogButtonType.Positive, text, handler); return this; }
			public Builder SetPositiveButton (int textId, EventHandler<DialogClickEventArgs> handler) => SetPositiveButton (d.Context.GetString (textId), handler);
			public Builder SetNegativeButton (string text, EventHandler<DialogClickEventArgs> handler) { d.AddButton (DialogButtonType.Negative, text, handler); return this; }
			public Builder SetNegativeButton (int textId, EventHandler<DialogClickEventArgs> handler) => SetNegativeButton (d.Context.GetString (textId), handler);
			public Builder SetNeutralButton (string text, EventHandler<DialogClickEventArgs> handler) { d.AddButton (DialogButtonType.Neutral, text, handler); return this; }
			public AlertDialog Create () => d;
			public AlertDialog Show ()
			{
				d.Show ();
				return d;
			}
		}
	}

	public class ProgressDialog : AlertDialog
	{
		public bool Indeterminate { get; set; }
		public ProgressDialog (Context context) : base (context) { }
		public static ProgressDialog Show (Context context, string title, string message) => Show (context, title, message, false);
		public static ProgressDialog Show (Context context, string title, string message, bool indeterminate)
		{
			var p = new ProgressDialog (context) { Indeterminate = indeterminate, Cancelable = false };
			p.SetTitle (title);
			p.SetMessage (message);
			p.Show ();
			return p;
		}
	}

	public class DialogFragment : Fragment
	{
		public Dialog Dialog { get; private set; }
		public virtual Dialog OnCreateDialog (Bundle savedInstanceState) => new Dialog (Activity);
		public void Show (FragmentManager manager, string tag)
		{
			Activity = manager.activity;
			Tag = tag;
			// Unlike Android, the fragment is not added to the manager, so OnCreate never runs and
			// FindFragmentByTag cannot find it. The dialog is also created and shown at once
			// rather than after a commit.
			Dialog = OnCreateDialog (null);
			Dialog.Show ();
		}
	}
}

namespace Android.Widget
{
	public enum ToastLength { Long = 1 }

	public class Toast : Java.Lang.Object
	{
		readonly string text;
		Toast (string t) { text = t; }
		/// <summary>
		/// The context and the duration are ignored; only the text reaches Phone.Toast.
		/// </summary>
		public static Toast MakeText (Android.Content.Context context, string text, ToastLength duration) => new Toast (text);
		public void Show () => Phone.Toast (text);
	}
}
