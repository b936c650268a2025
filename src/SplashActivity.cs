/*
 * Launcher screen shown in portrait with the splash theme. It blocks for two seconds inside
 * OnCreate and then starts BelverixApp. NoHistory keeps it off the back stack, so Back never
 * returns to it.
 */
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace cyvelin
{
	[Activity(MainLauncher = true,ScreenOrientation = ScreenOrientation.Portrait,ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize, NoHistory = true,Theme ="@style/Theme.Splash")]
	[IntentFilter(new[]{Android.Content.Intent.ActionMain}, Categories = new[]{Android.Content.Intent.CategoryLauncher})]
	public class SplashActivity : CustomSherlockActivity
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			Thread.Sleep (2000); // Simulate a long loading
			StartActivity (typeof(BelverixApp));
		}
	}

}
