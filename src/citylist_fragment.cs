/*
 * Shows the list of cities. OnCreateView wires the list and starts LoadCities, which downloads
 * MobileApp/CityList on a background thread. Back on the UI thread, the task stores the cities in
 * the fragment and fills the list with their names. The fragment's cities list and the adapter
 * share positions, so a tap at position n opens new_category_fragment for cities[n] and puts the
 * city list on the back stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;

namespace cyvelin
{
	public class citylist_fragment : customfragment
	{
		public ListView listView;
		public List<CityModel> cities = new List<CityModel> ();

		public override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
			checkConnectivity ();
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = inflater.Inflate (Resource.Layout.citylistFragment, container, false);
			Activity.ActionBar.Title = "Ciudades";
			listView = view.FindViewById<ListView> (Resource.Id.list);
			listView.ItemClick += OnListItemClick;
			// The task starts from OnCreateView, so listView is already set when OnPostExecute
			// assigns its adapter. Each new view, such as on return from the back stack, downloads
			// the list again.
			new LoadCities (this).Execute ("");
			GAS.Track_App_Page (Class.SimpleName);
			return view;
		}

		void OnListItemClick (object sender, AdapterView.ItemClickEventArgs e)
		{
			// cities is replaced in OnPostExecute together with the adapter, so this index matches
			// the name shown. Before that, the list has no rows to tap.
			new_category_fragment fragment = new new_category_fragment { CM = cities [e.Position] };
			FragmentTransaction transaction = FragmentManager.BeginTransaction ();
			transaction.Replace (Resource.Id.content_frame, fragment);
			transaction.AddToBackStack ("citylist_fragment");
			transaction.Commit ();
		}

		public class LoadCities : AsyncTask
		{
			citylist_fragment fragment;
			Activity ctx;
			List<CityModel> cities;
			ProgressDialog _progressDialog;

			public LoadCities (citylist_fragment _fragment)
			{
				fragment = _fragment;
				// The activity is captured when the task is built, so the progress dialog and the
				// adapter use the activity present at that moment.
				ctx = _fragment.Activity;
			}

			protected override void OnPreExecute ()
			{
				base.OnPreExecute ();
				_progressDialog = ProgressDialog.Show (ctx, "", "Cargando");
			}

			protected override Java.Lang.Object DoInBackground (params Java.Lang.Object[] @params)
			{
				try {
					using (var wc = new WebClient ()) {
						var json = wc.DownloadString (new FromWhere ().DomainConnect () + "MobileApp/CityList");
						// The body is parsed twice. The first pass gives a token or a plain
						// string, whose ToString yields JSON text, and the second turns that text
						// into the list. So both a bare array and a JSON string containing the
						// array are accepted.
						cities = JsonConvert.DeserializeObject<List<CityModel>> (JsonConvert.DeserializeObject (json).ToString ());
					}
				} catch (Exception) {
					// Any network or parse failure leaves an empty list, so the screen shows no
					// cities. The result passed on is true either way.
					cities = new List<CityModel> ();
				}
				return true;
			}

			protected override void OnPostExecute (Java.Lang.Object result)
			{
				base.OnPostExecute (result);
				// OnPostExecute runs on the UI thread. The adapter holds only names, and positions
				// map back to cities through fragment.cities.
				fragment.cities = cities;
				fragment.listView.Adapter = new ArrayAdapter<string> (ctx, Android.Resource.Layout.SimpleListItem1, cities.Select (c => c.Name).ToArray ());
				// The dialog is dismissed here whether or not the download failed, because
				// DoInBackground catches every exception.
				_progressDialog.Dismiss ();
			}
		}
	}
}
