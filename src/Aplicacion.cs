/*
 * Holds process-wide state that every activity reaches through this Application instance: a
 * progress dialog, a purchase timestamp, a banner flag, the current user row and a token. Each
 * value sits in memory behind a plain get/set pair, with no locking or persistence. setUser also
 * checks the new user's phone number and may open profileActivity, while closeKeyboard works on
 * whichever activity the caller passes.
 */
using System;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Widget;

using Android.Views;
using Android.Views.InputMethods;

using Newtonsoft.Json.Linq;

using Android.Gms.Analytics;

using DbConnect;

namespace cyvelin
{
    [Application]
    public class Aplicacion : Application
    {
        private ProgressDialog _progressDialog = null;
        private bool someVariable = false;
        /// <summary>
        /// Stays 0 until setBuyTicketTimeStamp is called; the units are whatever callers pass.
        /// </summary>
        private double buyTicketTimeStamp = 0;
        private bool showBanner = false;
        private DbConnect.UserTable user = null;
        private string token = null;

        public void set_progressDialog(ProgressDialog _pD)
        {
            this._progressDialog = _pD;
        }
        public ProgressDialog get_progressDialog()
        {
            return this._progressDialog;
        }
        public double getBuyTicketTimeStamp()
        {
            return this.buyTicketTimeStamp;
        }
        public void setBuyTicketTimeStamp(double tsp)
        {
            this.buyTicketTimeStamp = tsp;
        }
        public bool getShowBanner()
        {
            return this.showBanner;
        }
        public void setShowBanner(bool sb)
        {
            this.showBanner = sb;
        }
        public UserTable getUser()
        {
            return this.user;
        }
        public void setUser(UserTable u)
        {
            // The user is stored before the check, so getUser returns it even when the profile
            // screen opens; a null u throws on the cellPhone read.
            this.user = u;
            if (this.user.cellPhone == null || this.user.cellPhone.Equals(""))
            {
                var intent = new Intent(Android.App.Application.Context, typeof(profileActivity));
                intent.PutExtra("gt", 3);
                // Starting an activity from the Application context rather than an Activity
                // requires NewTask, or Android refuses the launch.
                intent.AddFlags(ActivityFlags.NewTask);
                this.StartActivity(intent);
            }
        }
        public string getToken()
        {
            return this.token;
        }
        public void setToken(string tkn)
        {
            this.token = tkn;
        }
        public bool getSomeVariable()
        {
            return this.someVariable;
        }
        public void setSomeVariable(bool someVariable)
        {
            this.someVariable = someVariable;
        }

		/// <summary>
		/// Xamarin.Android needs this JNI handle constructor to create the managed object for the
		/// Java application instance.
		/// </summary>
		public Aplicacion(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }

        public void closeKeyboard(Activity act)
        {
            View view = act.CurrentFocus;
            // CurrentFocus is null when no view has focus, and then there is no window token to
            // hide the keyboard from.
            if (view != null)
            {
                InputMethodManager imm = (InputMethodManager)act.GetSystemService(Android.App.Application.InputMethodService);
                imm.HideSoftInputFromWindow(view.WindowToken, 0);
            }
        }

        public override void OnCreate()
        {
            base.OnCreate();
        }
    }
}
