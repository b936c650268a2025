/*
 * Shows one event's details in an Android fragment: it downloads the event as JSON, builds the
 * screen from it, and fills the Share menu item with a link to the event. OnCreate resets the
 * static url to empty. OnCreateView starts LoadInfoTask, which fetches the event off the UI thread
 * and then adds table rows for date, location, price, ticket link, categories and description.
 * OnCreateOptionsMenu starts Sharelink, which waits until LoadInfoTask has replaced that empty url
 * and only then sets the share intent. A reminder button opens ReminderDialogFragment, which sets
 * an alarm a chosen number of hours before the event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Net;
using Newtonsoft.Json;
using Square.Picasso;
using Android.Util;
using System.Globalization;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Support.V4.Widget;
using Android.Text.Style;
using Android.Graphics.Drawables.Shapes;
using Android.Graphics;
using Android.Webkit;
using Android.Text.Method;
using Android.Provider;
using Android.Views.Animations;
using Android.Renderscripts;

using System.Net.Http;
using cyvelin;
using cyvelin.ListaJSON;
using Android.Media;
using System.Dynamic;
using System.Net.Http.Headers;
using SQLite;

namespace cyvelin
{
    /// <summary>
    /// Holds the event id to request, the view holder, and the event item passed to the loader. The
    /// progress dialog and share link are static fields shared with the nested tasks.
    /// </summary>
    public class eventdetail_fragment : customfragment
    {
        /// <summary>
        /// Passed to LoadInfoTask as the detail id sent to the server, so it must be set before
        /// OnCreateView runs; it holds 20405 unless a caller changes it.
        /// </summary>
        public int eventid= 20405;
        EventItem Current;
        holderLay holder;
        /// <summary>
        /// Fills the Share menu item once the event link is known. It reads the static url that
        /// LoadInfoTask writes, so it depends on that task finishing, whether it succeeds or fails.
        /// </summary>
        public class Sharelink : AsyncTask
        {
            Android.Views.IMenuItem share;
            public Sharelink(Android.Views.IMenuItem _share)
            {
                share = _share;
                
            }

            protected override void OnPreExecute()
            {
            }

            /// <summary>
            /// Runs on a background thread so the wait below does not block the UI. The returned
            /// value is not read by OnPostExecute.
            /// </summary>
            protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
            {
                // Spins until url stops being the empty string set in OnCreate. LoadInfoTask sets
                // it to the event link on success, or to null in its catch block.
                while (url == "")
                {

                }
                return true;
            }

            protected override void OnPostExecute(Java.Lang.Object result)
            {
                base.OnPostExecute(result);
                if (url == null) return; // the event did not load: nothing to share
                 // The menu item's provider is cast to ShareActionProvider, so share_menu must
                 // declare that provider on menu_item_share. The history file name lets the
                 // provider rank share targets by past use.
                 ShareActionProvider action= (ShareActionProvider)share.ActionProvider;
                action.SetShareHistoryFileName("share_history.xml");
                action.SetShareIntent(getDefaultShareIntent(url));
            }

            /// <summary>
            /// Builds a plain-text ACTION_SEND intent whose only extra is the link, so any app that
            /// accepts shared text can receive it.
            /// </summary>
            Intent getDefaultShareIntent(string _url)
            {
                Intent intent = new Intent(Android.Content.Intent.ActionSend);
                intent.SetType("text/plain");
                intent.PutExtra(Android.Content.Intent.ExtraText, _url);
                return intent;
            }
        }
        
        /// <summary>
        /// Sets the action bar to show an up arrow with an empty title, then creates the objects
        /// handed to LoadInfoTask.
        /// </summary>
        public override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ActionBar actionBar = Activity.ActionBar;

            actionBar.SetDisplayHomeAsUpEnabled(true);
            actionBar.SetDisplayShowHomeEnabled(false);
            actionBar.SetDisplayShowTitleEnabled(true);
            actionBar.Title = "";
            actionBar.SetDisplayUseLogoEnabled(false);

            Current = new EventItem();
            holder = new holderLay();
            // Must run before OnCreateView and OnCreateOptionsMenu start their tasks. Sharelink
            // waits while url is empty, and url is static, so a value left by an earlier instance
            // would otherwise be shared at once.
            url = "";
            checkConnectivity();
        }

        /// <summary>
        /// Holds references to the views of the inflated layout. LoadInfoTask.OnPreExecute looks
        /// them up by id, and OnPostExecute writes the event data into them.
        /// </summary>
        public class holderLay
        {
            public TextView EventTitle { get; set; }
            public ImageView EventImage { get; set; }
            public TextView EventTC { get; set; }
            public TextView EventFC { get; set; }
            public TextView EventGC { get; set; }
            public TextView EventTL { get; set; }
            public TextView EventFL { get; set; }
            public TextView EventGL { get; set; }
            public TableLayout EventDetails { get; set; }
        }

        /// <summary>
        /// Inflates the layout, then starts loading at once, passing the fresh view so the task can
        /// find its children before the fragment returns it.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            this.Activity.ActionBar.Title = "";
            View view = inflater.Inflate(Resource.Layout.loadmoreEvenAct, container, false);
            // The string argument is ignored by the task; the id to load comes from eventid
            // through the constructor.
            new LoadInfoTask(Activity, GAS,FragmentManager, holder, Current, view, eventid).Execute("");
            SetHasOptionsMenu(true);
            return view;
        }

        /// <summary>
        /// Adds the Share item and starts a new Sharelink for it. That task finishes after
        /// LoadInfoTask has set url, even if the menu is built first.
        /// </summary>
        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);
            inflater.Inflate(Resource.Menu.share_menu, menu);
            new Sharelink(menu.FindItem(Resource.Id.menu_item_share)).Execute("");
        }

        /// <summary>
        /// Static, so one dialog is tracked across all fragment instances; LoadInfoTask shows it in
        /// OnPreExecute and dismisses it on both the success and the error path.
        /// </summary>
        public static ProgressDialog _progressDialog;
        /// <summary>
        /// Empty means still loading, null means loading failed, and any other value is the link to
        /// share. Sharelink relies on these three states.
        /// </summary>
        public static string url;
        public static Boolean done;
        /// <summary>
        /// Loads one event off the UI thread and then builds the detail rows on it. OnPreExecute
        /// finds the views and shows progress, DoInBackground downloads, and OnPostExecute fills
        /// the views or shows an error dialog.
        /// </summary>
        public class LoadInfoTask : AsyncTask
        {
            private Activity ctx;
            private holderLay hl;
            private EventItem item;
            private FragmentManager FM;
            private GAService GAS;
            private int eventdetailid;
            private View view;
            public LoadInfoTask(Activity _ctx,GAService _ga, FragmentManager _fm, holderLay _hl, EventItem _item, View _v, int _id)
            {
                GAS = _ga;
                hl = _hl;
                item = _item;
                view = _v;
                ctx = _ctx;
                eventdetailid = _id;
                FM = _fm;
            }
            /// <summary>
            /// Runs on the UI thread before the download. It binds the holder to the views of the
            /// layout passed in and shows a blocking "Cargando" dialog.
            /// </summary>
            protected override void OnPreExecute()
            {
                base.OnPreExecute();

                hl.EventDetails = view.FindViewById<TableLayout>(Resource.Id.eventDetailsContainer);
                hl.EventImage = view.FindViewById<ImageView>(Resource.Id.eventTitleImage);
                hl.EventTitle = view.FindViewById<TextView>(Resource.Id.eventTitleText);
                hl.EventFC = view.FindViewById<TextView>(Resource.Id.eventFacebookValue);
                hl.EventGC = view.FindViewById<TextView>(Resource.Id.eventGoogleValue);
                hl.EventTC = view.FindViewById<TextView>(Resource.Id.eventTwitterValue);
                hl.EventFL = view.FindViewById<TextView>(Resource.Id.eventFacebookLetter);
                hl.EventGL = view.FindViewById<TextView>(Resource.Id.eventGoogleLetter);
                hl.EventTL = view.FindViewById<TextView>(Resource.Id.eventTwitterLetter);

                _progressDialog = ProgressDialog.Show(ctx, "", "Cargando");
            }
            protected override void OnCancelled()
            {
                base.OnCancelled();
            }
            /// <summary>
            /// Replaces only this task's item field with the downloaded event, which OnPostExecute
            /// and the button handlers then read.
            /// </summary>
            protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
            {
                this.item = this.GetEventItem(this.eventdetailid);
                return true;
            }

            /// <summary>
            /// Any exception anywhere in the layout code, such as an unparsable date or count, or a
            /// null field, jumps to the catch block. There the dialog is closed and an alert is
            /// shown instead of a partial screen.
            /// </summary>
            protected override void OnPostExecute(Java.Lang.Object result)
            {
                base.OnPostExecute(result);
                try
                {
                    // DateTime.Parse uses the device's current culture, so the server's date
                    // string must be in a format that culture accepts.
                    DateTime dateValue = DateTime.Parse(item.EventDateTime);
                    string dayOfWeek = string.Format("{0:dddd}", dateValue);
                    // The weekday name is produced in the current culture and then title-cased
                    // with en-US rules. The month below is capitalised by hand instead, by
                    // upper-casing only its first character.
                    string dayOfWeekWithFirstLetterCap = new System.Globalization.CultureInfo("en-US").TextInfo.ToTitleCase(dayOfWeek);

                    string dayOfMonth = string.Format("{0:dd}", dateValue);
                    string dayOfMonthWithFirstLetterCap = new System.Globalization.CultureInfo("en-US").TextInfo.ToTitleCase(dayOfMonth);

                    string month = string.Format("{0:MMMM}", dateValue);
                    string monthWithFirstLetterCap = char.ToUpper(month.First()) + month.Remove(0, 1);
                    // Setting url here releases the waiting Sharelink task, which then shares this
                    // link with the event id appended.
                    url = "http://events.example/Events/-e" + item.Id;

                    var bpx = new ConvertTo(ctx, 30).Pixels();
                    var WidthPixels = ctx.Resources.DisplayMetrics.WidthPixels;
                    var padding = new ConvertTo(ctx, 10).Pixels();
                    // The width for row text is the screen width minus ConvertTo's pixel value for
                    // 100, which leaves room for the 30-unit icon and the padding in each row.
                    int texviewWidth = WidthPixels - new ConvertTo(ctx, 100).Pixels();

                    var lpTableRow = new TableRow.LayoutParams(texviewWidth, ViewGroup.LayoutParams.WrapContent);
                    var lpTableLayout = new TableLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.MatchParent);
                    //detalles
                    var facebookCount = new SocialCount(item.FC);
                    hl.EventFC.Text = facebookCount.simplenum;
                    hl.EventFL.Text = facebookCount.letter;
                    var twitterCount = new SocialCount(item.TC);
                    hl.EventTC.Text = twitterCount.simplenum;
                    hl.EventTL.Text =  twitterCount.letter;
                    var googleCount = new SocialCount(item.GC);
                    hl.EventGC.Text = googleCount.simplenum;
                    hl.EventGL.Text = googleCount.letter;

                    hl.EventTitle.Text = item.Name;
                    
                    // Picasso loads the remote image asynchronously. The height is set just after,
                    // at half the screen width, giving a 2:1 frame; for example, 1080 px wide
                    // gives 540 px high.
                    Picasso.With(ctx).Load("https://media.example/images/" + item.Image + "_crop.jpg").Into(hl.EventImage);
                    var layoutParams = hl.EventImage.LayoutParameters;
                    layoutParams.Height = WidthPixels / 2;
                    hl.EventImage.LayoutParameters = layoutParams;
                    TableRow trAnio = new TableRow(ctx);
                   
                    var dateLayout = new LinearLayout(ctx);
                    dateLayout.Orientation = Orientation.Vertical;
                    dateLayout.SetPadding(padding, 0, 0, 0);
                    ImageView ViewOne = new ImageView(ctx);
                    TextView TextOne = new TextView(ctx);

                    Button reminderbtn = new Button(ctx);
                    reminderbtn.Text = "Recuérdame de este evento";
                    reminderbtn.SetTextColor(Color.White);
                    reminderbtn.SetBackgroundResource(Resource.Drawable.button_normal);
                    // The handlers are instance methods, so they read this task's item when
                    // clicked, not when the button is built.
                    reminderbtn.Click += Reminderbtn_Click;

                    Picasso.With(ctx).Load(Resource.Mipmap.calendario).Resize(bpx, bpx).Into(ViewOne);
                    ViewOne.SetScaleType(ImageView.ScaleType.FitXy);
                    TextOne.SetTextAppearance(ctx, Resource.Style.TextSubtitle);
                    // The text reads "<Weekday> <dd> de <Month> del <yyyy> - <hh:mm AM/PM>". The
                    // time uses en-US so the AM/PM marker is in English.
                    TextOne.Text = dayOfWeekWithFirstLetterCap + " " + dayOfMonthWithFirstLetterCap + " de " + monthWithFirstLetterCap + " del " + string.Format("{0:yyyy}", dateValue) + " - " + dateValue.ToString("hh:mm tt", new System.Globalization.CultureInfo("en-US"));
                    TextOne.SetPadding(0, 0, 0, 0);
                    TextOne.SetMaxLines(2);
                    TextOne.Ellipsize = Android.Text.TextUtils.TruncateAt.End;
                    trAnio.SetPadding(padding, padding, 0, 0);
                    trAnio.AddView(ViewOne);
                    dateLayout.AddView(TextOne, new LinearLayout.LayoutParams(texviewWidth, ViewGroup.LayoutParams.WrapContent));
                    dateLayout.AddView(reminderbtn);
                    trAnio.AddView(dateLayout, lpTableRow);
                    hl.EventDetails.AddView(trAnio, lpTableLayout);

                    TableRow trUbic = new TableRow(ctx);
                    ImageView viewtwoubic = new ImageView(ctx);
                    Picasso.With(ctx).Load(Resource.Mipmap.ubic_icon).Resize(bpx, bpx).Into(viewtwoubic);
                    WebView webviewubic = new WebView(ctx);
                    string address = item.VenueName + " - " + item.CityName + ", " + item.StateName;
                    webviewubic.SetPadding(padding, 0, 0, 0);
                    webviewubic.Clickable = true;
                    // The latitude and longitude are used both as the map center and as the search
                    // query, so the map opens with a marker at the venue.
                    string mapHref = "http://maps.google.com/?ll=" + item.VenueLocation.lt + "," + item.VenueLocation.lg + "&q=" + item.VenueLocation.lt + "," + item.VenueLocation.lg;
                    // Both the link and the venue text are HTML-encoded before being placed in
                    // markup, so quotes or angle brackets in them cannot break the anchor. The
                    // WebView then renders it as a tappable link.
                    string lien = "<a href='" + TextUtils.HtmlEncode(mapHref) + "' >" + TextUtils.HtmlEncode(address) + "</a>";
                    webviewubic.LoadDataWithBaseURL("file:///android_asset/", lien, "text/html", "UTF-8", null);

                    trUbic.AddView(viewtwoubic);
                    trUbic.SetPadding(padding, padding, 0, 0);
                    trUbic.AddView(webviewubic, lpTableRow);
                    hl.EventDetails.AddView(trUbic);

                    TableRow trbuy = new TableRow(ctx);
                    ImageView viewbuy = new ImageView(ctx);

                    var priceLayout = new LinearLayout(ctx);
                    priceLayout.Orientation = Orientation.Vertical;
                    priceLayout.SetPadding(padding, 0, 0, 0);
                    Button buybtn = new Button(ctx);
                    buybtn.Text = "COMPRAR BOLETO";
                    buybtn.SetTextColor(Color.White);
                    buybtn.SetBackgroundResource(Resource.Drawable.button_normal);
                    buybtn.Click += Buybtn_Click;

                    Picasso.With(ctx).Load(Resource.Mipmap.buy_icon).Resize(bpx, bpx).Into(viewbuy);

                    TextView Tvprice = new TextView(ctx);
                    Tvprice.SetTextAppearance(ctx, Resource.Style.TextSubtitle);
                    Tvprice.Text = new ConvertTo(ctx, item.Price).stringcost();
                    Tvprice.SetPadding(0, 0, 0, 0);
                    Tvprice.SetMaxLines(2);
                    Tvprice.Ellipsize = Android.Text.TextUtils.TruncateAt.End;

                    trbuy.SetPadding(padding, padding, 0, 0);
                    priceLayout.AddView(Tvprice, new LinearLayout.LayoutParams(texviewWidth, ViewGroup.LayoutParams.WrapContent));
                    trbuy.AddView(viewbuy);
                    // The price row is always added, but the in-app buy button appears only when
                    // SellTickets is exactly 1.
                    if (item.SellTickets == 1)
                        priceLayout.AddView(buybtn);
                    trbuy.AddView(priceLayout, lpTableRow);
                    hl.EventDetails.AddView(trbuy);

                    // A row with an external ticket link is added only when the event provides
                    // one. Its ToString value becomes the anchor's href.
                    if (item.BuyTickets != null)
                    {
                        TableRow trbuys = new TableRow(ctx);
                        ImageView viewbuys = new ImageView(ctx);
                        Picasso.With(ctx).Load(Resource.Mipmap.tiket).Resize(bpx, bpx).Into(viewbuys);

                        WebView webviewbuys = new WebView(ctx);
                        webviewbuys.Clickable = true;
                        string buyLink = "<a href='" + TextUtils.HtmlEncode(item.BuyTickets.ToString()) + "' >Comprar boletos</a>";
                        webviewbuys.LoadDataWithBaseURL("file:///android_asset/", buyLink, "text/html", "UTF-8", null);
                        webviewbuys.SetPadding(padding, 0, 0, 0);
                        trbuys.SetPadding(padding, padding, 0, 0);
                        trbuys.AddView(viewbuys);
                        trbuys.AddView(webviewbuys, lpTableRow);
                        hl.EventDetails.AddView(trbuys);
                    }
                    // Adds one row per category. Each icon is looked up by resource name, prefix
                    // plus category id, at run time, because the set of categories comes from the
                    // server.
                    foreach (var cat in item.Categories)
                    {
                        TableRow trCategory = new TableRow(ctx);
                        TextView catTxt = new TextView(ctx);
                        ImageView catImg = new ImageView(ctx);
                        var lpTextLayout = new TableRow.LayoutParams(texviewWidth, ViewGroup.LayoutParams.MatchParent);
                        var lpTextLayoutInlin = new TableRow.LayoutParams(bpx, bpx);
                        // GetIdentifier returns 0 when no drawable has that name.
                        int res_id = ctx.Resources.GetIdentifier("icsf_" + cat.Id, "drawable", ctx.PackageName);
                        catTxt.SetTextAppearance(ctx, Resource.Style.TextSubtitle);
                        catTxt.Text = cat.Name;
                        catTxt.SetPadding(padding, 0, 0, 0);
                        catTxt.SetMaxLines(2);
                        catTxt.Gravity = GravityFlags.CenterVertical;
                        catTxt.Ellipsize = Android.Text.TextUtils.TruncateAt.End;
                        Picasso.With(ctx).Load(res_id).Into(catImg);
                        catImg.SetScaleType(ImageView.ScaleType.FitXy);
                        trCategory.SetPadding(padding, padding, 0, 0);
                        trCategory.AddView(catImg, lpTextLayoutInlin);
                        trCategory.AddView(catTxt, lpTextLayout);
                        hl.EventDetails.AddView(trCategory);
                    }
                    TableRow trDescription = new TableRow(ctx);
                    TextView DescriptionTxt = new TextView(ctx);
                    var lpDescriptionLayout = new TableRow.LayoutParams(texviewWidth, ViewGroup.LayoutParams.MatchParent);
                    DescriptionTxt.Text = "Descripción";
                    DescriptionTxt.Gravity = GravityFlags.CenterVertical;
                    DescriptionTxt.SetTextAppearance(ctx, Resource.Style.TextSubtitle);
                    DescriptionTxt.SetPadding(padding, 0, 0, 0);
                    DescriptionTxt.SetMaxLines(2);
                    // Fixed height of the collapsed description WebView. The toggle below compares
                    // the view's measured height with this value to decide whether it is
                    // collapsed.
                    var alturaweb = new ConvertTo(ctx, 150).Pixels();

                    DescriptionTxt.Ellipsize = Android.Text.TextUtils.TruncateAt.End;

                    var descriptext = new WebView(ctx);
                    var weblp = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, alturaweb);
                    ImageView viewdescription = new ImageView(ctx);
                    descriptext.LoadDataWithBaseURL("file:///android_asset/", item.Description, "text/html", "UTF-8", null);
                    int res_id1 = ctx.Resources.GetIdentifier("description_icon", "drawable", ctx.PackageName);
                    Picasso.With(ctx).Load(res_id1).Into(viewdescription);
                    viewdescription.SetScaleType(ImageView.ScaleType.FitXy);
                    var lpDescriptionLayoutInline = new TableRow.LayoutParams(bpx, bpx);
                    trDescription.SetPadding(padding, padding, 0, 0);
                    trDescription.AddView(viewdescription, lpDescriptionLayoutInline);
                    trDescription.AddView(DescriptionTxt, lpDescriptionLayout);
                    hl.EventDetails.AddView(trDescription);
                    LinearLayout ll = view.FindViewById<LinearLayout>(Resource.Id.eventbanner);
                    var moreinfo = new Button(ctx);
                    moreinfo.Text = "Ver más";
                    moreinfo.SetTextColor(Color.Black);
                    moreinfo.SetBackgroundResource(Resource.Drawable.bluebutton);

                    // Toggles the description between the fixed height and wrap-content.
                    // Reassigning weblp keeps the captured variable in step with the params last
                    // applied.
                    moreinfo.Click += (sender, e) =>
                    {

                        // The height equals alturaweb only while the view is collapsed, so a match
                        // means the next tap expands it. Any other height, including 0 before
                        // layout, collapses it.
                        if (alturaweb == descriptext.Height)
                        {
                            weblp = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                            descriptext.LayoutParameters = weblp;
                            moreinfo.Text = "Ocultar";
                        }
                        else
                        {
                            weblp = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, alturaweb);
                            descriptext.LayoutParameters = weblp;
                            moreinfo.Text = "Ver más";
                        }
                    };
                    // The WebView and its toggle go into the banner container below the table, not
                    // into a table row, so the description can grow with its content.
                    ll.AddView(descriptext, weblp);
                    ll.AddView(moreinfo);
                    // Reports the page as the task's Java class simple name plus the event name,
                    // and only after every row has been built without an exception.
                    this.GAS.Track_App_Page(this.Class.SimpleName +" - "+item.Name);
                    _progressDialog.Dismiss();
                }
                catch(Exception)
                {
                    // Dismissing first clears the blocking dialog, so the alert below is not
                    // hidden behind it.
                    _progressDialog.Dismiss();
                    if (url == "") url = null; // the share task stops waiting for an event that did not load
                    Android.App.AlertDialog.Builder dialogo = new AlertDialog.Builder(ctx);
                    dialogo.SetMessage("No se pudo cargar el evento, intenta de nuevo más tarde");
                    dialogo.SetCancelable(false);
                    dialogo.SetNeutralButton("Volver", delegate { });
                    dialogo.Show();
                }
            }
            /// <summary>
            /// Returns a fresh EventItem if the request or parsing throws, so the caller always
            /// receives an object. Missing data then surfaces as exceptions in OnPostExecute.
            /// </summary>
            private EventItem GetEventItem(int Did)
            {
                var item = new EventItem();
                try
                {
                    using (var client = new WebClient())
                    {
                        // The base address comes from FromWhere, and the event is chosen by the
                        // EventDetailId query parameter.
                        string Source = new FromWhere().DomainConnect() + "MobileApp/EventDetailPage?" + "EventDetailId=" + Did;
                        var response = client.DownloadString(Source);
                        // Deserialising twice handles both a body that is the event object and a
                        // body that is a JSON string holding the event; in either case ToString
                        // yields the event's JSON text.
                        var json = JsonConvert.DeserializeObject(response);
                        item = JsonConvert.DeserializeObject<EventItem>(json.ToString());
                    }
                }
                catch (Exception e)
                {

                }
                return item;
            }

            /// <summary>
            /// Blocks reminders for events whose start time is already in the past. Otherwise it
            /// opens the dialog where the user chooses how many hours ahead to be notified.
            /// </summary>
            void Reminderbtn_Click(object b, EventArgs e)
            {
                DateTime now = DateTime.Now;
                DateTime event_hour = Convert.ToDateTime(item.EventDateTime);

                // Compares local time with the event time parsed in the device culture, so a
                // reminder is refused as soon as the start has passed.
                if (now > event_hour)
                {
                    Android.App.AlertDialog.Builder dialogo1 = new AlertDialog.Builder(ctx);

                    dialogo1.SetMessage("Hora de recordatorio ya pasó");
                    dialogo1.SetCancelable(false);
                    dialogo1.SetNeutralButton("Volver", delegate
                    {

                    });
                    dialogo1.Show();
                    return;
                }
                // The dialog gets the activity context and this task's loaded item, which it later
                // serialises into the alarm.
                ReminderDialogFragment rdf = new ReminderDialogFragment(ctx, item);
               rdf.Show(FM, "reminderfragment");

            }
            
            /// <summary>
            /// Buying needs a signed-in user. A signed-in user goes to the ticket screen with the
            /// event's detail id, name and date; everyone else goes to sign-in with a reload flag.
            /// </summary>
            void Buybtn_Click(object b, EventArgs e)
            {
                // Assumes the running Application is Aplicacion; getUser returning null is treated
                // as not signed in.
                if ((ctx.Application as Aplicacion).getUser()!=null)
                {
                    Intent intent = new Intent(ctx, typeof(ticketsActivity));
                    intent.PutExtra("new", true);
                    intent.PutExtra("eventDetailId", item.DetailId);
                    intent.PutExtra("eventNameString", item.Name);
                    intent.PutExtra("eventDateString", item.EventDateTime);
                    ctx.StartActivity(intent);
                }
                else
                {
                    Intent intent = new Intent(ctx, typeof(SigninSignupActivity));
                    intent.PutExtra("reload", true);
                    ctx.StartActivity(intent);
                }
            }
            /// <summary>
            /// Turns a count string into a short number plus a suffix. For example, "1234567" gives
            /// "1.2" and "M", "1500" gives "1.5" and "K", "999" gives "999" and no suffix, and
            /// "999999" gives "1000" and "K".
            /// </summary>
            public class SocialCount
            {
                public int strnum { get; set; }
                public string simplenum { get; set; }
                public string letter { get; set; }
                public SocialCount(string _strnum)
                {
                    // An empty string counts as 0. Convert.ToInt32 also turns null into 0, while
                    // non-numeric text throws FormatException, which the caller's catch turns into
                    // the error alert.
                    if (_strnum == "")
                        strnum =0;
                    else
                         strnum = Convert.ToInt32(_strnum);
                    if (strnum >= 1000000)
                    {

                        // The "0.#" format keeps at most one decimal and drops a trailing ".0", so
                        // 2000000 shows as "2".
                        simplenum = (Convert.ToDouble(strnum) / 1000000).ToString("0.#");
                        letter = "M";
                    }
                    else if (strnum >= 1000)
                    {

                        simplenum = (Convert.ToDouble(strnum) / 1000).ToString("0.#");
                        letter = "K";
                    }
                    else
                    {
                        simplenum = strnum.ToString();
                        letter = "";
                    }
                }
            }


        }

        /// <summary>
        /// Lets the user pick 1 to 24 hours and schedules a local notification that many hours
        /// before the event's start.
        /// </summary>
        private class ReminderDialogFragment : DialogFragment
        {
            private readonly Context _context;
            private readonly EventItem current;
            public ReminderDialogFragment(Context context, EventItem _crt)
            {
                _context = context;
                current = _crt;
            }
            /// <summary>
            /// Builds an AlertDialog around the number_pick layout. The layout's own cancel and
            /// save buttons close it, and the dialog is given a custom bold title.
            /// </summary>
            public override Dialog OnCreateDialog(Bundle savedState)
            {
                View view = ((LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.number_pick, null);

                NumberPicker picker = view.FindViewById<NumberPicker>(Resource.Id.number_picker);
                // The picker's range limits reminders to between 1 and 24 hours before the start,
                // with 1 preselected.
                picker.MinValue = 1;
                picker.MaxValue = 24;
                picker.Value = 1;

                setNumberPickerTextColor(picker);
                view.SetBackgroundColor(Color.White);

                AlertDialog.Builder dialog = new AlertDialog.Builder(_context);
                dialog.SetView(view);
                AlertDialog returndialog = dialog.Create();

                ((Button)view.FindViewById(Resource.Id.btnc)).Click += (sender, e) =>
                {
                    returndialog.Dismiss();
                };
                ((Button)view.FindViewById(Resource.Id.btnsave)).Click += (sender, e) =>
                {
                    // Works out when the alarm should fire and how far away that is. For example,
                    // an event at 20:00 with 3 chosen gives 17:00, so at 15:00 the wait is 2
                    // hours, or 7200 seconds.
                    DateTime now = DateTime.Now;
                    DateTime event_hour = Convert.ToDateTime(current.EventDateTime);
                    double hours = Convert.ToDouble(picker.Value);
                    // AddHours with a negative value moves the time earlier, giving the moment to
                    // notify rather than the event start.
                    event_hour = event_hour.AddHours(-hours);
                    var TimeToNotify = event_hour - now;

                    // If the chosen lead time has already passed, for example 3 hours before a
                    // 20:00 event when it is 18:00, nothing is scheduled and the picker stays open
                    // so another value can be chosen.
                    if (now > event_hour)
                    {
                        Android.App.AlertDialog.Builder dialogo1 = new AlertDialog.Builder(this.Activity);

                        dialogo1.SetMessage("La hora que seleccionaste ya pasó, por favor selecciona otra");
                        dialogo1.SetCancelable(false);
                        dialogo1.SetNeutralButton("Volver", delegate
                        {
                            return;
                        });
                        dialogo1.Show();
                        return;
                    }
                    // The delay goes to AddNotification in seconds and is converted there to
                    // milliseconds.
                    double total = TimeToNotify.TotalSeconds;
                    // "belverix" is passed as the notification title and the message states the
                    // hours remaining; the event itself travels with it as JSON.
                    AddNotification(total, "belverix", "Faltan " + picker.Value + " hora(s) para el evento " + current.Name, current);
                    Android.App.AlertDialog.Builder dialogo = new AlertDialog.Builder(this.Activity);

                    dialogo.SetMessage("Recordatorio creado");
                    dialogo.SetCancelable(false);
                    dialogo.SetNeutralButton("Cerrar", delegate
                    {
                        return;
                    });
                    dialogo.Show();

                    returndialog.Dismiss();
                };
                TextView v = new TextView(_context);
                v.SetTextAppearance(_context, Android.Resource.Style.TextAppearanceLarge);
                v.Typeface = Android.Graphics.Typeface.DefaultBold;
                v.SetTextColor(Color.Black);
                v.SetBackgroundColor(Color.White);
                v.SetPadding(10, 10, 10, 10);
                v.Text = "¿Cuantas horas antes quieres recibir un mensaje?";
                returndialog.SetCustomTitle(v);

                return returndialog;
            }
            /// <summary>
            /// Makes the picker's text black. For the first EditText child it sets the private
            /// selector-wheel paint through reflection and colours the child's text. It returns
            /// true as soon as both succeed, and false if there is no EditText or every attempt
            /// throws.
            /// </summary>
            public static bool setNumberPickerTextColor(NumberPicker numberPicker)
            {
                int count = numberPicker.ChildCount;
                for (int i = 0; i < count; i++)
                {
                    View child = numberPicker.GetChildAt(i);
                    if (child is EditText)
                    {
                        try
                        {
                            // The field is looked up by its private name on the picker's Java
                            // class; if that field does not exist, the exception is caught and the
                            // loop moves on.
                            Java.Lang.Reflect.Field selectorWheelPaintField = numberPicker.Class.GetDeclaredField("mSelectorWheelPaint");
                            selectorWheelPaintField.Accessible = true;
                            ((Android.Graphics.Paint)selectorWheelPaintField.Get(numberPicker)).Color = Android.Graphics.Color.Black;
                            ((EditText)child).SetTextColor(Android.Graphics.Color.Black);
                            // Invalidate forces a redraw so the wheel picks up the new paint
                            // colour straight away.
                            numberPicker.Invalidate();
                            return true;
                        }
                        catch (Exception)
                        {

                        }
                    }
                }
                return false;
            }

            /// <summary>
            /// Schedules a broadcast to AlarmReceiver carrying the message, title and event JSON,
            /// using the elapsed-realtime clock so changes to the wall clock do not move the alarm.
            /// </summary>
            public void AddNotification(double TimeToNotify, string AlertAction, string AlertBody, EventItem Event)
            {
                Intent alarmIntent = new Intent(_context, typeof(AlarmReceiver));
                alarmIntent.PutExtra("message", AlertBody);
                alarmIntent.PutExtra("title", AlertAction);
                string jsonString = JsonConvert.SerializeObject(Event);
                alarmIntent.PutExtra("Event", jsonString);
                // The request code is the event's DetailId and UpdateCurrent is set. A second
                // reminder for the same event therefore reuses the same PendingIntent with new
                // extras, and setting the alarm again replaces the earlier one.
                PendingIntent pendingIntent = PendingIntent.GetBroadcast(_context, Event.DetailId, alarmIntent, PendingIntentFlags.UpdateCurrent);
                AlarmManager alarmManager = (AlarmManager)_context.GetSystemService(Context.AlarmService);
                // The double is cast to whole seconds before multiplying, so 3599.7 seconds
                // becomes 3599000 ms.
                var longTimeToNotify = (long)TimeToNotify * 1000L;
                // When TypeOfRun is "Pro" the alarm fires at the computed time; in any other mode
                // it fires 10 seconds from now, whatever hour was chosen.
                if (new FromWhere().TypeOfRun == "Pro")
                   alarmManager.Set(AlarmType.ElapsedRealtime, SystemClock.ElapsedRealtime() + longTimeToNotify, pendingIntent);
                else
                    alarmManager.Set(AlarmType.ElapsedRealtime, SystemClock.ElapsedRealtime() + 10000L, pendingIntent);
            }
        }
    }
    }
