/*
 * Sign-up screen. The button starts RegisterTask with the four field views themselves. In the
 * background it first lists any blank fields. Once all are filled it checks the email format and
 * server uniqueness, the username format and uniqueness, the password format and the confirmation,
 * collecting every failure message. Only with no messages does it register, then saves the user as
 * local row 1. The outcome travels to the UI thread in an alert object. There it either shows an
 * error dialog or finishes the activity, restarting BelverixApp when the "reload" extra is true.
 */
using System;
using System.Net;
using Android.Net;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace cyvelin
{
	public class register_fragment : Fragment
	{
		/// <summary>
		/// Shared by every RegisterTask. It is created in OnPreExecute and dismissed in both
		/// branches of OnPostExecute.
		/// </summary>
		public static ProgressDialog _progressDialog;
		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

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
			var view = inflater.Inflate(Resource.Layout.fragment_register, container, false);
			var email = view.FindViewById<TextView> (Resource.Id.Email);
			var username = view.FindViewById<TextView> (Resource.Id.nombreUsuario);
			var password = view.FindViewById<TextView> (Resource.Id.userlogin_pass);
			var confirmpassword = view.FindViewById<TextView> (Resource.Id.userpass_comfirm);


			var signinbutton = view.FindViewById<Button> (Resource.Id.signinbutton);
			signinbutton.Click += delegate {
				// The views are passed rather than their texts, so the values used are those
				// present when DoInBackground reads them.
				RegisterTask rt = new RegisterTask(Activity,FragmentManager,email,username,password,confirmpassword);
				rt.Execute("");
			};

			return view;
		}
		public class RegisterTask:AsyncTask
		{
			Android.App.Activity ctx;
			/// <summary>
			/// Carries the title, message and RValue flag from DoInBackground to OnPostExecute; it
			/// is created fresh at the start of each run.
			/// </summary>
			alert alliswell;
			FragmentManager FM;
			TextView Email;
			TextView Username;
			TextView Password ;
			TextView Confirmpassword;
			string response;
			public RegisterTask(Android.App.Activity _ctx,FragmentManager _fm,TextView email,TextView username,TextView password,TextView confirmpassword)
			{
				ctx = _ctx;
				FM = _fm;
				Email = email;
				Username = username;
				Password = password;
				Confirmpassword = confirmpassword;
			}

			protected override void OnPreExecute()
			{
				base.OnPreExecute ();

				_progressDialog = ProgressDialog.Show(ctx, "", "Registrando");
			}
			protected override void OnCancelled()
			{
				base.OnCancelled ();


			}
			protected override  Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
			{
				alliswell = new alert ();
				string errors = "";
				// Format and server checks run only when all four fields are filled; otherwise the
				// else branch reports just the blank ones.
				if(Email.Text!="" && Username.Text!="" && Password.Text!="" && Confirmpassword.Text!="")
				{
					/**We check for validations here**/
					if(IsValidEmail(Email.Text))
					{
						// The server is asked only when the format passed. A network failure adds
						// a message instead of stopping, so the remaining checks still run.
						BelverixRestResult resp = IsUniqueEmail(Email.Text);
						if(resp.success)
						{
							// message holds the server's JSON text; a JsonResult with success
							// false means the email is taken, and its own message is shown.
							JsonResult Jresp = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonResult>(resp.message);
							if(Jresp.success==false)//if failed, we append message
							{
								errors = errors+ Jresp.message+"\n\r";
							}
						}else
						errors+="-> No se pudo validar el correo, Error en la red\n\r";
					}else//append error if e mail is invalid
						errors+="-> Tu correo no es valido\n\r";
					/** If username is Alphanumeric **/
					if(new System.Text.RegularExpressions.Regex(@"^(?=.{8,20}$)(?![_.])(?!.*[_.]{2})[a-zA-Z0-9._]+(?<![_.])$").IsMatch(Username.Text))
					{
						// Reached only when the username matched the pattern above: 8 to 20
						// letters, digits, dots or underscores, not starting or ending with a dot
						// or underscore and never two in a row. For example "ana.perez1" passes
						// and "ana..perez" fails.
						BelverixRestResult  resp = CheckUniqueUser(Username.Text);
						if(resp.success)
						{
							JsonResult Jresp = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonResult>(resp.message);
							if(Jresp.success==false)//if failed, we append message
								errors = errors+ "-> "+Jresp.message+"\n\r"; 
						}else
						errors+="-> No se pudo validar el usuario, Error en la red\n\r";
					}else
						errors+="-> Usuario invalido, minimo 8 caracteres, solo acepta alfa numérico y sin espacios\n\r";
					//Validations for password
					//minimum 8 characters
					//require at least one letter and one number
					if(!new System.Text.RegularExpressions.Regex(@"^(?=.*[A-Za-z])(?=.*\d)[A-Za-z\d]{8,}$").IsMatch(Password.Text))
						errors+="-> Contraseña inválida 8 caracteres al menos 1 letra y 1 numero\n\r";
					// The password pattern just above accepts only letters and digits, at least 8,
					// with at least one of each. "abc12345" passes; "abcdefgh" and "abc-1234"
					// fail. The confirmation must then match exactly, case included.
					if(Confirmpassword.Text!=Password.Text)
						errors+="-> Las contraseñas no coinciden\n\r";
					
					// An empty errors string is the only gate to the actual registration call.
					if(errors=="")
					{
						// Register takes username before email, matching its parameter order.
						BelverixRestResult response = Register(Username.Text, Email.Text, Password.Text);
						if (response.success) {
							JsonResult jresponse = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonResult>(response.message);
							if (jresponse.success) {
							DbConnect.DbConnect db = new DbConnect.DbConnect ();
							using (var dbconn = db.InitilizeDb ()) {
								DbConnect.UserTable user = new DbConnect.UserTable ();
								// Fixed Id 1 overwrites any previously stored user; UserId comes
								// from the server's reply.
								user.Id = 1;
								user.Email = Email.Text;
								user.Username =Username.Text;
								user.Password = DbConnect.UserTable.HashPassword (Password.Text);
								user.UserId = jresponse.user_id;
								dbconn.InsertOrReplace (user);
							}
							// RValue true is the only case in which OnPostExecute closes the
							// activity.
							alliswell.RValue = true;
							}else//the server refused the registration: we tell why
							{
								// A refusal from the server shows the server's own message.
								alliswell.Title = "Error";
								alliswell.Message = jresponse.message;
								alliswell.RValue = false;
							}
						}else
						{
							alliswell.Title = "Error de conexion";
							alliswell.Message = "Ocurrio un error al intentar obtener la información del servidor, revisa si hay internet e intentalo de nuevo";
							alliswell.RValue=false;
						}
					}else//we have errors to report
					{
						alliswell.Title ="Error";
						// Joins the header with every collected message, one per line.
						alliswell.Message = "Uno o mas campos obligatorios no fueron correctamente llenados: \n\r"+errors;
						alliswell.RValue = false;
					}
				}else//lets first complain about blank fields
				{
					if(Email.Text=="")
						errors+="-> El correo no puede ser vacío\n\r";
					if(Username.Text=="")
						errors+="-> El usuario no puede ser vacío\n\r";
					if(Password.Text=="")
						errors+="-> La contraseña no puede estar vacía\n\r";
					if(Confirmpassword.Text=="")
						errors+="-> Confirmar contraseña no puede estar vacía\n\r";

					// Lists only the blank fields; format problems surface on a later attempt once
					// all are filled.
					alliswell.Title = "Campos necesarios";
					alliswell.Message = errors;
					alliswell.RValue = false;

				}
				return true;
				
			}
			protected override void OnPostExecute(Java.Lang.Object result)
			{
				base.OnPostExecute (result);
				// A false RValue keeps the user on the form with a dialog; otherwise the dialog is
				// dismissed and the activity is left.
				if(alliswell.RValue==false)
				{
					AlertDialog.Builder alert = new AlertDialog.Builder (ctx);
					alert.SetTitle (alliswell.Title);
					alert.SetMessage (alliswell.Message);
					alert.SetCancelable (false);
					alert.SetNeutralButton ("Volver", delegate {	return;	});
					_progressDialog.Dismiss ();
					alert.Show ();
				}else{
					_progressDialog.Dismiss ();
					if (ctx.Intent.GetBooleanExtra ("reload", false)) {

						ctx.StartActivity (typeof(BelverixApp));
						ctx.Finish ();
					} else {
						ctx.Finish ();
					}
				}
			}
			public bool IsValidEmail(string email)
			{
				return System.Text.RegularExpressions.Regex.IsMatch(email, @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
			}
			public BelverixRestResult Register(string username,string email,string password)
			{
				BelverixRestResult response = null;
				string url = new FromWhere ().DomainConnect () + "MobileApp/Register";
				string parameters = "username="+System.Uri.EscapeDataString(username ?? "")+"&"+"email="+System.Uri.EscapeDataString(email ?? "")+"&"+"password="+System.Uri.EscapeDataString(password ?? "");
				try{
					using (var client = new WebClient ()) {
						client.Headers [HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
						// Parsing twice accepts both reply shapes. A body that is a quoted string
						// such as "\"{...}\"" first yields the inner text, which the second parse
						// turns into an object. A plain object body is parsed, printed and parsed
						// again unchanged. Either way message ends up as JSON text.
						object valRes = JsonConvert.DeserializeObject(JsonConvert.DeserializeObject(client.UploadString(url,parameters)).ToString());
						response =  new BelverixRestResult{success = true,message=valRes.ToString()};
					}
				}catch(Exception ){
					// Any exception becomes success false, which the caller reports as a
					// connection problem rather than a refusal.
					response = new BelverixRestResult{success = false, message="Error al intentar obtener la información del servidor", debug = "error"};
				}

				return response;
			}
			/// <summary>
			/// Same request and double-parse pattern as Register, sent to IsUniqueUser with only
			/// the username.
			/// </summary>
			public BelverixRestResult CheckUniqueUser(string username)
			{
				BelverixRestResult response = null;
				string url = new FromWhere ().DomainConnect () + "MobileApp/IsUniqueUser";
				string parameters = "username="+System.Uri.EscapeDataString(username ?? "");
				try{
					using (var client = new WebClient ()) {
						client.Headers [HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
						object valRes = JsonConvert.DeserializeObject(JsonConvert.DeserializeObject(client.UploadString(url,parameters)).ToString());
						response =  new BelverixRestResult{success = true,message=valRes.ToString()};
					}
				}catch(Exception e){
					response = new BelverixRestResult{success = false, message="Error al intentar obtener la información del servidor", debug = "error"};
				}

				return response;
			}
			/// <summary>
			/// Same pattern sent to IsUniqueEmail with only the email; the caller reads success
			/// from the parsed message.
			/// </summary>
			public BelverixRestResult IsUniqueEmail(string email)
			{
				BelverixRestResult response = null;
				string url = new FromWhere ().DomainConnect () + "MobileApp/IsUniqueEmail";
				string parameters = "email="+System.Uri.EscapeDataString(email ?? "");
				try{
					using (var client = new WebClient ()) {
						client.Headers [HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
						object valRes = JsonConvert.DeserializeObject(JsonConvert.DeserializeObject(client.UploadString(url,parameters)).ToString());
						response =  new BelverixRestResult{success = true,message=valRes.ToString()};
					}
				}catch(Exception e){
					response = new BelverixRestResult{success = false, message="Error al intentar obtener la información del servidor", debug = "error"};
				}

				return response;
			}

		}/***
		 * 
		 * REGISTER TASK
		 * 
		 * **/
	}
}
