// Stand-in for the smaller Android namespaces the app imports (Android.Graphics, Android.Text, the
// framework's Android.Resource ids) and for the outside libraries it uses: Android.Support
// (SwipeRefreshLayout, DrawerLayout), Square.Picasso (records the image source on the ImageView)
// and Android.Gms.Analytics (takes the screens sent and keeps nothing). Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Widget;
using AndroidStandIn;

namespace Android
{
	/// <summary>The framework's own resource ids.</summary>
	public static class Resource
	{
		public static class Layout
		{
			public const int SimpleListItem1 = 17367043;
			public const int SimpleSpinnerItem = 17367048;
			public const int SimpleSpinnerDropDownItem = 17367049;
			public const int SimpleListItemMultipleChoice = 17367059;
		}
		public static class Id
		{
			public const int Home = 16908332;
		}
		public static class Style
		{
			public const int TextAppearanceLarge = 16973890;
		}
	}
}

namespace Android.Graphics
{
	public struct Color
	{
		public int Argb;
		public Color (int argb) { Argb = argb; }
		public static Color White => new Color (unchecked((int)0xFFFFFFFF));
		public static Color Black => new Color (unchecked((int)0xFF000000));
		public static Color Transparent => new Color (0);
		public static Color DarkRed => new Color (unchecked((int)0xFF8B0000));
		public static Color Rgb (int r, int g, int b) => new Color (unchecked((int)0xFF000000) | r << 16 | g << 8 | b);
		/// <summary>
		/// Android's parseColor needs a leading '#', keeps the alpha of an #AARRGGBB string and
		/// also takes color names. This stub reads the hex with or without '#', always sets the
		/// alpha to opaque, and throws FormatException for a name.
		/// </summary>
		public static Color ParseColor (string s) => new Color (unchecked((int)(0xFF000000 | Convert.ToUInt32 (s.TrimStart ('#'), 16))));
	}

	public class Typeface : Java.Lang.Object
	{
		public static readonly Typeface DefaultBold = new Typeface ();
	}

	public class Paint : Java.Lang.Object
	{
		public Color Color { get; set; }
	}

	public class Bitmap : Java.Lang.Object
	{
		public int ByteCount { get; internal set; }
	}

	public static class BitmapFactory
	{
		/// <summary>A bitmap for bytes that begin as a PNG, JPEG or GIF file does; null for anything else, as on Android.</summary>
		public static Bitmap DecodeByteArray (byte [] data, int offset, int length)
		{
			// Only the first bytes are checked, so a truncated or corrupt file with a valid header
			// still gives a bitmap here, where Android gives null. ByteCount is the input length,
			// not Android's pixel byte count.
			var head = new ReadOnlySpan<byte> (data, offset, length);
			bool image = head.StartsWith (new byte [] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }) || head.StartsWith (new byte [] { 0xFF, 0xD8, 0xFF }) || head.StartsWith (new byte [] { 0x47, 0x49, 0x46, 0x38 });
			return image ? new Bitmap { ByteCount = length } : null;
		}
	}
}

namespace Android.Graphics.Drawables
{
	public class Drawable : Java.Lang.Object { }

	public class ColorDrawable : Drawable
	{
		public ColorDrawable (Color color) { }
	}

	public class BitmapDrawable : Drawable
	{
		readonly Bitmap bitmap;
		public BitmapDrawable (Android.Content.Res.Resources res, Bitmap bitmap) { this.bitmap = bitmap; }
		// A drawable made from a null bitmap draws nothing.
		public override string ToString () => bitmap == null ? null : "bitmap (" + bitmap.ByteCount + " bytes)";
	}
}

namespace Android.Graphics.Drawables.Shapes
{
	public class RectShape : Java.Lang.Object { }
}

namespace Android.Text
{
	public interface ISpanned : Java.Lang.ICharSequence { }

	public interface IInputFilter : Java.Lang.IJavaObject
	{
		Java.Lang.ICharSequence FilterFormatted (Java.Lang.ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend);
	}

	public class SpannedString : Java.Lang.Object, ISpanned
	{
		readonly string text;
		public SpannedString (string s) { text = s ?? ""; }
		public override string ToString () => text;
	}

	/// <summary>Keeps the text at most max characters long.</summary>
	public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
	{
		readonly int max;
		public InputFilterLengthFilter (int max) { this.max = max; }
		public Java.Lang.ICharSequence FilterFormatted (Java.Lang.ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
		{
			int keep = max - (dest.ToString ().Length - (dend - dstart));
			if (keep >= end - start)
				return null;
			// Android's LengthFilter also moves the cut back by one when it would split a
			// surrogate pair; this stub can keep a lone high surrogate at the end.
			return new Java.Lang.String (keep <= 0 ? "" : source.ToString ().Substring (start, keep));
		}
	}

	public class TextChangedEventArgs : EventArgs
	{
		public TextChangedEventArgs (IEnumerable<char> text) { Text = text; }
		public IEnumerable<char> Text { get; }
	}

	public static class Html
	{
		/// <summary>The text of an HTML fragment, its tags dropped.</summary>
		public static ISpanned FromHtml (string source) => new SpannedString (System.Net.WebUtility.HtmlDecode (Regex.Replace (source ?? "", "<[^>]*>", "")));
	}

	public static class TextUtils
	{
		public enum TruncateAt { End }
		public static string HtmlEncode (string s) => System.Net.WebUtility.HtmlEncode (s);
	}
}

// Namespaces the app imports without using anything in them: one type each, so that they exist.
namespace Android.Text.Style { public class UnderlineSpan : Java.Lang.Object { } }
namespace Android.Text.Method { public class LinkMovementMethod : Java.Lang.Object { } }
namespace Android.Text.Util { public static class Linkify { } }
namespace Android.Views.Animations { public class Animation : Java.Lang.Object { } }
namespace Android.Media { public class MediaPlayer : Java.Lang.Object { } }
namespace Android.Renderscripts { public class RenderScript : Java.Lang.Object { } }
namespace Android.Provider { public static class Settings { } }
namespace Android.Locations { public class Location : Java.Lang.Object { } }
namespace Android.Animation { public class ValueAnimator : Java.Lang.Object { } }
namespace Android.Database { public interface ICursor : Java.Lang.IJavaObject { } }
namespace Android.Support.V4.View { public class ViewPager : Android.Views.ViewGroup { public ViewPager (Context c) : base (c) { } } }
namespace Android.Support.V7.Widget { public class RecyclerView : Android.Views.ViewGroup { public RecyclerView (Context c) : base (c) { } } }

namespace Android.Support.V4.Widget
{
	public class DrawerLayout : Android.Views.ViewGroup
	{
		public DrawerLayout (Context context) : base (context) { }
	}

	public class SwipeRefreshLayout : Android.Views.ViewGroup
	{
		public SwipeRefreshLayout (Context context) : base (context) { }
		public SwipeRefreshLayout (Context context, Android.Util.IAttributeSet attrs) : base (context, attrs) { }
		public bool Refreshing { get; set; }
		protected virtual void OnMeasure (int widthMeasureSpec, int heightMeasureSpec) { }
	}
}

namespace Square.Picasso
{
	public enum MemoryPolicy { NoCache = 1, NoStore = 2 }
	public enum NetworkPolicy { NoCache = 1, NoStore = 2 }

	public class Picasso : Java.Lang.Object
	{
		public static Picasso With (Context context) => new Picasso ();
		public RequestCreator Load (string path) => new RequestCreator (path);
		public RequestCreator Load (int resourceId) => new RequestCreator (ResourceTable.Name (resourceId));
	}

	public class RequestCreator : Java.Lang.Object
	{
		readonly string source;
		internal RequestCreator (string s) { source = s; }
		public RequestCreator Placeholder (int resId) => this;
		public RequestCreator Resize (int width, int height) => this;
		public RequestCreator NoFade () => this;
		public RequestCreator MemoryPolicy (Square.Picasso.MemoryPolicy policy, params Square.Picasso.MemoryPolicy [] more) => this;
		public RequestCreator NetworkPolicy (Square.Picasso.NetworkPolicy policy, params Square.Picasso.NetworkPolicy [] more) => this;
		/// <summary>
		/// Real Picasso loads asynchronously and shows the placeholder first. Here the source is
		/// set on the ImageView at once, and the placeholder, resize and cache policies are
		/// ignored.
		/// </summary>
		public void Into (ImageView target) => target.Source = source;
	}
}

namespace Android.Gms.Analytics
{
	public class GoogleAnalytics : Java.Lang.Object
	{
		public static GoogleAnalytics GetInstance (Context context) => new GoogleAnalytics ();
		public Tracker NewTracker (string trackingId) => new Tracker ();
	}

	public class Tracker : Java.Lang.Object
	{
		public void SetScreenName (string name) { }
		public void Send (IDictionary<string, string> hit) { }
	}

	public static class HitBuilders
	{
		public class ScreenViewBuilder : Java.Lang.Object
		{
			public IDictionary<string, string> Build () => new Dictionary<string, string> { { "&t", "screenview" } };
		}
	}
}
