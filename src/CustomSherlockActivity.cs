/*
 * Base activity whose action-bar home (up) button behaves like the back button; other menu items
 * fall through to Activity.
 */
using Android.App;
using Android.Views;

namespace cyvelin
{
	public class CustomSherlockActivity : Activity
	{
		public override bool OnOptionsItemSelected (IMenuItem item)
		{
			if (item.ItemId == Android.Resource.Id.Home) {
				OnBackPressed ();
				return true;
			}
			return base.OnOptionsItemSelected (item);
		}
	}
}
