/*
 * Profile activity that shows one of two fragments. With the int extra "gt" equal to 3 it puts
 * registerCellphone_fragment in the view with id window; any other value, including a missing
 * extra, puts registerstepone_fragment in the content frame. The chosen container id must exist in
 * the profileFragment layout.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace cyvelin
{
	[Activity (Label = "profileActivity", ScreenOrientation = ScreenOrientation.Portrait)]
	public class profileActivity : CustomSherlockActivity
	{
		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
			SetContentView (Resource.Layout.profileFragment);
			FragmentTransaction ft = FragmentManager.BeginTransaction ();
			if (Intent.GetIntExtra ("gt", 0) == 3)
				ft.Replace (Resource.Id.window, new registerCellphone_fragment ());
			else
				ft.Replace (Resource.Id.content_frame, new registerstepone_fragment ());
			ft.Commit ();
		}
	}
}
