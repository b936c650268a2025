/*
 * Sends one screen-view hit to Google Analytics under the given page name. Each call creates a new
 * tracker for the fixed property id.
 */
using Android.App;
using Android.Gms.Analytics;

namespace cyvelin
{
	public class GAService
	{
		public void Track_App_Page (string PageName)
		{
			Tracker tracker = GoogleAnalytics.GetInstance (Application.Context).NewTracker ("UA-XXXXXXXX-X");
			tracker.SetScreenName (PageName);
			tracker.Send (new HitBuilders.ScreenViewBuilder ().Build ());
		}
	}
}
