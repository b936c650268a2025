/*
 * Portrait activity that shows all_events_with_tickets_fragment in main_fragment's content frame.
 * Back and up are handled by CustomSherlockActivity.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace cyvelin
{
	[Activity (Label = "eventActivity", ScreenOrientation = ScreenOrientation.Portrait)]
	public class eventActivity : CustomSherlockActivity
	{
		public ProgressDialog _progressDialog;

		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
			SetContentView (Resource.Layout.main_fragment);
			FragmentTransaction ft = FragmentManager.BeginTransaction ();
			ft.Replace (Resource.Id.content_frame, new all_events_with_tickets_fragment ());
			ft.Commit ();
		}
	}
}
