/*
 * Main drawer activity. When the application object holds no user, it restores one from the local
 * SQLite row with Id 1. It then fills the drawer with one of two menus, depending on whether a
 * user exists, and shows the city list. SelectItem maps drawer positions to screens, and an
 * optional "path" extra opens a second screen right after.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;

namespace cyvelin
{
	[Activity (Label = "Belverix", Icon = "@mipmap/icon", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
	public class BelverixApp : CustomSherlockActivity
	{
		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
			SetContentView (Resource.Layout.activity_navigation_drawer);
			var app = (Aplicacion)Application;
			// Only the row with primary key 1 is looked up, so the user table is treated as
			// holding one signed-in user.
			if (app.getUser () == null)
				using (var db = new DbConnect.DbConnect ().InitilizeDb ()) {
					var stored = db.Find<DbConnect.UserTable> (1);
					if (stored != null)
						app.setUser (stored);
				}
			var user = app.getUser ();
			var drawer = FindViewById<ListView> (Resource.Id.left_drawer);
			// menu_A_array is shown when nobody is signed in and menu_B_array otherwise.
			drawer.Adapter = new ArrayAdapter<string> (this, Resource.Layout.drawer_list_item, Resources.GetStringArray (user == null ? Resource.Array.menu_A_array : Resource.Array.menu_B_array));
			drawer.ItemClick += (sender, e) => SelectItem (e.Position);
			// Position 0 always runs first so the content frame is filled. A nonzero "path" extra
			// then also runs; for example, path 2 opens sign-in or the profile on top of the city
			// list.
			SelectItem (0);
			int path = Intent.GetIntExtra ("path", 0);
			if (path != 0)
				SelectItem (path);
		}

		void SelectItem (int position)
		{
			// Positions other than 0, 1 and 2 do nothing.
			switch (position) {
			case 0:
				FragmentTransaction ft = FragmentManager.BeginTransaction ();
				ft.Replace (Resource.Id.content_frame, new citylist_fragment ());
				ft.Commit ();
				break;
			case 1:
				StartActivity (typeof(eventActivity));
				break;
			case 2:
				// The user is read again at tap time, so a sign-in made after OnCreate is seen
				// here even though the drawer menu was chosen earlier.
				if (((Aplicacion)Application).getUser () == null) {
					var intent = new Intent (this, typeof(SigninSignupActivity));
					intent.PutExtra ("reload", true);
					StartActivity (intent);
				} else {
					StartActivity (typeof(profileActivity));
				}
				break;
			}
		}
	}
}
