/*
 * Dialog fragment that inflates a layout into an AlertDialog and closes it from that layout's
 * closebtn. Subclasses pass their own layout through the protected constructor; the public
 * constructor uses helpticketsFragment.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace cyvelin
{
	public class ticketsHelpDialog : DialogFragment
	{
		readonly Activity _context;
		readonly int layout;

		public ticketsHelpDialog (Activity context) : this (context, Resource.Layout.helpticketsFragment)
		{
		}

		protected ticketsHelpDialog (Activity context, int _layout)
		{
			_context = context;
			layout = _layout;
		}

		public override Dialog OnCreateDialog (Bundle savedState)
		{
			// Inflates through the activity given to the constructor, not through
			// Fragment.Activity. Every layout passed in must contain a button with id closebtn.
			View view = _context.LayoutInflater.Inflate (layout, null);
			var builder = new AlertDialog.Builder (_context);
			builder.SetView (view);
			var returndialog = builder.Create ();
			// The dialog has no buttons of its own, so this handler is the only way closebtn
			// closes it.
			view.FindViewById<Button> (Resource.Id.closebtn).Click += delegate {
				returndialog.Dismiss ();
			};
			return returndialog;
		}
	}
}
