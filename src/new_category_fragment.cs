/*
 * Shows one city's event categories as a grid of images. When the view is created, a background
 * task downloads the city's categories as JSON, builds a list of image entries and binds it to a
 * grid sized from the screen width. The fragment, its nested adapter and its task share state
 * through static fields (activity, root view, grid, progress dialog, list), so the task relies on
 * OnCreateView having set them, and OnDestroy clears them. Tapping a cell opens the event list for
 * that category and city; a load with no category list swaps in a retry screen instead.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

using cyvelin;
using Android.Graphics;
using Drawable = Android.Graphics.Drawables.Drawable;
using Android.Support.V7.Widget;
using Android.Support.V4.Widget;
using Square.Picasso;
using System.Net;


namespace cyvelin
{
	public class new_category_fragment : customfragment
	{
		public CityCategoriestModel model;

		/// <summary>
		/// Static so the nested adapter and task can reach them without a fragment reference; a
		/// second instance would overwrite them.
		/// </summary>
		public static Android.App.Activity ctx;
		public static View view;
		public static GridView gridview;
		public static ProgressDialog _progressDialog;
		public CityModel CM { get; set; }
		public static string cityname;
		public static ImageAdapter imgAdapter;
		public static List<categoryItem> categoryList;

		/// <summary>
		/// Screen width, height in pixels and density, read in OnCreateView; w alone drives cell
		/// size, spacing and padding through w / 21.
		/// </summary>
		public static int w;
		public static int h;
		public static double d;

		public override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			w = Resources.DisplayMetrics.WidthPixels;
			h = Resources.DisplayMetrics.HeightPixels;
			d = Resources.DisplayMetrics.Density;
			ctx = this.Activity;
			view = inflater.Inflate (Resource.Layout.new_category_layout, container, false);
			// The task stores the downloaded model on itself, so the model field here is not
			// updated by it.
			new LoadInfoTask (done, model, CM).Execute ();
			return view;
		}

		public override void OnDestroy ()
		{
			base.OnDestroy ();
			// Clearing ctx makes a task that finishes after the screen is gone return early in
			// OnPostExecute.
			model = null;
			gridview = null;
			_progressDialog = null;
			CM = null;
			cityname = null;
			imgAdapter = null;
			categoryList = null;
			ctx = null;
			view = null;
		}

		public class ImageAdapter : BaseAdapter
		{

			public ImageAdapter (Activity c)
			{

			}

			/// <summary>
			/// Reads the static list, which OnPostExecute fills before it sets this adapter on the
			/// grid.
			/// </summary>
			public override int Count {
				get { return categoryList.Count; }
			}

			public override Java.Lang.Object GetItem (int position)
			{
				return null;
			}

			public override long GetItemId (int position)
			{
				return 0;
			}

			public override View GetView (int position, View convertView, ViewGroup parent)
			{
				ImageView imageView;
				if (convertView == null) {
					// Integer division first: a width of 1080 gives 1080 / 21 = 51, times 9 = 459,
					// so each cell is 459 by 459 pixels.
					int imgH = w / 21 * 9;
					imageView = new ImageView(new_category_fragment.ctx);
					imageView.LayoutParameters = new AbsListView.LayoutParams(imgH,imgH);
					imageView.SetScaleType (ImageView.ScaleType.CenterCrop);

				} else {
					// A recycled view keeps its size and scale type; only its image is reset
					// below.
					imageView = (ImageView)convertView;
				}
				imageView.SetImageResource (categoryList [position].image);

				return imageView;
			}


		}

		public class LoadInfoTask : AsyncTask
		{
			private bool done;
			public CityCategoriestModel item;
			public CityModel Citymodel;

			public LoadInfoTask (bool _done,CityCategoriestModel _item, CityModel _city)
			{
				done = _done;
				item = _item;
				this.Citymodel = _city;
			}

			protected override void OnPreExecute ()
			{
				base.OnPreExecute ();
				new_category_fragment._progressDialog = ProgressDialog.Show(new_category_fragment.ctx, "", "Cargando");
			}

			protected override void OnCancelled ()
			{
				base.OnCancelled ();
			}

			protected override Java.Lang.Object DoInBackground (params Java.Lang.Object[] @params)
			{
				// Runs off the UI thread; GetModel catches its own errors, so a failure shows up
				// as a null CatList rather than an exception.
				item = GetModel (Citymodel);
				return true;
			}

			protected override void OnPostExecute (Java.Lang.Object result)
			{
				base.OnPostExecute (result);
				if (new_category_fragment.ctx == null)//the screen was left before its categories came
					return;
				if (item.CatList == null) {//the categories could not be loaded: we say so, with a retry
					new_category_fragment._progressDialog.Dismiss ();
					var fragment = new notconnected_fragment{textmessage = "No se pudieron cargar las categorías, revisa tu conexión e intenta de nuevo."};
					var transaction = new_category_fragment.ctx.FragmentManager.BeginTransaction ();
					transaction.Replace (Resource.Id.content_frame, fragment);
					transaction.AddToBackStack (this.Class.Name);
					transaction.Commit ();
					return;
				}
				new_category_fragment.ctx.ActionBar.Title = item.City.Name;
				new_category_fragment.categoryList = new List<categoryItem> ();
				// Id -1 comes first, so grid position 0 is the entry for all categories; the rest
				// follow in the order the response lists them.
				new_category_fragment.categoryList.Add (new categoryItem (-1, Resource.Drawable.category_all));
				foreach (CategoryModel c in item.CatList) {
					// Looks up a drawable named "category" plus the id, e.g. id 7 gives
					// "category7"; GetIdentifier returns 0 when no such drawable exists.
					int resourceId = new_category_fragment.ctx.Resources.GetIdentifier ("category" + c.Id, "drawable", new_category_fragment.ctx.PackageName);
					new_category_fragment.categoryList.Add (new categoryItem (c.Id, resourceId));
				}
				new_category_fragment.gridview = new_category_fragment.view.FindViewById<GridView> (Resource.Id.gridview);
				new_category_fragment.gridview.SetHorizontalSpacing (w/21);
				new_category_fragment.gridview.SetVerticalSpacing (w / 21);
				new_category_fragment.imgAdapter = new ImageAdapter (new_category_fragment.ctx);
				new_category_fragment.gridview.Adapter = new_category_fragment.imgAdapter;
				gridview.SetPadding (w / 21, w / 21, w / 21, 0);
				// The handler keeps this task alive to read the city id and name when a cell is
				// tapped.
				new_category_fragment.gridview.ItemClick += (object sender, AdapterView.ItemClickEventArgs args) => {
					categoryItem category = categoryList[args.Position];
					eventlist_fragment fragment = new eventlist_fragment ();
					fragment.CategoryId = category.id;
					fragment.CityId = this.item.City.Id;
					fragment.CityName = this.item.City.Name;
					var trans = new_category_fragment.ctx.FragmentManager.BeginTransaction ();
					trans.Replace (Resource.Id.linearLayout1, fragment);
					trans.AddToBackStack (new_category_fragment.ctx.Class.Name);
					trans.Commit ();
				};
				done = true;
				new_category_fragment._progressDialog.Dismiss ();
			}

			private CityCategoriestModel GetModel (CityModel City)
			{
				CityCategoriestModel model = new CityCategoriestModel ();
				List<CategoryModel> catlist = new List<CategoryModel> ();
				try {
					using (WebClient client = new WebClient ()) {
						// The response is parsed twice: first to a generic object, then its text
						// is parsed again as a map from category id to name.
						object json = JsonConvert.DeserializeObject (client.DownloadString (new FromWhere().DomainConnect()+"MobileApp/CurrentEventCategoriesByCity?CityId=" + City.Id));
						foreach (KeyValuePair<int,string> cat in JsonConvert.DeserializeObject<Dictionary<int, string>>(json.ToString ())) {
							catlist.Add (new CategoryModel (cat.Key, cat.Value));
						}
						model.City = City;
						model.CatList = catlist;
					}
				}catch (System.Exception) { }
				return model;
			}
		}
	}
}
