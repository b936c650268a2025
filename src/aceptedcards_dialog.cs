using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace cyvelin
{
	public class aceptedcards_dialog : DialogFragment
	{
		readonly Activity _context;

		public aceptedcards_dialog (Activity context)
		{
			_context = context;
		}

		public override Dialog OnCreateDialog (Bundle savedState)
		{
			View view = _context.LayoutInflater.Inflate (Resource.Layout.ceditcardsbannerDialog, null);
			view.FindViewById<ImageView> (Resource.Id.imageView1).SetImageResource (Resource.Drawable.creditacepted);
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
