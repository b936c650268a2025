/*
 * Shows an image passed in as encoded bytes in a dialog with an accept button that closes it. The
 * image is sized relative to the screen width.
 */
using System.Net.Http;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Content.Res;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Android.Support.V4.View;
using System.Net.NetworkInformation;
using Android.Views.Animations;

using System.IO;
using System.Xml.Serialization;

using System.Net.Http.Headers;






using Android.Text.Style;
using Android.Text;



using Android.Graphics.Drawables.Shapes;
using Square.Picasso;
using Android.Media;


using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Java.IO;

using Android.Locations;
using Android.Animation;
using Android.Views.InputMethods;
using Android.Webkit;
using Android.Gms.Analytics;


namespace cyvelin
{
	public class publicitybanner : DialogFragment
	{
		/// <summary>
		/// The constructor's context supplies the layout inflater and the dialog builder.
		/// </summary>
		private readonly Context _context;
		byte[] imagenbyte;
		public publicitybanner (Context context,byte[] imagen)
		{
			_context = context;
			imagenbyte = imagen;
		}
		public override Dialog OnCreateDialog (Bundle savedState)
		{
			var metrics = Resources.DisplayMetrics;
			int width = metrics.WidthPixels;
			// The image is 90% of the screen width and 1.5 times that tall; for example, 1080
			// pixels gives 972 by 1458.
			int wi = (int)(width * .9);
			int hi = (int)(wi * 1.5);
			// inflate the dialog layout
			View view = ((LayoutInflater)_context.GetSystemService (Context.LayoutInflaterService)).Inflate (Resource.Layout.publicitydialog, null);
			ImageView image = view.FindViewById<ImageView>(Resource.Id.imageView1);
			ViewGroup.LayoutParams parameters = image.LayoutParameters;
			parameters.Height = hi;
			parameters.Width = wi;

			image.LayoutParameters = parameters;
			
			// The bytes are decoded in full into a bitmap each time the dialog is created.
			Drawable drawable = new BitmapDrawable (Resources, BitmapFactory.DecodeByteArray (imagenbyte,0,imagenbyte.Length));
			image.SetImageDrawable (drawable);

			var btnAceptarDialog = view.FindViewById<Button>(Resource.Id.acceptButton);

			var builder = new AlertDialog.Builder (_context);
			builder.SetView (view);  
			var returndialog = builder.Create ();
			// The accept button only dismisses the dialog it belongs to.
			btnAceptarDialog.Click += delegate {
				returndialog.Dismiss();    
			};
			return returndialog;
		}
	}
}
