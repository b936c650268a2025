/*
 * Shows a paged, endlessly scrolling list of events for one city and category, and opens an
 * event's detail on tap. OnCreateView starts a LoadMore task for the first page. MyScrollListener
 * starts another task each time the last row becomes visible. Each task downloads a page in the
 * background, advances the static page counter, and appends the page's rows to the shared items
 * list that HomeScreenAdapter reads. The static flags flag_loading and findmore keep scroll events
 * from starting overlapping loads or requesting past the last page.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database;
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

using Android.Support.V7.Widget;





using System.Linq;

namespace cyvelin
{
	public class eventlist_fragment : customfragment
	{
		/// <summary>
		/// The creator sets these before the fragment is attached. CityName becomes the action bar
		/// title and part of the analytics page name.
		/// </summary>
		public int CityId { get; set; }
		public int CategoryId { get; set; }
		public string  CityName { get; set; }
		public static Activity ctx; 
		public static View view;
		public static ListView listView;
		public static LoadMore LM;
		/// <summary>
		/// This is the next page to request; GetItemsFromUrl advances it only when a page returns
		/// events.
		/// </summary>
		public static int currentpage=1;
		public static List<TableItem> items;
		/// <summary>
		/// This is true while a scroll-triggered page load is pending, and it blocks further loads
		/// until a page is appended or fails.
		/// </summary>
		public static bool flag_loading = false;
		public static ProgressDialog _progressDialog;
		public static HomeScreenAdapter adt;
		public static int lastitem;
		/// <summary>
		/// This becomes false once a page returns fewer than 10 events, which ends the infinite
		/// scroll.
		/// </summary>
		public static bool findmore = true;

		public override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
			ActionBar actionbar = Activity.ActionBar;
			actionbar.Title = CityName;
			actionbar.SetDisplayHomeAsUpEnabled (true);
			actionbar.SetDisplayShowHomeEnabled (false);
			actionbar.SetDisplayShowTitleEnabled (true);
			actionbar.SetDisplayUseLogoEnabled (false);
			// The statics outlive earlier instances, so each creation restarts from page 1 with a
			// fresh list.
			currentpage = 1;

			items = new List<TableItem>();
			checkConnectivity();
		}
		public override void OnDestroy ()
		{
			base.OnDestroy ();
			// Nulling ctx lets a LoadMore still in flight detect that the screen is gone and skip
			// its UI work.
			ctx = null;
			listView = null;
			items = null;
			_progressDialog = null;
			adt = null;
			CityName = null;
			LM = null;
			view = null;
		}
		public override View OnCreateView (LayoutInflater inflater, ViewGroup container,	Bundle savedInstanceState) {
			ctx = Activity;
			view = inflater.Inflate (Resource.Layout.eventlist, container, false);
			// On a restored state the layout is inflated, but the list, its adapter and the first
			// load are not set up.
			if (savedInstanceState == null) {
				
				view.SetBackgroundColor(Android.Graphics.Color.White);
				listView = view.FindViewById<ListView>(Resource.Id.event_list);
				// LoadMore receives the same list object the adapter reads, so appending to it
				// grows the visible list.
				LM = new LoadMore(items, CityId, CategoryId, currentpage,done);
				LM.Execute ("greg");
				adt = new HomeScreenAdapter();
				listView.Adapter = adt;
				listView.ItemClick += OnListItemClick;
				listView.SetOnScrollListener (new MyScrollListener (done) { categoryId = CategoryId, cityid = CityId });
				listView.DividerHeight = 10;

			}



			// The analytics page name is the class's simple name, " - ", and the city name.
			GAS.Track_App_Page (Class.SimpleName + " - " + CityName);
			Activity.ActionBar.Title= CityName;
			return view;
		
		}

		void OnListItemClick(object sender, AdapterView.ItemClickEventArgs e) {
			TableItem temp = items [e.Position];
			FragmentTransaction transaction = FragmentManager.BeginTransaction();
			// The detail screen is pushed onto the back stack, so Back returns to this list.
			eventdetail_fragment eventdetailFragment = new eventdetail_fragment{eventid = temp.EventDetailId };
			transaction.AddToBackStack("eventdetail_fragment");
			transaction.SetTransition (Android.App.FragmentTransit.FragmentFade);
			transaction.Replace(Resource.Id.content_frame,eventdetailFragment);
			transaction.Commit();
		}

		public static void fetchItemListAsyncTask(Activity _ctx, multiService __Service) {
			AddItems addItemsTask = new AddItems(_ctx);
			addItemsTask.Execute("greg");
			if (addItemsTask.Model.Count > 0) {
				items = addItemsTask.Model;
				listView.Adapter = new HomeScreenAdapter();
			}
		}


		public class LoadMore : AsyncTask{

			private List<TableItem> listItems;
			private List<TableItem> pageItems;
			int cityid=-1;
			int categoryid=-1;
			int page=1;
			bool done;

			/// <summary>
			/// A null category becomes -1 and a null page becomes 1.
			/// </summary>
			public  LoadMore(List<TableItem> _items, int city, int? category,int? _page,bool _done){
				listItems = _items;
				pageItems = new List<TableItem>();
				categoryid = category ?? -1;
				cityid = city;
				page = _page ?? 1;
				done = _done;
			}
			
			
			
			
			protected override void OnPreExecute ()
			{
				base.OnPreExecute ();
				_progressDialog = ProgressDialog.Show (ctx, "", "Cargando");
			}
			protected override Java.Lang.Object DoInBackground (params Java.Lang.Object[] @params)
			{
				// For example, city 5, no category and page 2 request
				// MobileApp/EventList?CityId=5&CatId=-1&page=2 on the configured domain.
				pageItems = GetItemsFromUrl (new FromWhere().DomainConnect()+"MobileApp/EventList?CityId="+cityid+"&CatId="+ categoryid+"&page="+ page);
				// Ten is treated as the page size. A page of 7, or an empty page from an error,
				// stops further loads, while exactly 10 allows another request.
				if (pageItems.Count < 10) {
					findmore = false;
				} else {
					findmore = true;
				}
				return true;
			}
			
			protected override void OnPostExecute (Java.Lang.Object result)
			{
				
				base.OnPostExecute (result);
				if (ctx == null) {//the screen was left while the page was loading
					flag_loading = false;
					return;
				}
				try
				{
					if (pageItems.Count() > 0)
					{
						foreach (TableItem item in pageItems) 
						{
							// Each append notifies the adapter. The adapter's override of
							// NotifyDataSetChanged also smooth-scrolls to the current first
							// visible row.
							ctx.RunOnUiThread (() => {
								listItems.Add (item);
								adt.NotifyDataSetChanged();
							});

						}
						done =true;
						
						_progressDialog.Dismiss();
						flag_loading = false;
					}
					else
					{
						_progressDialog.Dismiss();

						// An empty page only dismisses the dialog while the device is online. When
						// offline, the list is replaced by notconnected_fragment on the back
						// stack.
						if ( !ConnectionHelper.isConnectedOrConnecting(ctx) )
						{
							var fragment = new notconnected_fragment{textmessage = "Sin acceso a internet, revisa tu conexión e intenta de nuevo."};
							var transaction = ctx.FragmentManager.BeginTransaction();
									
							transaction.Replace(Resource.Id.content_frame,fragment);
							transaction.AddToBackStack(this.Class.Name);
							transaction.Commit();
						}
						
					}
				}
				catch (Exception e)
				{
					// Any failure while appending clears the loading flag so a later scroll can
					// retry. It then follows the same offline check as an empty page.
					flag_loading = false;
					_progressDialog.Dismiss();

					if ( !ConnectionHelper.isConnectedOrConnecting(ctx) )
					{
						var fragment = new notconnected_fragment{textmessage = "Sin acceso a internet, revisa tu conexión e intenta de nuevo."};
						var transaction = ctx.FragmentManager.BeginTransaction();
								
						transaction.Replace(Resource.Id.content_frame,fragment);
						transaction.AddToBackStack(this.Class.Name);
						transaction.Commit();
					}
				}

			}


			
			/// <summary>
			/// Runs on the background thread. The first deserialize-and-ToString step turns the
			/// reply into JSON text for the typed parse, and every error is swallowed into an empty
			/// list. A non-empty page also increments the static currentpage, and that is how
			/// paging advances.
			/// </summary>
			public static List<TableItem> GetItemsFromUrl (string url)
			{
				List<TableItem> latest = new List<TableItem>();
				
				try{
					using (var wc = new WebClient ()) {
						var uri=new Uri(url);
						var json=wc.DownloadString(uri);
						string erasetext = JsonConvert.DeserializeObject (json).ToString ();									
						List<EventListItemModel> events = JsonConvert.DeserializeObject<List<EventListItemModel>> (erasetext);								
						if (events.Count > 0) {
							foreach (EventListItemModel tempModel in events) {
								// The date is stored as text in the current culture; GetView
								// parses it back with the same culture.
								latest.Add(new TableItem(tempModel.DetailId,tempModel.Name,tempModel.EventDateTime.ToString(),tempModel.Image));
							}
							currentpage++;
						}
						
					}
					
				}
				catch(Exception e)
				{
					
				}
				
				return latest;
			}
		}


		
		
		public class MyScrollListener: Java.Lang.Object, AbsListView.IOnScrollListener
		{
			private int currentVisibleItemCount;
			private int currentFirstVisibleItem;
			private bool done;
			private ScrollState currentScrollState;
			public int cityid { get; set; }
			public int categoryId { get; set; }

			
			public MyScrollListener (bool _done)
			{
				done = _done;
			}
			
			public void OnScroll (AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount) 
			{
				this.currentFirstVisibleItem = firstVisibleItem;
				this.currentVisibleItemCount = visibleItemCount;
				// For example, with 15 as the first visible row, 5 visible rows and 20 in total,
				// the end is reached and a load starts. A total of 0 never triggers a load, so an
				// empty list does not loop on requests.
				if (((firstVisibleItem + visibleItemCount) == totalItemCount) && totalItemCount != 0 && findmore && !flag_loading)
					// End has been reached
				{
					flag_loading =true;
					// currentpage has already been advanced by the previous successful page, so
					// this requests the next one.
					LM = new LoadMore(items,cityid,categoryId,currentpage,done);
					LM.Execute("greg");
				}
			}
			
			
			public void OnScrollStateChanged (AbsListView view,ScrollState scrollState) {
				view.Enabled = true;
				this.currentScrollState = scrollState;
				
				if (scrollState == ScrollState.Idle) {
				}
			}
			
			private void isScrollCompleted() {
			}
			
		}	
		
		
		/// <summary>
		/// The adapter reads the static items list directly and takes its inflater from ctx, so it
		/// must be built after ctx is set.
		/// </summary>
		public class HomeScreenAdapter : BaseAdapter<TableItem> 
			
			
		{
			public int w;
			public int h;
			public double d;
			
			public int currentScrollposs;
			
			private LayoutInflater layoutInflater;

			public HomeScreenAdapter() {
				layoutInflater = LayoutInflater.From(ctx);
			}
			public override long GetItemId(int position) {
				return  position;
			}
			public override TableItem this[int position] {
				get { return items[position]; }
			}
			public override int Count {
				get { return items.Count; }
			}

			private class ViewHolder : Java.Lang.Object {
				 public TextView EventTitle {get; set;}
				public TextView eventtime {get; set;}
				public TextView eventdayofweek {get; set;}
				public TextView eventdayofmonth {get; set;}
				public TextView eventmonth {get; set;}
			
				public ImageView imageView {get; set;}
				public ProgressBar loadimg {get; set;}
			}
			public int CPN
			{get  {return currentScrollposs;}}
			
			public override void NotifyDataSetChanged ()
			{
				base.NotifyDataSetChanged ();
				listView.SmoothScrollToPosition(listView.FirstVisiblePosition);
			}
			public override View GetView (int position, View convertView, ViewGroup parent)
			{
				
				lastitem = position;
				TableItem item = items [position];
				// DateTime.Parse throws if the stored text cannot be read in the current culture.
				DateTime mydatetime = DateTime.Parse(item.EventDateTime);
				
				View view = convertView;// re-use an existing view, if one is available
				int width = ctx.Resources.DisplayMetrics.WidthPixels;
				if (view == null)
				{
					view = layoutInflater.Inflate(Resource.Layout.eventitem, null);
					
				}
				
				view.FindViewById<TextView>(Resource.Id.EventTitle).Text = item.EventTitle;
				
				
				
				
				
				// Uses the current culture's short time, full month name, full weekday name and
				// two-digit day.
				view.FindViewById<TextView>(Resource.Id.Eventtime).Text = mydatetime.ToString ("t");
				view.FindViewById<TextView>(Resource.Id.eventmonth).Text = mydatetime.ToString ("MMMM");

				
				view.FindViewById<TextView>(Resource.Id.eventdayofweek).Text = mydatetime.ToString ("dddd");
				view.FindViewById<TextView>(Resource.Id.eventdayofmonth).Text = mydatetime.ToString ("dd");
			// The target size uses integer math; a 1080-pixel-wide screen gives 540 by 1080/50*37
			// = 21*37 = 777. Both memory and network caching are disabled, so every bind downloads
			// the image again.
			Picasso.With(ctx).Load("https://media.example/images/"+item.EventImage+"_crop.jpg").Placeholder(Resource.Drawable.bg).Resize(width/2,width/50*37).MemoryPolicy(MemoryPolicy.NoCache,MemoryPolicy.NoStore).NetworkPolicy(NetworkPolicy.NoCache,NetworkPolicy.NoStore).NoFade().Into(view.FindViewById<ImageView>(Resource.Id.eventimg));

				return view;
				
			}
		}
		public class clicklistener : Java.Lang.Object, Android.Views.View.IOnClickListener
		{
			public void OnItemClick(AdapterView parent, View view, int position, long id)
			{
				
			}
			
			public void OnClick(View v)
			{
				
			}
		}
	}
}
