// Stand-in for the Java interop layer of Xamarin.Android (Java.Lang, Java.Lang.Reflect and the
// Java.* namespaces the app imports): plain .NET objects that behave as the app expects.
using System;

namespace Java.Lang
{
	public interface IJavaObject : IDisposable
	{
		IntPtr Handle { get; }
	}

	public class Object : IJavaObject
	{
		public Object () { }
		public Object (IntPtr handle, Android.Runtime.JniHandleOwnership transfer) { }
		public virtual IntPtr Handle => IntPtr.Zero;
		public Class Class => new Class (GetType ());
		public virtual void Dispose () { }

		public static implicit operator Object (bool value) => new Boxed (value);
		public static implicit operator Object (string value) => value == null ? null : new String (value);

		class Boxed : Object
		{
			readonly object value;
			public Boxed (object v) { value = v; }
			public override string ToString () => value.ToString ();
		}
	}

	public interface ICharSequence : IJavaObject
	{
	}

	public sealed class String : Object, ICharSequence
	{
		readonly string value;
		public String (string s) { value = s ?? ""; }
		public override string ToString () => value;
	}

	public class Class
	{
		readonly Type type;
		public Class (Type t) { type = t; }
		public string Name => type.FullName;
		public string SimpleName => type.Name;
		// Android's private fields (such as NumberPicker's paint) do not exist here.
		public Reflect.Field GetDeclaredField (string name) => throw new NoSuchFieldException (name);
	}

	public interface IRunnable : IJavaObject
	{
		void Run ();
	}

	public class Exception : System.Exception
	{
		public Exception (string message) : base (message) { }
	}

	public class NoSuchFieldException : Exception
	{
		public NoSuchFieldException (string name) : base (name) { }
	}
}

namespace Java.Lang.Reflect
{
	public class Field : Java.Lang.Object
	{
		public bool Accessible { get; set; }
		public Java.Lang.Object Get (Java.Lang.Object obj) => null;
	}
}

// Namespaces the app imports without using anything in them: one type each, so that they exist.
namespace Java.IO
{
	public interface ISerializable : Java.Lang.IJavaObject { }
}

namespace Java.Net
{
	public class URLEncoder : Java.Lang.Object { }
}

namespace Java.Security.Cert
{
	public abstract class Certificate : Java.Lang.Object { }
}

namespace Org.Json
{
	public class JSONObject : Java.Lang.Object { }
}

namespace Org.Apache.Http
{
	public interface IHttpResponse : Java.Lang.IJavaObject { }
}

namespace Org.Apache.Http.Client
{
	public interface IHttpClient : Java.Lang.IJavaObject { }
}

namespace Org.Apache.Http.Impl.Client
{
	public class DefaultHttpClient : Java.Lang.Object { }
}
