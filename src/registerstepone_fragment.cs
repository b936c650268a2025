/*
 * First step of a multi-step registration. It hides the action bar's home, title and logo. Its
 * next button swaps registersteptwo_fragment into content_frame. The transaction is not added to
 * the back stack, so Back does not return to this step.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace cyvelin
{
	public class registerstepone_fragment : Fragment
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
			var view = inflater.Inflate(Resource.Layout.registerstepone, container, false);
			var siguiente = view.FindViewById<Button> (Resource.Id.nextstep);
			siguiente.Click += delegate {
				registersteptwo_fragment regi = new registersteptwo_fragment ();
				FragmentTransaction FT = FragmentManager.BeginTransaction ();
				FT.Replace (Resource.Id.content_frame, regi);
				FT.Commit ();
			};

			return view;
		}
	}
}
