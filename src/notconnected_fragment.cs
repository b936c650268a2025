/*
 * Shows textmessage, which the caller sets before the view is created; a null message shows empty
 * text. The retry button pops the back stack, returning to whatever this fragment replaced.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace cyvelin
{
	public class notconnected_fragment : Fragment
	{
		public string textmessage;

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate (Resource.Layout.notconectedFragment, container, false);
			view.FindViewById<TextView> (Resource.Id.conexionmsj).Text = textmessage;
			view.FindViewById<Button> (Resource.Id.tryagain).Click += delegate {
				FragmentManager.PopBackStack ();
			};
			return view;
		}
	}
}
