using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using AndroidStandIn;
using Xunit;

namespace cyvelin.Tests
{
	public class AccountTests : PhoneTest
	{
		/// <summary>
		/// Casts the global context to the app class to reach getUser; a context of another type
		/// throws InvalidCastException.
		/// </summary>
		static Aplicacion App => (Aplicacion)Android.App.Application.Context;

		/// <summary>
		/// Opens the local database, reads the user row at primary key 1, where the signed-in user
		/// is expected, and disposes the connection before returning.
		/// </summary>
		static DbConnect.UserTable Row ()
		{
			using (var db = new DbConnect.DbConnect ().InitilizeDb ())
				return db.Get<DbConnect.UserTable> (1);
		}

		/// <summary>Fills the sign-up form from the drawer's sign-in entry and sends it.</summary>
		static void SignUp (string email, string user, string password, string confirm)
		{
			// Signed out, drawer entry 2 leads to the welcome screen, whose signin button opens
			// the sign-up form.
			Phone.Item ("left_drawer", 2);
			Phone.Tap ("signin");
			Phone.Type ("Email", email);
			Phone.Type ("nombreUsuario", user);
			Phone.Type ("userlogin_pass", password);
			Phone.Type ("userpass_comfirm", confirm);
			// All four fields are filled before the one tap, since the app checks them together
			// and reports every problem in a single dialog, as SignUpNamesEachProblem expects.
			Phone.Tap ("signinbutton");
		}

		static void OpenStepTwo ()
		{
			// Signed in, drawer entry 2 opens the profile rather than the welcome screen, and
			// nextstep moves on to step two of the profile form.
			SignIn ();
			Phone.Item ("left_drawer", 2);
			Phone.Tap ("nextstep");
		}

		// Step two moves on from a plain thread that the phone does not count as work.
		static void AwaitStepThree () => Assert.True (SpinWait.SpinUntil (() => Screen.Contains ("Elige tus intereses"), 5000));

		[Fact]
		public void WelcomeOffersLoginSignUpAndALinkThatCloses ()
		{
			// Each form is left with Back so that the next tap finds the welcome screen's own
			// buttons again.
			Phone.Item ("left_drawer", 2);
			Assert.Equal ("SigninSignupActivity", Activity);
			Phone.Tap ("btnlogin");
			Assert.Contains ("#lostpassword", Screen);
			Phone.Back ();
			Phone.Tap ("signin");
			Assert.Contains ("#userpass_comfirm", Screen);
			Phone.Back ();
			// The anonymous link closes the welcome screen outright: it is gone from the stack,
			// not just covered by the main screen.
			Phone.Tap ("anoynmous");
			Assert.Equal ("BelverixApp", Activity);
			Assert.DoesNotContain (Phone.Stack, a => a is SigninSignupActivity);
		}

		[Fact]
		public void SignInStoresTheUserAndReloadsWithTheSignedInDrawerAndTheNextLaunchKeepsIt ()
		{
			SignIn ();
			Assert.Equal ("BelverixApp", Activity);
			Assert.DoesNotContain (Phone.Stack, a => a is SigninSignupActivity);
			Assert.Contains ("Mi perfil", Screen);
			var row = Row ();
			Assert.Equal (new object [] { 7, "usuario01", "Ana", "López", "525512345678" },
				new object [] { row.UserId, row.Username, row.firstName, row.lastName, row.cellPhone });
			Assert.DoesNotContain ("clave1234", row.Password); // only a salted hash of it
			Assert.Equal ("usuario01", App.getUser ().Username);

			// Boot, Launch and WaitIdle repeat the cold start that Program.Main performs; the
			// signed-in drawer and user 7 are expected to survive it.
			Phone.Boot (typeof (Aplicacion).Assembly);
			Phone.Launch ();
			Phone.WaitIdle ();
			Assert.Equal ("BelverixApp", Activity);
			Assert.Contains ("Mi perfil", Screen);
			Assert.Equal (7, App.getUser ().UserId);
		}

		[Theory]
		[InlineData ("", "", true, "los campos deben estar llenados")]
		[InlineData ("usuario01", "mala1234", true, "Tu usuario/correo electrónico o contraseña son incorrectos")]
		[InlineData ("usuario01", "clave1234", false, "Hay problemas con el servidor")]
		public void SignInRefusesEmptyFieldsAWrongPasswordAndNoAnswer (string user, string password, bool network, string message)
		{
			Phone.NetworkUp = network;
			SignIn (user, password);
			Assert.Equal (message, Dialog);
			Assert.Equal ("SigninSignupActivity", Activity);
			Assert.Null (App.getUser ());
		}

		[Fact]
		public void ForgottenPasswordOpensTheBrowserAtTheDomain ()
		{
			Phone.Item ("left_drawer", 2);
			Phone.Tap ("btnlogin");
			Phone.Tap ("lostpassword");
			// OtherApps records each hand-off to another app as text; the browser entry is
			// DomainConnect's base address followed directly by Account/ForgotPassword.
			Assert.Contains ("navegador: " + new FromWhere ().DomainConnect () + "Account/ForgotPassword", Phone.OtherApps);
		}

		[Fact]
		public void SignUpRegistersOnTheServerStoresTheUserSignsInAndAsksForThePhone ()
		{
			string name = "nuevo" + DateTime.UtcNow.Ticks % 1000000000;
			SignUp (name + "@correo.mx", name, "clave5678", "clave5678");
			Assert.Equal ("profileActivity", Activity);
			Assert.Contains ("#cellnumber", Screen);
			Assert.DoesNotContain (Phone.Stack, a => a is SigninSignupActivity);
			var row = Row ();
			Assert.Equal ((name, name + "@correo.mx"), (row.Username, row.Email));
			Assert.DoesNotContain ("clave5678", row.Password);
			Assert.True (row.UserId > 8);
			Assert.Equal (row.UserId, App.getUser ().UserId);

			// Back from the phone step lands on the main screen, already showing the signed-in
			// drawer.
			Phone.Back ();
			Assert.Equal ("BelverixApp", Activity);
			Assert.Contains ("Mi perfil", Screen);
		}

		[Theory]
		[InlineData ("", "", "", "", "-> El correo no puede ser vacío|-> El usuario no puede ser vacío|-> La contraseña no puede estar vacía|-> Confirmar contraseña no puede estar vacía")]
		[InlineData ("malo", "corto", "corta", "otra", "-> Tu correo no es valido|-> Usuario invalido, minimo 8 caracteres|-> Contraseña inválida 8 caracteres|-> Las contraseñas no coinciden")]
		[InlineData ("usuario01@correo.mx", "usuario01", "clave1234", "clave1234", "El correo ya está registrado|-> El usuario ya existe")]
		public void SignUpNamesEachProblem (string email, string user, string password, string confirm, string problems)
		{
			SignUp (email, user, password, confirm);
			Assert.All (problems.Split ('|'), p => Assert.Contains (p, Dialog));
			Assert.Equal ("SigninSignupActivity", Activity);
		}

		[Fact]
		public void ProfileStepsStoreStepTwoAndStepThreeFinishesOnceItsCallGoesThrough ()
		{
			// a phone set to German writes dates with dots: the birthdate must be stored all the same
			var language = System.Globalization.CultureInfo.DefaultThreadCurrentCulture;
			// DefaultThreadCurrentCulture applies to threads that have not set a culture of their
			// own, so dates such as 15 February 1990 are formatted there as 15.02.1990.
			System.Globalization.CultureInfo.DefaultThreadCurrentCulture = new System.Globalization.CultureInfo ("de-DE");
			try {
				StepTwoAndThree ();
			} finally {
				// Restored in finally so that a failing assertion does not leave later tests in
				// the German culture.
				System.Globalization.CultureInfo.DefaultThreadCurrentCulture = language;
			}
		}

		static void StepTwoAndThree ()
		{
			OpenStepTwo ();
			Phone.Type ("fullname", "Ana María");
			Phone.Tap ("city");
			// The city picker offers three entries, 0 to 2; index 1 is the one later expected to
			// read Monterrey.
			Assert.Contains ("(0..2)", Screen);
			Phone.Pick ("numberPicker", 1);
			Phone.Tap ("Aceptar");
			Phone.Tap ("gender");
			Phone.Pick ("numberPicker", 1);
			Phone.Tap ("Aceptar");
			Phone.Tap ("birthdate");
			// Day, month and year each have their own picker; Aceptar stays enabled only for a
			// date that exists and is not in the future.
			Phone.Pick ("day", 15);
			Phone.Pick ("month", 2);
			Phone.Pick ("year", 1990);
			Phone.Tap ("Aceptar");
			Assert.Contains ("\"Monterrey\"", Screen);
			Phone.Tap ("stepthree");
			AwaitStepThree ();
			// Read only once step three shows; the birthdate must come back as 15 February 1990
			// even though the German culture was in force.
			var row = Row ();
			Assert.Equal (("Ana María", "Mujer", "Monterrey", new DateTime (1990, 2, 15)), (row.firstName, row.Gender, row.City, row.Birthdate));

			// Tapping rows 0 and 10 marks two interests, which the screen shows with [x] before
			// their names.
			Phone.Item ("list", 0);
			Phone.Item ("list", 10);
			Assert.Contains ("[x] Arte y Cultura", Screen);
			Assert.Contains ("[x] Música", Screen);
			// With the network off, Terminar fails and the profile stays open; after Volver
			// dismisses the dialog, the same tap with the network back closes the profile and
			// returns to the main screen.
			Phone.NetworkUp = false;
			Phone.Tap ("Terminar");
			Assert.Equal ("Nose pudo enviar la informacion intenta de nuevo mas tarde", Dialog);
			Phone.Tap ("Volver");
			Phone.NetworkUp = true;
			Phone.Tap ("Terminar");
			Assert.Equal ("BelverixApp", Activity);
			Assert.DoesNotContain (Phone.Stack, a => a is profileActivity);
		}

		[Fact]
		public void StepTwoWithEmptyFieldsAsksAndGoesOnWithoutStoring ()
		{
			OpenStepTwo ();
			Phone.Type ("fullname", "Otra");
			Phone.Tap ("stepthree");
			// City, gender and birthdate were left empty, which triggers the question; accepting
			// goes on without saving, so the first name keeps its sign-in value rather than the
			// typed one.
			Assert.Equal ("Algunos campos no han sido llenados, ¿Deseas continuar?", Dialog);
			Phone.Tap ("Aceptar");
			AwaitStepThree ();
			Assert.Equal ("Ana", Row ().firstName);
		}

		[Theory]
		[InlineData (31, 2)]  // 31 de febrero no existe
		[InlineData (31, 12)] // el último día de este año aún no llega
		public void BirthdateCannotBeSetWhenItDoesNotExistOrIsInTheFuture (int day, int month)
		{
			OpenStepTwo ();
			Phone.Tap ("birthdate");
			Phone.Pick ("day", day);
			Phone.Pick ("month", month);
			// No year is picked, so the date is judged in whatever year the dialog starts on; the
			// disabled button appears in the screen text as [Aceptar (desactivado)].
			Assert.Contains ("[Aceptar (desactivado)]", Screen);
		}

		[Fact]
		public void PhoneCheckSendsTheCodeByTextAndTheRightCodeStoresThePhone ()
		{
			// This account is expected to have no phone number, so sign-in leaves the profile's
			// phone step beneath the main screen, and Back uncovers it.
			SignIn ("sinnumero");
			Assert.Equal ("BelverixApp", Activity);
			Phone.Back ();
			Assert.Equal ("profileActivity", Activity);
			Phone.Type ("firstname", "Luis");
			Phone.Type ("lastname", "Ruiz");
			Phone.Tap ("countrycode");
			// Index 1 of the country picker is MEX (+52), so the SMS goes to 52 followed by the
			// ten digits: 523312345678.
			Phone.Pick ("np", 1);
			Phone.Tap ("done_button");
			Phone.Type ("cellnumber", "3312345678");
			var console = Console.Out;
			var sms = new StringWriter ();
			Console.SetOut (sms);
			try { Phone.Tap ("nextbtn"); } finally { Console.SetOut (console); }
			// If the pattern finds no five-digit code, Groups[1].Value is empty and the next
			// assertion fails.
			string code = Regex.Match (sms.ToString (), @"SMS to 523312345678: tu codigo es (\d{5})").Groups [1].Value;
			Assert.NotEqual ("", code);
			Assert.Contains ("Te enviamos un código por SMS al +52 3312345678", Screen);

			// 0000 has four digits, so it can never equal the five-digit code that was sent.
			Phone.Type ("codigosms", "0000");
			Phone.Tap ("finish");
			Assert.Equal ("El código no coincide, revisa el mensaje e inténtalo de nuevo", Dialog);
			Phone.Tap ("Volver");
			// Cleared first, because Type appends to what the field already holds, as the
			// last-name check in the next test shows.
			Phone.Clear ("codigosms");
			Phone.Type ("codigosms", code);
			Phone.Tap ("finish");
			Assert.DoesNotContain (Phone.Stack, a => a is profileActivity);
			var row = Row ();
			// The stored phone joins the country code and the number: 52 and 3312345678 give
			// 523312345678.
			Assert.Equal (("Luis", "Ruiz", "523312345678"), (row.firstName, row.lastName, row.cellPhone));
			Assert.Equal ("523312345678", App.getUser ().cellPhone);
		}

		[Fact]
		public void PhoneStepStartsFromTheUserTakesLettersOnlyAndOffersUsaAndMex ()
		{
			SignIn ();
			// Opened directly with an extra, the phone step fills in the signed-in user; the
			// stored 525512345678 is shown split into (+52) and 5512345678.
			Phone.Start ("profileActivity", new System.Collections.Generic.Dictionary<string, string> { ["gt"] = "3" });
			var screen = Screen;
			Assert.Contains ("#firstname \"Ana\"", screen);
			Assert.Contains ("#lastname \"López\"", screen);
			Assert.Contains ("#countrycode \"(+52)\"", screen);
			Assert.Contains ("#cellnumber \"5512345678\"", screen);
			// Typing appends to the existing last name and drops the digit, so " 2da" adds only "
			// da".
			Phone.Type ("lastname", " 2da");
			Assert.Contains ("#lastname \"López da\"", Screen);
			Phone.Tap ("countrycode");
			// The country picker offers two entries, USA (+01) at index 0 and MEX (+52) at index
			// 1; once one is chosen, the field shows the country name before the code.
			Assert.Contains ("#np = USA (+01) (0..1)", Screen);
			Phone.Pick ("np", 1);
			Phone.Tap ("done_button");
			Assert.Contains ("#countrycode \"MEX (+52)\"", Screen);
		}

		[Theory]
		[InlineData ("", "", false, "", "-> Por favor introduzca su nombre.\n-> Por favor introduzca sus apellidos.\n-> Por favor selecciona el país.\n-> Introduce tu numero de celular.\n")]
		[InlineData ("Luis", "Ruiz", true, "33123", "-> Introduce los diez digitos de tu numero de celular.\n")]
		public void PhoneStepNamesMissingFieldsAndAShortNumber (string first, string last, bool country, string number, string message)
		{
			// Back reaches the phone step, which this phone-less account leaves below the main
			// screen.
			SignIn ("sinnumero");
			Phone.Back ();
			Phone.Type ("firstname", first);
			Phone.Type ("lastname", last);
			// Tapping done_button without picking accepts the picker's starting entry, which is
			// enough to clear the country problem.
			if (country) {
				Phone.Tap ("countrycode");
				Phone.Tap ("done_button");
			}
			Phone.Type ("cellnumber", number);
			Phone.Tap ("nextbtn");
			// The dialog must match exactly: each problem on its own line, starting with -> and
			// ending in a newline, in the order name, last names, country, number.
			Assert.Equal (message, Dialog);
			// No code field appears, so the SMS step never began.
			Assert.DoesNotContain ("#codigosms", Screen);
		}
	}
}
