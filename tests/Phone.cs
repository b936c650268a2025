using System;
using System.IO;
using System.Linq;
using AndroidStandIn;
using Xunit;

// The phone's network switch is process-wide: no two tests run at once.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace cyvelin.Tests
{
	/// <summary>One phone, one app: the tests that use it run one at a time.</summary>
	[CollectionDefinition ("phone", DisableParallelization = true)]
	public class PhoneCollection : ICollectionFixture<Backend> { }

	/// <summary>The backend stand-in on the app's domain, and a fresh home folder for the app's files.</summary>
	public class Backend
	{
		public Backend ()
		{
			var home = Path.Combine (Path.GetTempPath (), "cyvelin-tests-" + Environment.ProcessId);
			Directory.CreateDirectory (home);
			Environment.SetEnvironmentVariable ("HOME", home);
			Phone.Boot (typeof (Aplicacion).Assembly);
			var domain = new FromWhere ().DomainConnect ();
			if (!global::Backend.BackendServer.IsListening (domain))
				global::Backend.BackendServer.Start (domain);
		}
	}

	[Collection ("phone")]
	public abstract class PhoneTest : IDisposable
	{
		/// <summary>The app installed anew (no stored user) and started from its icon.</summary>
		protected PhoneTest ()
		{
			File.Delete (Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.Personal), "cyvelin.db3"));
			Phone.Boot (typeof (Aplicacion).Assembly);
			Phone.Launch ();
			Phone.WaitIdle ();
		}

		protected static string Screen => Phone.Screen ();
		protected static string Activity => Phone.Current?.GetType ().Name;
		protected static string Dialog => Phone.Run (() => Phone.Dialogs.OfType<Android.App.AlertDialog> ().LastOrDefault (d => !(d is Android.App.ProgressDialog))?.Message);

		/// <summary>Signs in through the app's own screens as the seed user.</summary>
		protected static void SignIn (string user = "usuario01", string password = "clave1234")
		{
			Phone.Item ("left_drawer", 2);
			Phone.Tap ("btnlogin");
			Phone.Type ("nombreUsuario", user);
			Phone.Type ("userlogin_pass", password);
			Phone.Tap ("btnlogin");
		}

		public void Dispose () => Assert.Empty (Phone.Crashes);
	}
}
