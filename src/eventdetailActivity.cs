/*
 * Hosts the detail of one event, whose id arrives as the "EventId" extra, in the content frame of
 * the main_fragment layout.
 */
using System;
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


using Square.Picasso;
using Android.Graphics.Drawables.Shapes;
using Android.Util;



namespace cyvelin
{
	[Activity (Label = "EventDetailActivity", MainLauncher = false, Icon = "@mipmap/icon", NoHistory = false, ScreenOrientation=ScreenOrientation.Portrait, ConfigurationChanges=Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
	[IntentFilter (new[]{Android.Content.Intent.ActionMain}, Categories = new[] {Intent.CategoryDefault})]
	public class EventDetailActivity : CustomSherlockActivity
	{		

		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
			ActionBar.SetBackgroundDrawable (new ColorDrawable(Android.Graphics.Color.ParseColor("#F7633C")));
			// A missing extra yields 0, and that skips the fragment setup below, leaving the
			// content frame empty.
			int eventid = Intent.GetIntExtra ("EventId", 0);
			string imgUrl = Intent.GetStringExtra ("Img");
			ActionBar.SetDisplayHomeAsUpEnabled (true);
			ActionBar.SetDisplayShowHomeEnabled (false);
			ActionBar.SetDisplayShowTitleEnabled (true);
			ActionBar.Title = "";
			ActionBar.SetDisplayUseLogoEnabled (false);
			SetContentView (Resource.Layout.main_fragment);
			// Two transactions run in order: the city list goes into the frame first. The event
			// detail then replaces it and is pushed onto the back stack, so Back returns to the
			// city list.
			if (eventid != 0) {
				
				FragmentTransaction ft1 = FragmentManager.BeginTransaction ();
				citylist_fragment citylinkFragment = new citylist_fragment ();
				ft1.SetTransition (Android.App.FragmentTransit.FragmentFade);
				ft1.Replace (Resource.Id.content_frame, citylinkFragment).Commit ();

				FragmentTransaction ft = FragmentManager.BeginTransaction ();
				eventdetail_fragment eventdetailFragment = new eventdetail_fragment{eventid = eventid };

				ft.SetTransition (Android.App.FragmentTransit.FragmentFade);
				// The back-stack entry is named after the city list fragment's Java class name.
				ft.AddToBackStack (citylinkFragment.Class.Name).Replace (Resource.Id.content_frame, eventdetailFragment).Commit ();
			}
		}


	}
}
