using System;
using System.Collections.Generic;
using System.Linq;
using Android.Widget;
using AndroidStandIn;
using Newtonsoft.Json;
using Xunit;

namespace cyvelin.Tests
{
	public class TicketTests : PhoneTest
	{
		/// <summary>
		/// Taps drawer entry 1 and then event 1. Signed in, this reaches the jazz festival's ticket
		/// screen; as a visitor, it reaches the sign-in screen.
		/// </summary>
		static void OpenJazzFestival ()
		{
			Phone.Item ("left_drawer", 1);
			Phone.Item ("event_list", 1);
		}

		/// <summary>
		/// Opens the picker dialog behind a field, sets it to the given index and confirms it.
		/// Picker values start at 0, so for months index i means month i + 1.
		/// </summary>
		static void Pick (string field, int index)
		{
			Phone.Tap (field);
			Phone.Pick ("numberpicker", index);
			Phone.Tap ("btnok");
		}

		/// <summary>
		/// With the defaults, month 11 is the last month of the 0..11 range and year 1 is next
		/// year, so the expiry lies in the future.
		/// </summary>
		static void FillCard (string number, int month = 11, int year = 1)
		{
			Phone.Type ("ownername", "Ana López");
			Phone.Type ("cardnumber", number);
			Pick ("month", month);
			Pick ("year", year);
			Phone.Type ("ccv", "123");
		}

		/// <summary>
		/// Reads the card type that the details fragment stored on its ticket model, inside
		/// Phone.Run.
		/// </summary>
		static string CardType => Phone.Run (() => ((buyticket_details_fragment)Phone.Current.FragmentManager.FindFragmentByTag (null)).tckModel.cardType);

		/// <summary>
		/// ToArray builds the array before the using block disposes the connection.
		/// </summary>
		static DbConnect.TicketTable [] StoredTickets ()
		{
			using (var db = new DbConnect.DbConnect ().InitilizeDb ())
				return db.Table<DbConnect.TicketTable> ().ToArray ();
		}

		[Fact]
		public void EventsWithTicketsListsTheSellingEventsAndOpensOne ()
		{
			SignIn ();
			Phone.Item ("left_drawer", 1);
			var screen = Screen;
			Assert.Equal ("eventActivity", Activity);
			// The list renders each row as its views joined by " | ", so this matches one whole
			// event row, including its date and button caption.
			Assert.Contains ("TextView#EventTitle \"Festival de Jazz en el Centro\" | TextView#EventPrice \"Jueves 14 de Marzo del 2030 - 08:00 PM\" | TextView#place \"Guadalajara\" | TextView#booknow \"Comprar Boletos\"", screen);
			Assert.Contains ("\"Ruta en Kayak por la Huasteca\"", screen);
			// This event is expected to be left out of the list.
			Assert.DoesNotContain ("Festival Gastronómico del Norte", screen);

			Phone.Item ("event_list", 1);
			Assert.Equal ("ticketsActivity", Activity);
			Assert.Contains ("TextView#eventName \"Festival de Jazz en el Centro\"", Screen);
		}

		[Fact]
		public void AVisitorIsSentToSignInFirst ()
		{
			OpenJazzFestival ();
			Assert.Equal ("SigninSignupActivity", Activity);
			// The sign-in screen is opened with reload set, and the ticket screen must not be on
			// the stack beneath it.
			Assert.True (Phone.Run (() => Phone.Current.Intent.GetBooleanExtra ("reload", false)));
			Assert.DoesNotContain (Phone.Stack, a => a is ticketsActivity);
		}

		[Fact]
		public void TheCardScreenShowsItsPickersAndDialogsAndCancelCloses ()
		{
			SignIn ();
			OpenJazzFestival ();
			Assert.Contains ("TextView#eventDate \"14/03/2030 20:00:00\"", Screen);

			Phone.Tap ("month");
			// Tapping the field opens the picker. Value 0 displays as 01, and btncancel closes it
			// without choosing a month.
			Assert.Contains ("NumberPicker#numberpicker = 01 (0..11)", Screen);
			Phone.Tap ("btncancel");
			Pick ("year", 12);
			// Year index i shows the current year plus i; here that is the current year plus 12.
			Assert.Contains ("TextView#year \"" + (DateTime.Now.Year + 12) + "\" (Año)", Screen);

			Phone.Menu ("action_help");
			Assert.Contains ("Para pagar con tarjeta", Screen);
			Phone.Tap ("closebtn");
			Phone.Tap ("acceptedcard");
			Assert.Contains ("Aceptamos VISA y MasterCard", Screen);
			Phone.Tap ("closebtn");
			// Both info dialogs close with closebtn, so no dialog may remain open.
			Assert.Empty (Phone.Dialogs);

			// backbtn leaves the card details for the ticket screen, and cancelbtn leaves that
			// screen for the events list.
			Phone.Tap ("backbtn");
			Assert.Equal ("ticketsActivity", Activity);
			Phone.Tap ("cancelbtn");
			Assert.Equal ("eventActivity", Activity);
		}

		[Theory]
		[InlineData ("4242424242424242", "VISA")]
		[InlineData ("5555555555554444", "MASTER")]
		public void AGoodCardPaysAndStoresTheTickets (string number, string type)
		{
			SignIn ();
			OpenJazzFestival ();
			FillCard (number);
			Assert.Equal (type, CardType);

			Phone.Tap ("paybtn");
			Assert.Contains ("¡Compra realizada!", Screen);
			using (var db = new DbConnect.DbConnect ().InitilizeDb ()) {
				var tickets = db.Table<DbConnect.TicketTable> ().ToList ();
				// The payment order id recorded on the ticket must start with ord_.
				Assert.Contains (tickets, t => t.eventName == "Festival de Jazz en el Centro" && t.conektaId.StartsWith ("ord_"));
				Assert.Equal ("Teatro Degollado", db.Get<DbConnect.EventTable> (101).venueName);
				// There must be as many event-ticket link rows as ticket rows.
				Assert.Equal (tickets.Count, db.Table<DbConnect.EventTicketTable> ().Count ());
			}
			Phone.Tap ("closebtn");
			Assert.Equal ("eventActivity", Activity);
		}

		[Fact]
		public void EmptyFieldsAreNamed ()
		{
			SignIn ();
			OpenJazzFestival ();
			Phone.Tap ("paybtn");
			// Each empty field adds one arrow-prefixed, tab-indented line in form order, and all
			// five lines appear in one dialog.
			Assert.Equal ("->\tIngresa nombre del tarjeta habiente\n->\tIngresa el numero de tarjeta\n->\tSelecciona el mes\n->\tSelecciona el año\n->\tIngresa el código de seguridad\n", Dialog);
		}

		public static IEnumerable<object []> Refusals ()
		{
			// Too short a number fails the number check, while a well-formed number of another
			// card type is refused by its type.
			yield return new object [] { "4242", 11, "El número de tarjeta no es válido" };
			yield return new object [] { "378282246310005", 11, "Solo aceptamos tarjetas VISA y MASTER" };
			// The year list starts at this year: a past month can be picked from February on.
			if (DateTime.UtcNow.Month > 1)
				yield return new object [] { "4242424242424242", DateTime.UtcNow.Month - 2, "->\tLa fecha de expiración es inválida\n" };
		}

		[Theory]
		[MemberData (nameof (Refusals))]
		public void ARefusedCardShowsWhyAndStoresNothing (string number, int month, string message)
		{
			SignIn ();
			OpenJazzFestival ();
			// Year index 0 is this year. With month index UtcNow.Month - 2 (for example 3 in May),
			// the chosen month is April, which has already passed.
			FillCard (number, month, 0);
			Phone.Tap ("paybtn");
			Assert.Equal (message, Dialog);
			Assert.Equal ("ticketsActivity", Activity);
			// A refusal keeps the user on the ticket screen and stores no ticket.
			Assert.Empty (StoredTickets ());
		}

		[Fact]
		public void OxxoShowsTheEventAndItsLines ()
		{
			SignIn ();
			// Opens the fragment on its own and hands it the event and line texts as named values.
			Phone.Show ("oxxo_fragment", new Dictionary<string, string> {
				["eventNameString"] = "Festival de Jazz en el Centro", ["eventDateString"] = "14/03/2030",
				["l1"] = "Boleto A", ["ticketdetail"] = "$2000", ["l2"] = "Único pago", ["paymentdetail"] = "$2000", ["total"] = "$2000.00"
			});
			var screen = Screen;
			foreach (var line in new [] { "#tickettxt \"Festival de Jazz en el Centro\"", "#eventdatetime \"14/03/2030\"", "#total \"Cantidad a pagar: $100.00\"",
				"#line1 \"Boleto A\"", "#ticketamounts \"$2000\"", "#line2 \"Único pago\"", "#paymentamounts \"$2000\"", "#totalamounts \"$2000.00\"" })
				Assert.Contains (line, screen);
		}

		[Fact]
		public void DepositShowsTheTicketAndResendsIt ()
		{
			SignIn ();
			OpenJazzFestival ();
			FillCard ("4242424242424242");
			Phone.Tap ("paybtn");
			Phone.Tap ("closebtn");
			// Takes the ticket that the purchase just stored and gives it known HTML, so the web
			// view can be matched by the ticket's id.
			var ticket = StoredTickets ().First ();
			ticket.html = "<p>Boleto " + ticket.id + "</p>";
			// The ticket reaches the fragment serialized as JSON.
			Phone.Show ("deposit_fragment", new Dictionary<string, string> { ["ticket"] = JsonConvert.SerializeObject (ticket) });
			Assert.Contains ("WebView#webview: <p>Boleto " + ticket.id + "</p>", Screen);

			Phone.Tap ("resentbtn");
			Phone.Type ("emailText", "ana@");
			Assert.Contains ("TextView#mssgTxtvw \"ingrese un correo valido.\"", Screen);
			Phone.Type ("emailText", "correo.mx");
			Assert.Contains ("TextView#mssgTxtvw \"\"", Screen);
			Phone.Tap ("done_button");
			// Only one toast exists at this point; the second resend adds another, which Last
			// checks.
			Assert.Equal ("Boleto reenviado a ana@correo.mx", Phone.Toasts.Single ());
			Phone.Tap ("resentbtn");
			Phone.Type ("emailText", "otro@correo.mx");
			Phone.Tap ("done_button");
			Assert.Equal ("Boleto reenviado a otro@correo.mx", Phone.Toasts.Last ());

			Phone.Tap ("cancelbtn");
			Assert.Equal ("eventActivity", Activity);
			// The most recent BelverixApp on the stack must have been started with path 1.
			Assert.Equal (1, Phone.Run (() => Phone.Stack.OfType<BelverixApp> ().Last ().Intent.GetIntExtra ("path", 0)));
		}

		[Fact]
		public void PaymentSpinnersAreFilledAndTheCardTypeIsNamed ()
		{
			// The month spinner holds 12 entries and the year spinner 11, starting at the current
			// UTC year. Index 11 shows 12, and index 10 shows the year plus 10.
			Phone.Show ("buyticket_payment_fragment", new Dictionary<string, string> ());
			Phone.Pick ("spmonth", 11);
			Phone.Pick ("spyear", 10);
			var screen = Screen;
			Assert.Contains ("Spinner#spmonth = 12", screen);
			Assert.Contains ("Spinner#spyear = " + (DateTime.UtcNow.Year + 10), screen);
			Assert.Equal (12, Phone.Run (() => ((Spinner)Phone.Find ("spmonth")).Adapter.Count));
			Assert.Equal (11, Phone.Run (() => ((Spinner)Phone.Find ("spyear")).Adapter.Count));

			Phone.Type ("cardnumber", "5555555555554444");
			// Typing a recognised number makes the fragment announce the detected type in an
			// alert.
			Assert.Equal ("MASTER", Dialog);
		}

		[Fact]
		public void TheBannerShowsItsImageUntilAcceptedAndNoImageForOtherBytes ()
		{
			// One temp file holds bytes decoded from the base64 text, and the other holds plain
			// text that is not an image.
			string png = System.IO.Path.GetTempFileName (), text = System.IO.Path.GetTempFileName ();
			System.IO.File.WriteAllBytes (png, Convert.FromBase64String ("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg=="));
			System.IO.File.WriteAllText (text, "no es una imagen");
			// The banner loads the bitmap from the given file path, and pressing Aceptar dismisses
			// it.
			Phone.Show ("publicitybanner", new Dictionary<string, string> { ["image"] = png });
			Assert.Contains ("ImageView#imageView1 <bitmap (70 bytes)>", Screen);
			Phone.Tap ("Aceptar");
			Assert.Empty (Phone.Dialogs);

			Phone.Show ("publicitybanner", new Dictionary<string, string> { ["image"] = text });
			// With bytes that are not an image, the image view stays empty, but the banner still
			// opens and closes.
			Assert.Contains ("ImageView#imageView1 <>", Screen);
			Phone.Tap ("Aceptar");
			Assert.Empty (Phone.Dialogs);
		}
	}
}
