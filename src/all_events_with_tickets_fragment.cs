/*
 * Shows the events that currently have tickets on sale and opens the ticket screen for the event
 * the user taps. OnCreateView starts LoadInfoTask and builds a TicketAdapter. The adapter's
 * constructor calls fetchEventList, which replaces the static items list with an empty one.
 * LoadInfoTask posts a JSON request in the background, then appends each returned event to items
 * and refreshes the adapter on the UI thread. The fragment, the task and the adapter share their
 * state only through the static fields ctx, items and adt.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Gms.Analytics;
using Android.Graphics.Drawables.Shapes;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Views.Animations;
using Android.Views.InputMethods;
using Android.Webkit;
using Android.Widget;
using Newtonsoft.Json;
using Square.Picasso;
using Newtonsoft.Json.Linq;
using SQLite;

namespace cyvelin
{
	public class all_events_with_tickets_fragment : customfragment
	{
		/// <summary>
		/// These fields are static so the nested task and adapter can reach them without a fragment
		/// reference. As a result, every instance of this fragment shares one list and one adapter.
		/// </summary>
		public static TicketAdapter adt;
		public static Activity ctx;
		public static List<DbConnect.EventTable> items;
		
		
		public override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
			// LoadInfoTask uses this activity for its progress dialog, its UI-thread posts and its
			// failure toast.
			ctx = Activity;
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			ActionBar actionbar = Activity.ActionBar;
			actionbar.SetLogo (Resource.Drawable.android1);
			actionbar.SetDisplayShowTitleEnabled (true);
			actionbar.Title = "Eventos con Boletos";
			actionbar.SetHomeButtonEnabled (true);
			View view = inflater.Inflate(Resource.Layout.eventlist, container, false);

			// The task starts before the adapter exists. Its OnPostExecute is queued on the UI
			// thread, so it cannot run until this method returns, and by then the adapter
			// constructor has reset items.
			new LoadInfoTask ().Execute ("");

			ListView listView = view.FindViewById<ListView>(Resource.Id.event_list);
			// Constructing the adapter empties items through fetchEventList, so each view creation
			// starts from an empty list.
			adt = new TicketAdapter (Activity);

			listView.Adapter = adt;
			listView.ItemClick += OnListItemClick;
			SetHasOptionsMenu (true);
			return view;
		}

		public override void OnPause ()
		{
			base.OnPause ();
			pause = false;
		}




		public class LoadInfoTask : AsyncTask{
			public JObject JResult;
			public ProgressDialog _progressDialog;

			public LoadInfoTask(){
			}
			protected override void OnPreExecute ()
			{
				base.OnPreExecute ();
				// The cast requires ctx to be an eventActivity; with any other activity, the `as`
				// yields null and the member access throws. The next line then replaces the field
				// with a new dialog, and that new dialog is the one OnPostExecute dismisses.
				_progressDialog = ((ctx as eventActivity)._progressDialog);
				_progressDialog = ProgressDialog.Show (ctx, "", "Cargando");
			}
			protected override void OnCancelled ()
			{
				base.OnCancelled ();
			}
			protected override Java.Lang.Object DoInBackground (params Java.Lang.Object[] @params)
			{
				// GetModel catches every exception, so JResult is always an object whose eventInfo
				// is an array, empty on any failure.
				JResult = GetModel ();
				return true;
			}
			
			protected override void OnPostExecute (Java.Lang.Object result)
			{
				base.OnPostExecute (result);

				// On failure eventInfo is an empty array, so no items are added and only the toast
				// below appears. Each event is added to the list and the adapter is notified once
				// per item.
				foreach (JToken myevent in (JResult ["eventInfo"] as JArray)) {
					ctx.RunOnUiThread (() => {
						// int.Parse throws if eventDetailId is not an integer. The other three
						// fields are stored as their raw string text.
						var tempitem = new DbConnect.EventTable { eventDetailId = int.Parse (myevent ["eventDetailId"].ToString ()), eventName = myevent ["eventName"].ToString (), eventDate = myevent ["eventDate"].ToString (), eventCity = myevent ["eventCity"].ToString () };
						items.Add (tempitem);
						adt.NotifyDataSetChanged ();
					});
				}
				// The success token prints as "True" or "False", which Convert.ToBoolean accepts.
				if (!Convert.ToBoolean (JResult ["success"].ToString ()))//the events could not be loaded: we say so
					Toast.MakeText (ctx, "No se pudieron cargar los eventos con boletos, intenta de nuevo", ToastLength.Long).Show ();
				_progressDialog.Dismiss();
				
				
			}
			/// <summary>
			/// Whatever the server returns is rebuilt into one shape: success, message and
			/// eventInfo. For example, a reply of {"success":false,"message":"X"} becomes success
			/// false, message "X" and an empty eventInfo. A missing success or message value makes
			/// GetValue return null. The resulting exception lands in the catch block with the
			/// exception's message.
			/// </summary>
			private Newtonsoft.Json.Linq.JObject GetModel()
			{
				
				try
				{ 
					using (var wc = new WebClient ())
					{
						string jsonString = "{\"belverixToken\":\"<API_TOKEN>\"}";
						wc.Headers.Add(HttpRequestHeader.ContentType, "application/json");
						
						var uri_ = new FromWhere().DomainConnect()+"api/Pay/GetEventsInfoSellingTickets";
						
						JObject result = JObject.Parse (wc.UploadString (new Uri (uri_), "POST", jsonString));
						if (Convert.ToBoolean( result.GetValue("success").ToString())) {
							// JArray.Parse throws if eventInfo is not an array, and the catch
							// block below then turns that into an empty, failed result.
							return JObject.Parse(JsonConvert.SerializeObject(new { success = true, message = "Operation was successfully completed", eventInfo = JArray.Parse(result.GetValue("eventInfo").ToString())}));
						} else {
							return JObject.Parse(JsonConvert.SerializeObject(new { success = false, message = result.GetValue("message").ToString(), eventInfo = new JArray()}));							
						}
						
					}
				}
				catch (Exception e) 
				{
					return JObject.Parse(JsonConvert.SerializeObject(new { success = false, message = e.Message, eventInfo = new JArray()}));
				}
				
			}
			
		}
		/// <summary>
		/// Run logs to the console and then resets the shared list through fetchEventList.
		/// </summary>
		private class FetchEventListRunnable : Java.Lang.Object, Java.Lang.IRunnable
		{
			public FetchEventListRunnable()
			{
				Console.WriteLine("*** Runnable created");
			}
			public void Run()
			{
				Console.WriteLine("*** Runnable starting");
				fetchEventList ();
			}
			public void Dispose ()
			{
				
			}
			public IntPtr Handle { get { return IntPtr.Zero; } }
		}
		
		private class MySwipeRefreshLayout : SwipeRefreshLayout
		{
			
			public MySwipeRefreshLayout(Android.Content.Context context, Android.Util.IAttributeSet attrs)
				: base(context, attrs)
			{
			}
			
			public MySwipeRefreshLayout(Android.Content.Context context) : base(context)
			{
			}
			
			// Workaround for bug.
			private bool m_MeasureCalled = false;
			
			protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
			{
				base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
				
				// The flag limits the refresh toggle to the first measure pass; later measures
				// only run the base logic.
				if (! m_MeasureCalled)
				{
					m_MeasureCalled = true;
					
					// For some reason circle is not shown until refresh occurs once.
					// If we simulate swipe refresh::
					if( Refreshing )
					{
						Refreshing = false;
						Refreshing = true;
					}
				}
			}
		}

		/// <summary>
		/// A database connection is opened and then disposed at the end of the using block. The
		/// only lasting effect is that items becomes a new empty list.
		/// </summary>
		public static void fetchEventList(){
			DbConnect.DbConnect db = new DbConnect.DbConnect ();

			using (var conn = db.InitilizeDb ())
			{
				items = new List<DbConnect.EventTable>();
			}
		}
		/// <summary>
		/// Waits three seconds without blocking the caller, then completes with true.
		/// </summary>
		public static async Task<bool> askfortickets(){
			await Task.Delay(3000);
			return true;
		}
		void OnListItemClick(object sender, AdapterView.ItemClickEventArgs e) {
			// The adapter indexes the same static list, so the tapped position maps to the row
			// that was displayed.
			DbConnect.EventTable temp = items [e.Position];

			Intent Intent = new Intent (this.Activity, typeof (ticketsActivity));
			Intent.PutExtra ("new", true);
			Intent.PutExtra ("eventDetailId", temp.eventDetailId);
			Intent.PutExtra ("eventNameString", temp.eventName);
			Intent.PutExtra ("eventDateString", temp.eventDate);
			StartActivity (Intent);
		}


		/// <summary>
		/// The adapter holds no data of its own; Count and the indexer read the static items list,
		/// and an item's id is its position.
		/// </summary>
		public class TicketAdapter: BaseAdapter<DbConnect.EventTable>
		{
			Activity context;
			public TicketAdapter (Activity context):base()
			{
				this.context = context;
				all_events_with_tickets_fragment.fetchEventList ();
			}
			public override long GetItemId (int position)
			{
				return position;
			}
			public override DbConnect.EventTable this [int position] {
				get{ return all_events_with_tickets_fragment.items [position]; }
			}
			public override int Count {
				get{ return all_events_with_tickets_fragment.items.Count; }
			}

			
			/// <summary>
			/// Recycles convertView when one is given and only inflates card_ontap otherwise. The
			/// date line reads "Weekday DD de Month del YYYY - hh:mm tt".
			/// </summary>
			public override View GetView (int position, View convertView, ViewGroup parent)
			{

				DbConnect.EventTable item = all_events_with_tickets_fragment.items [position];
				View view = convertView; // re-use an existing view, if one is available
				if (view == null)
					view = context.LayoutInflater.Inflate (Resource.Layout.card_ontap, null);

				view.FindViewById<TextView> (Resource.Id.EventTitle).Text = item.eventName;
				// The date is parsed with the current culture and throws FormatException if
				// eventDate cannot be read.
				System.DateTime info = System.DateTime.Parse(item.eventDate);
				
				// The weekday and month names come from the current culture. Only the title-casing
				// uses en-US rules, and title-casing the two-digit day leaves it unchanged.
				var dayOfWeek = String.Format("{0:dddd}", info);
				var dayOfWeekWithFirstLetterCap = new CultureInfo("en-US").TextInfo.ToTitleCase(dayOfWeek);
				
				var dayofmonth = String.Format("{0:dd}", info);
				var dayofmonthWithFirstLetterCap = new CultureInfo("en-US").TextInfo.ToTitleCase(dayofmonth);
				
				var month = String.Format("{0:MMMM}", info);
				var monthWithFirstLetterCap = month.First().ToString().ToUpper() + month.Remove(0, 1);

				// The time always uses the en-US 12-hour pattern, for example "08:30 PM", whatever
				// the device culture.
				view.FindViewById<TextView> (Resource.Id.EventPrice).Text = dayOfWeekWithFirstLetterCap + " " + dayofmonthWithFirstLetterCap + " de " + monthWithFirstLetterCap+" del "+String.Format("{0:yyyy}", info) + " - " + info.ToString ("hh:mm tt", CultureInfo.CreateSpecificCulture ("en-US"));
				view.FindViewById<TextView> (Resource.Id.booknow).Text = "Comprar Boletos";
				view.FindViewById<TextView> (Resource.Id.place).Text = item.eventCity;
				view.FindViewById<TextView>(Resource.Id.EventTitle).Text=item.eventName;

				return view;
			}
		}
	}
}
