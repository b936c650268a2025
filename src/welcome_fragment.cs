/*
 * Entry screen with the action bar stripped down. The anonymous text finishes the host activity
 * without signing in. The login and sign-up buttons replace content_frame with login_fragment or
 * register_fragment. Both transactions are pushed onto the back stack under "welcome_fragment", so
 * Back from either form returns here.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace cyvelin
{
	public class welcome_fragment : Fragment
	{
		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			ActionBar ABar = Activity.ActionBar;
			ABar.SetDisplayHomeAsUpEnabled(false);
			ABar.SetDisplayShowHomeEnabled(false);
			ABar.SetDisplayShowTitleEnabled(false);
			ABar.Title = "";
			ABar.SetDisplayUseLogoEnabled(false);
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.fragment_welcome, container, false);
			var loginbut = view.FindViewById<Button> (Resource.Id.btnlogin);
			var signupbut = view.FindViewById<Button> (Resource.Id.signin);
			var anoynmous = view.FindViewById<TextView> (Resource.Id.anoynmous);
			anoynmous.Clickable = true;
			anoynmous.Click+= delegate {
				// Leaving this way saves no user; the login and register tasks also finish this
				// activity, but only after storing one.
				Activity.Finish();
			};
			loginbut.Click += delegate {
				login_fragment loginFragment = new login_fragment ();
				FragmentTransaction FT = FragmentManager.BeginTransaction ();
				FT.Replace (Resource.Id.content_frame, loginFragment);
				// The back-stack entry lets Back undo the replace and show the welcome screen
				// again.
				FT.AddToBackStack ("welcome_fragment");
				FT.Commit ();
			};
			signupbut.Click += delegate {
				register_fragment registerFragment = new register_fragment ();
				FragmentTransaction FT = FragmentManager.BeginTransaction ();
				FT.Replace (Resource.Id.content_frame, registerFragment);
				FT.AddToBackStack ("welcome_fragment");
				FT.Commit ();
			};


			return view;
		}
	}
}
