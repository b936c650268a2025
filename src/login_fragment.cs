/*
 * Login screen. The button handler checks that both fields are non-empty and then runs LoginTask.
 * LoginTask shows a shared progress dialog and posts the credentials form-encoded to
 * MobileApp/login on a background thread. Back on the UI thread it branches on the reply. A null
 * reply means the server could not be reached. A reply with success false means wrong credentials.
 * Otherwise the returned user is saved as local row 1, handed to the application object, and the
 * activity finishes; it first restarts BelverixApp when the intent carries a true "reload" extra.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json.Linq;
using Android.Net;
using Newtonsoft.Json;
using System.Net;
using System.Threading.Tasks;

namespace cyvelin
{
	public class login_fragment : customfragment
	{
		/// <summary>
		/// Shared by every LoginTask. It is created in OnPreExecute and dismissed in each branch of
		/// OnPostExecute, so the dialog lives exactly as long as one request.
		/// </summary>
		public static ProgressDialog _progressDialog;
		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// Shows only the up arrow and an empty title, with no logo or home icon.
			ActionBar ABar = Activity.ActionBar;
			ABar.SetDisplayHomeAsUpEnabled(true);
			ABar.SetDisplayShowHomeEnabled(false);
			ABar.SetDisplayShowTitleEnabled(true);
			ABar.Title = "";
			ABar.SetDisplayUseLogoEnabled(false);
		}
		public override void OnPause ()
		{
			base.OnPause ();
			((Aplicacion)Activity.Application).closeKeyboard (Activity);
		}
		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.fragment_login, container, false);

			var username = view.FindViewById<TextView> (Resource.Id.nombreUsuario);
			var password = view.FindViewById<TextView> (Resource.Id.userlogin_pass);
			var fpass = view.FindViewById<TextView> (Resource.Id.lostpassword);
			fpass.Click += Fpass_Click;

			var logbutton = view.FindViewById<Button> (Resource.Id.btnlogin);
			logbutton.Click += async delegate {
				// Only exact emptiness is rejected, so a field holding just spaces still goes to
				// the server.
				if(username.Text != "" && password.Text != "")
				{
					// The texts are copied now, so later edits to the fields do not affect the
					// running request.
					LoginTask llogin = new LoginTask(Activity, FragmentManager,username.Text,password.Text);
					llogin.Execute("");
				}
				else//lets show a dialog telling that all fields are required
				{
					
					AlertDialog.Builder alert = new AlertDialog.Builder (Activity);
					alert.SetTitle ("Error");
					alert.SetMessage ("los campos deben estar llenados");
					alert.SetCancelable (false);
					alert.SetNeutralButton ("Ok", delegate {	return;	});
					alert.Show ();
				}
			};


			return view;
		}

		/// <summary>
		/// Opens the forgot-password page in a browser. The path is appended directly to the
		/// DomainConnect base, so that base has to end with a slash.
		/// </summary>
		void Fpass_Click (object sender, EventArgs e)
		{
			var uri = Android.Net.Uri.Parse(new FromWhere().DomainConnect()+"Account/ForgotPassword");
			var intent = new Intent(Intent.ActionView, uri);
			StartActivity(intent);
		}

		public class LoginTask:AsyncTask
		{
			Android.App.Activity ctx;
			FragmentManager FM;
			public string username;
			public string password;
			/// <summary>
			/// Written by DoInBackground on the worker thread and read by OnPostExecute on the UI
			/// thread; it is the real result of the task.
			/// </summary>
			JObject response = null;
			public LoginTask (Android.App.Activity _ctx,FragmentManager _fm,string u, string p)
			{
				ctx = _ctx;
				username = u;
				password = p;
				FM = _fm;
			}
			protected override void OnPreExecute()
			{
				base.OnPreExecute ();
				_progressDialog = ProgressDialog.Show(ctx, "", "Ingresando");
			}
			protected override void OnCancelled()
			{
				base.OnCancelled ();
			}
			protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
			{
				response = LoginFunction ();
				// The returned object is ignored by OnPostExecute, which looks only at the
				// response field.
				return true;
			}
			protected override void OnPostExecute(Java.Lang.Object result)
			{
				base.OnPostExecute (result);
				if (response != null) {
					// The "success" token is turned into text and parsed, so a JSON true becomes
					// "True" and then true.
					if (Convert.ToBoolean (response ["success"].ToString ())) {
						
						JObject userInfo = (response ["userInfo"] as JObject);
						DbConnect.DbConnect db = new DbConnect.DbConnect ();
						using (var dbconn = db.InitilizeDb ()) {
							DbConnect.UserTable user = new DbConnect.UserTable ();
							user.UserId = Convert.ToInt32 (userInfo ["userId"].ToString ());
							// Id is fixed at 1, so InsertOrReplace overwrites the single local
							// user row instead of adding one per login.
							user.Id = 1;
							user.Username = userInfo ["userName"].ToString();
							// Stores the HashPassword result of the typed password, not the raw
							// text.
							user.Password = DbConnect.UserTable.HashPassword (password);
							user.firstName = userInfo["firstName"].ToString();
							user.lastName = userInfo["lastName"].ToString();
							user.Email = userInfo["email"].ToString();
							user.cellPhone = userInfo["telephone"].ToString();
							dbconn.InsertOrReplace (user);
							((Aplicacion)ctx.Application).setUser (user);
							FM.BeginTransaction ();
							_progressDialog.Dismiss ();
							// The caller decides, through the "reload" extra, whether the main
							// activity must be started again before this one closes.
							if (ctx.Intent.GetBooleanExtra ("reload", false)) {
								ctx.StartActivity (typeof(BelverixApp));
								ctx.Finish ();
							} else {
								ctx.Finish ();
							}
						}

					} else {
						AlertDialog.Builder alert = new AlertDialog.Builder (ctx);
						alert.SetTitle ("Error");
						alert.SetMessage ("Tu usuario/correo electrónico o contraseña son incorrectos");
						alert.SetCancelable (false);
						alert.SetNeutralButton ("Ok", delegate {	return;	});
						_progressDialog.Dismiss ();
						alert.Show ();
					}
				} else {
					AlertDialog.Builder alert = new AlertDialog.Builder(ctx);
					alert.SetTitle("Error de conexión");
					alert.SetMessage("Hay problemas con el servidor");
					alert.SetCancelable(false);
					alert.SetNeutralButton("Ok", delegate { return; });
					_progressDialog.Dismiss ();
					alert.Show();
				}
			}

			/// <summary>
			/// Builds the body with each value passed through EscapeDataString, so a password like
			/// "a&amp;b=1" is sent as "a%26b%3D1" and cannot split into extra fields; a null value
			/// becomes empty. Any exception, from the network, an HTTP error status or a body that
			/// is not JSON, ends in null.
			/// </summary>
			public JObject LoginFunction ()
			{
				JObject response = null;
				string url = new FromWhere ().DomainConnect () + "MobileApp/login";
				string parameters = "username="+System.Uri.EscapeDataString(username ?? "")+"&"+"password="+System.Uri.EscapeDataString(password ?? "");
				try{
					using (var client = new WebClient ()) {
						client.Headers [HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
						response = JObject.Parse (client.UploadString (url, parameters));
					}
				}catch(Exception){
					response = null;//no answer: the connection error is told, not a wrong password
				}

				return response;
			}

		}/**
		 * 
		 * Login Task
		 * 
		 * ****/
	}
}
