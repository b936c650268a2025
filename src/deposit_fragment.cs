/*
 * Shows a ticket's HTML in a WebView and lets the user close the screen or forward the ticket to
 * an email address. The caller must set ticket before the view is created. OnCreateView also loads
 * the current user into the static user field, which the nested email task reads for the userId it
 * posts. The resend button opens resentDialog, and its Done button starts emailAsync, which posts
 * to api/pay/ForwardEmail off the UI thread and shows the server's message in a toast.
 */
using System;

using System.IO;
using System.Net;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Text.Method;
using Android.Text;
using Android.Webkit;
using Android.Text.Util;
using System.Text.RegularExpressions;

using Newtonsoft.Json;

using Newtonsoft.Json.Linq;

namespace cyvelin
{
    public class deposit_fragment : autorizedfragment
    {
        /// <summary>
        /// Must be assigned before OnCreateView runs: its html fills the WebView and its conektaId
        /// is handed to the resend dialog.
        /// </summary>
        public DbConnect.TicketTable ticket;
        /// <summary>
        /// Static so the nested emailAsync task can read UserId without a reference to the
        /// fragment; it keeps whatever user was last loaded by any instance.
        /// </summary>
        public static DbConnect.UserTable user;

        public string eventNameString { get; set; }
        public string eventDateString { get; set; }
        public static string toastmsj { get; set; }
        public string body { get; set; }
        public string l1 { get; set; }
        public string l2 { get; set; }
        public string ticketdetail { get; set; }
        public string paymentdetail { get; set; }
        public string total { get; set; }
        private class resentDialog : Android.App.DialogFragment
        {
            private Android.Content.Context _context;
            public string conektaId;

            public resentDialog(Android.Content.Context ctx, string cId)
            {
                this._context = ctx;
                conektaId = cId;
            }

            public override Android.App.Dialog OnCreateDialog(Android.OS.Bundle savedInstanceState)
            {
                var view = ((LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.emailresentdialog, null);
                TextView message = view.FindViewById<TextView>(Resource.Id.mssgTxtvw);
                EditText email = view.FindViewById<EditText>(Resource.Id.emailText);
                // Feedback only: an emptied field leaves the previous message in place, and
                // invalid text is not blocked.
                email.TextChanged += (object sender, Android.Text.TextChangedEventArgs e) =>
                {

                    if (email.Text.Length > 0)
                    {
                        if (!IsValidEmail(email.Text))
                        {
                            message.Text = "ingrese un correo valido.";
                        }
                        else
                        {
                            message.Text = "";
                        }
                    }
                };

                view.SetBackgroundColor(Android.Graphics.Color.White);
                AlertDialog.Builder builder = new AlertDialog.Builder(_context);
                builder.SetView(view);
                AlertDialog returndialog = builder.Create();

                view.FindViewById<Button>(Resource.Id.cancel_button).Click += (sender, e)
                    => returndialog.Dismiss();

                // An invalid address is ignored without a message, and the dialog is dismissed
                // either way, so the user must reopen it to retry.
                view.FindViewById<Button>(Resource.Id.done_button).Click += (sender, e) =>
                {
                    if (IsValidEmail(email.Text))
                    {
                        new emailAsync(Activity,email.Text,conektaId).Execute("");
                    }
                    returndialog.Dismiss();
                };

                TextView titlev = new TextView(this._context);
                titlev.SetTextAppearance(this._context, Android.Resource.Style.TextAppearanceLarge);
                titlev.Typeface = Android.Graphics.Typeface.DefaultBold;
                titlev.SetTextColor(Android.Graphics.Color.Black);
                titlev.SetBackgroundColor(Android.Graphics.Color.White);
                titlev.SetPadding(10, 10, 10, 10);
                titlev.Text = "Ingresa la dirección de correo";

                returndialog.SetCustomTitle(titlev);
                return returndialog;
            }

            public bool IsValidEmail(string email)
            {
                return Regex.IsMatch(email, @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", RegexOptions.IgnoreCase);
            }
            public class emailAsync : AsyncTask
            {
                public ProgressDialog _progressDialog;
                private string email;
                private BelverixRestResult urbozrest;
                private string conektaId;
                public Android.App.Activity ctx;

                public emailAsync(Activity _ctx, string _email,string cId) : base()
                {
                    conektaId = cId;
                    email = _email;
                    ctx = _ctx;
                }

                protected override void OnPreExecute()
                {
                    base.OnPreExecute();
                    _progressDialog = ProgressDialog.Show(ctx, "", "Cargando");
                }
                protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
                {
                    urbozrest = ForwardEmail();
                    return true;
                }
                /// <summary>
                /// Runs on the UI thread after DoInBackground has stored into urbozrest either the
                /// server's reply or the network-error fallback.
                /// </summary>
                protected override void OnPostExecute(Java.Lang.Object result)
                {
                    base.OnPostExecute(result);
                    _progressDialog.Dismiss();
                    toastmsj = urbozrest.message;
                    Toast.MakeText(ctx, toastmsj, ToastLength.Long).Show();
                }

                BelverixRestResult ForwardEmail()
                {
                    BelverixRestResult response = new BelverixRestResult();
                    var wsapi = new FromWhere().DomainConnect() + "api/pay/ForwardEmail";
                    // The body is built by concatenation, and userId is written as a bare number.
                    // It needs deposit_fragment.user to have been loaded by OnCreateView.
                    string json = "{\"email\" : \""+email+ "\",\"urbozToken\" : \"YOUR_URBOZ_TOKEN\",\"conektaId\" : \"" + conektaId + "\",\"userId\" :  " + deposit_fragment.user.UserId + "}";

                    try
                    {
                        using (WebClient wc = new WebClient())
                        {
                            wc.Headers.Add(HttpRequestHeader.ContentType, "application/json");
                            // The reply is parsed twice. The first pass yields a token whose
                            // ToString is the inner JSON when the server sends a JSON-encoded
                            // string, or the re-serialized object when it sends an object. The
                            // second pass maps that text onto BelverixRestResult.
                            response = JsonConvert.DeserializeObject<BelverixRestResult>(JsonConvert.DeserializeObject(wc.UploadString(wsapi, json)).ToString());
                        }
                    }
                    catch (Exception)
                    {
                        // Any failure in the upload or in either parse ends here, so OnPostExecute
                        // gets a result with success false instead of an exception.
                        response = new BelverixRestResult() { success = false, message = "Error de red."};
                    }

                    return response;
                }
            }
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.deposit_ticket_layout, container, false);

            DbConnect.DbConnect DB = new DbConnect.DbConnect();
            using (var db = DB.InitilizeDb())
            {
                // The user is reloaded only when the inherited pause flag is false and the local
                // user table has rows. Otherwise the static user keeps its earlier value, which
                // may be null.
                if (!pause && db.Table<DbConnect.UserTable>().Count() > 0) {
                    user = ((Aplicacion)Activity.Application).getUser();
                 }
            }
            WebView web = view.FindViewById<WebView>(Resource.Id.webview);
            web.SetPadding(0, 0, 0, 0);
            web.LoadData(ticket.html, "text/html; charset=utf-8",null);

            view.FindViewById<Button>(Resource.Id.resentbtn).Click += Resent_Click;
            view.FindViewById<Button>(Resource.Id.cancelbtn).Click += Cancel_Click;
            return view;
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            // This progress dialog is neither kept nor dismissed; it covers the screen while the
            // activity finishes.
            ProgressDialog.Show(Activity, "", "Cargando");
            Activity.Finish();
        }

        private void Resent_Click(object sender, EventArgs e)
        {
            new resentDialog(this.Activity,ticket.conektaId).Show(this.FragmentManager,"number");
        }
        /// <summary>
        /// Each time this view is destroyed, including after Cancel finishes the activity, the
        /// BelverixApp activity is started with path set to 1.
        /// </summary>
        public override void OnDestroyView()
        {
            base.OnDestroyView();
            var _intent = new Intent(Activity, typeof(BelverixApp));
            _intent.PutExtra("path", 1);
            Activity.StartActivity(_intent);
        }
    }
}
