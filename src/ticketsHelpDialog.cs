using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace cyvelin
{
	public class ticketsHelpDialog : DialogFragment
	{
		readonly Activity _context;

		public ticketsHelpDialog (Activity context)
		{
			_context = context;
		}

		public override Dialog OnCreateDialog (Bundle savedState)
		{
			View view = _context.LayoutInflater.Inflate (Resource.Layout.helpticketsFragment, null);
			var builder = new AlertDialog.Builder (_context);
			builder.SetView (view);
			var returndialog = builder.Create ();
			view.FindViewById<Button> (Resource.Id.closebtn).Click += delegate {
				returndialog.Dismiss ();
			};
			return returndialog;
		}
	}
}
