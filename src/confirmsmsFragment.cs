/*
 * Checks the SMS code the user types against internalCode. On a match it writes the first name,
 * last name and phone number to the stored user row with Id 1 and to the in-memory user, then
 * finishes the activity. On a mismatch it shows an error dialog. The caller sets the five public
 * fields before the view is created.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using SQLite;

namespace cyvelin
{
	public class confirmsmsFragment : Fragment
	{
		public string countryCode;
		public string cellPhone;
		public string firstname;
		public string lastname;
		public string internalCode;

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate (Resource.Layout.confirmsmsFragment, container, false);
			view.FindViewById<TextView> (Resource.Id.messagevalidation).Text = "Te enviamos un código por SMS al +" + countryCode + " " + cellPhone;
			var codigo = view.FindViewById<EditText> (Resource.Id.codigosms);
			view.FindViewById<Button> (Resource.Id.finish).Click += delegate {
				// The comparison is exact string equality, so extra spaces make it fail.
				if (codigo.Text == internalCode) {
					DbConnect.DbConnect db = new DbConnect.DbConnect ();
					using (SQLiteConnection con = db.InitilizeDb ()) {
						// Get throws when no row with Id 1 exists, unlike the Find used in
						// BelverixApp, which returns null.
						DbConnect.UserTable row = con.Get<DbConnect.UserTable> (1);
						row.firstName = firstname;
						row.lastName = lastname;
						// The number is stored as the country code followed by the number, without
						// a plus sign: "52" and "5512345678" give "525512345678".
						row.cellPhone = countryCode + cellPhone;
						con.Update (row);
					}
					// The in-memory user gets the same three values, so screens that read it from
					// Aplicacion see them without reloading the database.
					DbConnect.UserTable user = ((Aplicacion)Activity.Application).getUser ();
					user.firstName = firstname;
					user.lastName = lastname;
					user.cellPhone = countryCode + cellPhone;
					Activity.Finish ();
				} else {
					AlertDialog.Builder alert = new AlertDialog.Builder (Activity);
					alert.SetTitle ("Error");
					alert.SetMessage ("El código no coincide, revisa el mensaje e inténtalo de nuevo");
					alert.SetCancelable (false);
					// The button only closes the dialog; the typed code stays in place for another
					// try.
					alert.SetNeutralButton ("Volver", delegate { return; });
					alert.Show ();
				}
			};
			return view;
		}
	}
}
