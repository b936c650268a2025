/*
 * Hosts the sign-in flow in a portrait-locked activity by putting welcome_fragment into the
 * content frame of main_fragment. Back and up go through CustomSherlockActivity.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace cyvelin
{
	[Activity (Label = "SigninSignupActivity", ScreenOrientation = ScreenOrientation.Portrait)]
	public class SigninSignupActivity : CustomSherlockActivity
	{
		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
			SetContentView (Resource.Layout.main_fragment);
			FragmentTransaction ft = FragmentManager.BeginTransaction ();
			ft.Replace (Resource.Id.content_frame, new welcome_fragment ());
			ft.Commit ();
		}
	}
}
