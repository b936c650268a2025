/*
 * Success screen after a ticket purchase. Its close button finishes the whole host activity, not
 * only this fragment.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace cyvelin
{
	public class buyticketsuccess_fragment : Fragment
	{
		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate (Resource.Layout.buyticketsuccessFragment, container, false);
			view.FindViewById<Button> (Resource.Id.closebtn).Click += delegate {
				Activity.Finish ();
			};
			return view;
		}
	}
}
