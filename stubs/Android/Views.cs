// Stand-in for Android.Views and Android.Widget: a view tree that the app builds, inflates from its
// layout XML and acts on; nothing is drawn. Lists and grids build every row from their adapter and
// rebuild them when the adapter says its data changed.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Util;
using AndroidStandIn;

namespace Android.Views
{
	[Flags]
	public enum GravityFlags { CenterVertical = 16 }

	public enum DescendantFocusability { BlockDescendants = 2 }

	public class View : Java.Lang.Object
	{
		public interface IOnClickListener : Java.Lang.IJavaObject
		{
			void OnClick (View v);
		}

		class Token : Java.Lang.Object, Android.OS.IBinder { }

		public Context Context { get; }
		public int Id { get; set; }
		public ViewGroup Parent { get; internal set; }
		public ViewGroup.LayoutParams LayoutParameters { get; set; }
		public bool Enabled { get; set; } = true;
		public bool Clickable { get; set; }
		public Android.OS.IBinder WindowToken { get; } = new Token ();
		public event EventHandler Click;

		public View (Context context) { Context = context; LayoutParameters = new ViewGroup.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent); }
		public View (Context context, IAttributeSet attrs) : this (context) { }

		// A laid-out height: the fixed one its layout parameters ask for, else none.
		public int Height => LayoutParameters != null && LayoutParameters.Height >= 0 ? LayoutParameters.Height : 0;

		/// <summary>Something is painted behind the view: it hides what lies under it.</summary>
		internal bool HasBackground;
		internal bool Fills => LayoutParameters?.Width == ViewGroup.LayoutParams.MatchParent && LayoutParameters.Height == ViewGroup.LayoutParams.MatchParent;

		public void SetBackgroundColor (Color color) => HasBackground = (uint)color.Argb >> 24 != 0;
		public void SetBackgroundResource (int resid) => HasBackground = true;
		public void SetPadding (int left, int top, int right, int bottom) { }
		public void Invalidate () { }

		public bool PerformClick ()
		{
			// Android's performClick calls the click listener whether or not the view is enabled;
			// this stub returns false and fires nothing for a disabled view.
			if (!Enabled || Click == null)
				return false;
			Click (this, EventArgs.Empty);
			return true;
		}

		public virtual View FindViewById (int id) => Id == id ? this : null;
		public T FindViewById<T> (int id) where T : View => FindViewById (id) as T;

		internal bool IsInside (View root)
		{
			for (var v = this; v != null; v = v.Parent)
				if (v == root)
					return true;
			return false;
		}
	}

	public class ViewGroup : View
	{
		public class LayoutParams : Java.Lang.Object
		{
			public const int MatchParent = -1;
			public const int WrapContent = -2;
			public int Width { get; set; }
			public int Height { get; set; }
			public LayoutParams (int width, int height) { Width = width; Height = height; }
		}

		internal readonly List<View> children = new List<View> ();

		public ViewGroup (Context context) : base (context) { }
		public ViewGroup (Context context, IAttributeSet attrs) : base (context) { }

		public DescendantFocusability DescendantFocusability { get; set; }
		public int ChildCount => children.Count;
		public View GetChildAt (int index) => children [index];

		public void AddView (View child) => AddView (child, child.LayoutParameters);
		public void AddView (View child, LayoutParams lp)
		{
			// Android throws IllegalStateException here; this stub throws
			// InvalidOperationException, so a catch for the Java exception type will not catch it.
			if (child.Parent != null)
				throw new InvalidOperationException ("The specified child already has a parent.");
			child.LayoutParameters = lp ?? child.LayoutParameters;
			child.Parent = this;
			children.Add (child);
		}
		public void RemoveView (View child)
		{
			if (children.Remove (child))
				child.Parent = null;
		}
		public void RemoveAllViews ()
		{
			foreach (var c in children)
				c.Parent = null;
			children.Clear ();
		}

		public override View FindViewById (int id)
		{
			if (Id == id)
				return this;
			foreach (var c in children) {
				var v = c.FindViewById (id);
				if (v != null)
					return v;
			}
			return null;
		}
	}

	public class LayoutInflater : Java.Lang.Object
	{
		readonly Context context;
		public LayoutInflater (Context c) { context = c; }
		public static LayoutInflater From (Context context) => new LayoutInflater (context);
		public View Inflate (int resource, ViewGroup root) => Inflate (resource, root, root != null);
		public View Inflate (int resource, ViewGroup root, bool attachToRoot)
		{
			var v = ResourceTable.InflateLayout (context, resource);
			// When attachToRoot is false the root is ignored here. Android instead uses a given
			// root to build the inflated view's layout parameters from its XML.
			if (attachToRoot && root != null) {
				root.AddView (v);
				return root;
			}
			return v;
		}
	}

	public abstract class ActionProvider : Java.Lang.Object { }

	public interface IMenuItem : Java.Lang.IJavaObject
	{
		int ItemId { get; }
		string TitleFormatted { get; }
		ActionProvider ActionProvider { get; }
	}

	public interface IMenu : Java.Lang.IJavaObject
	{
		IMenuItem FindItem (int id);
	}

	public class MenuInflater : Java.Lang.Object
	{
		public void Inflate (int menuRes, IMenu menu) => ResourceTable.InflateMenu (menuRes, (Menu)menu);
	}

	internal class Menu : Java.Lang.Object, IMenu
	{
		internal readonly List<MenuItem> Items = new List<MenuItem> ();
		public IMenuItem FindItem (int id) => Items.FirstOrDefault (i => i.ItemId == id);
	}

	internal class MenuItem : Java.Lang.Object, IMenuItem
	{
		public int ItemId { get; set; }
		public string TitleFormatted { get; set; }
		public ActionProvider ActionProvider { get; set; }
	}
}

namespace Android.Widget
{
	using Android.Views;

	public enum Orientation { Vertical = 1 }
	public enum ChoiceMode { Multiple = 2 }
	public enum ScrollState { Idle = 0 }

	public class TextView : View
	{
		string text = "";
		IInputFilter [] filters = new IInputFilter [0];
		public event EventHandler<TextChangedEventArgs> TextChanged;

		public TextView (Context context) : base (context) { }

		public string Hint { get; set; }
		public GravityFlags Gravity { get; set; }
		public TextUtils.TruncateAt Ellipsize { get; set; }
		public Typeface Typeface { get; set; }

		public string Text {
			get => text;
			set => Replace (Filter (value ?? "", ""));
		}
		public Java.Lang.ICharSequence TextFormatted {
			get => new Java.Lang.String (text);
			// Android's setText with a CharSequence also passes the text through the input
			// filters. This setter stores it unfiltered, so only Text and typed characters are
			// filtered.
			set => Replace (value?.ToString () ?? "");
		}

		public void SetFilters (IInputFilter [] f) => filters = f;
		public void SetTextColor (Color color) { }
		public void SetTextAppearance (Context context, int resId) { }
		public void SetMaxLines (int lines) { }
		public void SetTextSize (ComplexUnitType unit, float size) { }

		string Filter (string source, string dest)
		{
			foreach (var f in filters) {
				var r = f.FilterFormatted (new Java.Lang.String (source), 0, source.Length, new SpannedString (dest), dest.Length, dest.Length);
				if (r != null)
					source = r.ToString ();
			}
			return source;
		}

		void Replace (string value)
		{
			text = value;
			TextChanged?.Invoke (this, new TextChangedEventArgs (text));
		}

		/// <summary>A key press: the character goes through the input filters, then at the end of the text.</summary>
		internal void Type (char c) => Replace (text + Filter (c.ToString (), text));
		internal void Clear () => Replace ("");
	}

	public class EditText : TextView
	{
		public EditText (Context context) : base (context) { }
	}

	public class Button : TextView
	{
		public Button (Context context) : base (context) { Clickable = true; }
	}

	public class CheckedTextView : TextView
	{
		public bool Checked { get; set; }
		public CheckedTextView (Context context) : base (context) { }
	}

	public class ImageView : View
	{
		public sealed class ScaleType
		{
			public static readonly ScaleType CenterCrop = new ScaleType (), FitXy = new ScaleType ();
		}

		/// <summary>What the image shows: a drawable's name or a URL (nothing is drawn).</summary>
		public string Source { get; internal set; }

		public ImageView (Context context) : base (context) { }
		public void SetScaleType (ScaleType scaleType) { }
		public void SetImageResource (int resId) => Source = ResourceTable.Name (resId);
		public void SetImageDrawable (Android.Graphics.Drawables.Drawable drawable) => Source = drawable?.ToString ();
	}

	public class ProgressBar : View
	{
		public ProgressBar (Context context) : base (context) { }
	}

	public class LinearLayout : ViewGroup
	{
		public new class LayoutParams : ViewGroup.LayoutParams
		{
			public LayoutParams (int width, int height) : base (width, height) { }
		}
		public Orientation Orientation { get; set; }
		public LinearLayout (Context context) : base (context) { }
	}

	public class FrameLayout : ViewGroup
	{
		public FrameLayout (Context context) : base (context) { }
	}

	public class ScrollView : FrameLayout
	{
		public ScrollView (Context context) : base (context) { }
	}

	public class TableLayout : LinearLayout
	{
		public new class LayoutParams : LinearLayout.LayoutParams
		{
			public LayoutParams (int width, int height) : base (width, height) { }
		}
		public TableLayout (Context context) : base (context) { }
	}

	public class TableRow : LinearLayout
	{
		public new class LayoutParams : LinearLayout.LayoutParams
		{
			public LayoutParams (int width, int height) : base (width, height) { }
		}
		public TableRow (Context context) : base (context) { }
	}

	public interface IListAdapter : Java.Lang.IJavaObject
	{
		int Count { get; }
		Java.Lang.Object GetItem (int position);
		long GetItemId (int position);
		View GetView (int position, View convertView, ViewGroup parent);
	}

	public interface ISpinnerAdapter : IListAdapter { }

	public abstract class BaseAdapter : Java.Lang.Object, ISpinnerAdapter
	{
		internal event Action Changed;
		public abstract int Count { get; }
		public abstract Java.Lang.Object GetItem (int position);
		public abstract long GetItemId (int position);
		public abstract View GetView (int position, View convertView, ViewGroup parent);
		public virtual void NotifyDataSetChanged () => Changed?.Invoke ();
	}

	public abstract class BaseAdapter<T> : BaseAdapter
	{
		public abstract T this [int position] { get; }
		public override Java.Lang.Object GetItem (int position) => null;
	}

	public class ArrayAdapter<T> : BaseAdapter<T>
	{
		readonly Context context;
		readonly int resource;
		readonly List<T> items;

		public ArrayAdapter (Context context, int textViewResourceId, T [] objects) : this (context, textViewResourceId, (IList<T>)objects) { }
		public ArrayAdapter (Context context, int textViewResourceId, IList<T> objects)
		{
			this.context = context;
			resource = textViewResourceId;
			items = objects.ToList ();
		}

		public override int Count => items.Count;
		public override T this [int position] => items [position];
		public new T GetItem (int position) => items [position];
		public override long GetItemId (int position) => position;
		public void SetDropDownViewResource (int resource) { }

		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			var v = convertView ?? new LayoutInflater (context).Inflate (resource, null);
			// Android's ArrayAdapter throws when the inflated view is not a TextView and no field
			// id was given. This stub takes the first TextView under it instead.
			var tv = v as TextView ?? Phone.Descendants (v).OfType<TextView> ().First ();
			tv.Text = items [position]?.ToString ();
			return v;
		}
	}

	public class AdapterView : ViewGroup
	{
		public class ItemClickEventArgs : EventArgs
		{
			public ItemClickEventArgs (int position) { Position = position; }
			public int Position { get; }
		}

		public class ItemSelectedEventArgs : EventArgs { }

		IListAdapter adapter;
		public event EventHandler<ItemClickEventArgs> ItemClick;
		public event EventHandler<ItemSelectedEventArgs> ItemSelected;

		public AdapterView (Context context) : base (context) { }

		public IListAdapter Adapter {
			get => adapter;
			set {
				if (adapter is BaseAdapter old)
					old.Changed -= Rebuild;
				adapter = value;
				if (adapter is BaseAdapter b)
					b.Changed += Rebuild;
				Rebuild ();
			}
		}

		public int SelectedItemPosition { get; private set; }

		public void SetSelection (int position)
		{
			SelectedItemPosition = position;
			Rebuild ();
			// Android's Spinner tells its listener only when the selection actually changes, and
			// not during the call. Here ItemSelected fires at once on every call, even for the
			// current position, and the position is not range-checked.
			ItemSelected?.Invoke (this, new ItemSelectedEventArgs ());
		}

		internal void PerformItemClick (int position)
		{
			OnItemClicked (position);
			ItemClick?.Invoke (this, new ItemClickEventArgs (position));
		}

		internal virtual void OnItemClicked (int position) { }

		/// <summary>Every row from the adapter, made afresh (no recycling).</summary>
		internal virtual void Rebuild ()
		{
			RemoveAllViews ();
			if (adapter == null)
				return;
			for (int i = 0; i < adapter.Count; i++)
				AddView (adapter.GetView (i, null, this));
		}
	}

	public class Spinner : AdapterView
	{
		public Spinner (Context context) : base (context) { }

		internal override void Rebuild ()
		{
			RemoveAllViews ();
			if (Adapter != null && SelectedItemPosition < Adapter.Count)
				AddView (Adapter.GetView (SelectedItemPosition, null, this));
		}
	}

	public class AbsListView : AdapterView
	{
		public interface IOnScrollListener : Java.Lang.IJavaObject
		{
			void OnScroll (AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount);
			void OnScrollStateChanged (AbsListView view, ScrollState scrollState);
		}

		public new class LayoutParams : ViewGroup.LayoutParams
		{
			public LayoutParams (int width, int height) : base (width, height) { }
		}

		internal IOnScrollListener ScrollListener;
		readonly List<View> footers = new List<View> ();

		public AbsListView (Context context) : base (context) { }

		public ChoiceMode ChoiceMode { get; set; }
		public SparseBooleanArray CheckedItemPositions { get; } = new SparseBooleanArray ();
		public Color CacheColorHint { get; set; }
		public int FirstVisiblePosition { get; private set; }

		public void SetOnScrollListener (IOnScrollListener l) => ScrollListener = l;
		public void SmoothScrollToPosition (int position) { }
		public void AddFooterView (View v)
		{
			footers.Add (v);
			Rebuild ();
		}

		internal override void OnItemClicked (int position)
		{
			if (ChoiceMode == ChoiceMode.Multiple) {
				CheckedItemPositions.Put (position, !CheckedItemPositions.Get (position));
				Rebuild ();
			}
		}

		internal override void Rebuild ()
		{
			base.Rebuild ();
			for (int i = 0; i < ChildCount; i++)
				if (GetChildAt (i) is CheckedTextView c)
					c.Checked = CheckedItemPositions.Get (i);
			foreach (var f in footers) {
				f.Parent?.RemoveView (f);
				AddView (f);
			}
		}

		/// <summary>The person scrolls to the end: the last rows are visible.</summary>
		internal void ScrollToEnd ()
		{
			int total = ChildCount, visible = Math.Min (total, 4);
			FirstVisiblePosition = total - visible;
			ScrollListener?.OnScroll (this, FirstVisiblePosition, visible, total);
			ScrollListener?.OnScrollStateChanged (this, ScrollState.Idle);
		}
	}

	public class ListView : AbsListView
	{
		public int DividerHeight { get; set; }
		public ListView (Context context) : base (context) { }
	}

	public class GridView : AbsListView
	{
		public GridView (Context context) : base (context) { }
		public void SetHorizontalSpacing (int spacing) { }
		public void SetVerticalSpacing (int spacing) { }
	}

	public class NumberPicker : LinearLayout
	{
		public interface IFormatter : Java.Lang.IJavaObject
		{
			string Format (int value);
		}

		public class ValueChangeEventArgs : EventArgs { }

		int min, max, value;
		string [] displayed;
		IFormatter formatter;
		public event EventHandler<ValueChangeEventArgs> ValueChanged;

		public NumberPicker (Context context) : base (context) { }

		/// <summary>
		/// Android throws for a negative MinValue or MaxValue; here any value is accepted, and
		/// Value is clamped again into the new range.
		/// </summary>
		public int MinValue { get => min; set { min = value; Value = this.value; } }
		public int MaxValue { get => max; set { max = value; Value = this.value; } }
		public int Value { get => value; set => this.value = Math.Max (min, Math.Min (max, value)); }

		public void SetDisplayedValues (string [] values) => displayed = values;
		public void SetFormatter (IFormatter f) => formatter = f;

		/// <summary>What the wheel shows for the current value.</summary>
		public string Shown => displayed != null && value - min < displayed.Length && value >= min ? displayed [value - min] : formatter?.Format (value) ?? value.ToString ();

		/// <summary>The person turns the wheel to a value.</summary>
		internal void Pick (int newValue)
		{
			Value = newValue;
			ValueChanged?.Invoke (this, new ValueChangeEventArgs ());
		}
	}

	public class ShareActionProvider : ActionProvider
	{
		internal Android.Content.Intent ShareIntent;
		public ShareActionProvider (Context context) { }
		public void SetShareHistoryFileName (string name) { }
		public void SetShareIntent (Android.Content.Intent intent) => ShareIntent = intent;
	}
}

namespace Android.Webkit
{
	public class WebView : Android.Views.View
	{
		/// <summary>The HTML the page was loaded with.</summary>
		public string Data { get; private set; }
		public WebView (Context context) : base (context) { }
		public void LoadDataWithBaseURL (string baseUrl, string data, string mimeType, string encoding, string historyUrl) => Data = data;
		public void LoadData (string data, string mimeType, string encoding) => Data = data;
	}
}
