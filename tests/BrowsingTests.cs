using System.Collections.Generic;
using System.Linq;
using System.Threading;
using AndroidStandIn;
using Xunit;

namespace cyvelin.Tests
{
	public class BrowsingTests : PhoneTest
	{
		/// <summary>Guadalajara, its "all" tile, then a row of its first page (seed dates: 0 and 1 past, 2 in a few hours, 4 the jazz festival).</summary>
		static void OpenEvent (int row)
		{
			Phone.Item ("list", 0);
			Phone.Item ("gridview", 0);
			Phone.Item ("event_list", row);
		}

		[Theory]
		[InlineData (1, "eventActivity")]
		[InlineData (2, "SigninSignupActivity")]
		public void DrawerEntriesAndThePathExtraOpenTheirScreens (int entry, string screen)
		{
			// Signed out, drawer entry 2 reads Iniciar sesión; the signed-in test below expects Mi
			// perfil in the same place.
			Assert.Contains ("[2] TextView \"Iniciar sesión\"", Screen);
			Phone.Item ("left_drawer", entry);
			Assert.Equal (screen, Activity);
			Phone.Back ();
			// The path extra on BelverixApp is expected to open the same screen as the drawer
			// entry with that number.
			Phone.Start ("BelverixApp", new Dictionary<string, string> { ["path"] = entry.ToString () });
			Assert.Equal (screen, Activity);
		}

		[Fact]
		public void WithAUserTheDrawerOpensTheProfile ()
		{
			SignIn ();
			Assert.Contains ("[2] TextView \"Mi perfil\"", Screen);
			Phone.Item ("left_drawer", 2);
			Assert.Equal ("profileActivity", Activity);
		}

		[Fact]
		public void ACityShowsAllAndTheCategoriesOfItsEventsToComeUnderItsName ()
		{
			Phone.Item ("list", 0);
			var screen = Screen;
			Assert.Contains ("| Guadalajara ==", screen);
			Assert.Contains ("GridView#gridview (15 filas)", screen);
			Assert.Contains ("[0] ImageView <category_all>", screen);
			Assert.Contains ("[14] ImageView <category44>", screen);
			Assert.DoesNotContain ("<category41>", screen); // only a past event
			// Drawer entry 0 returns to the city list.
			Phone.Item ("left_drawer", 0);
			Assert.Contains ("| Ciudades ==", Screen);
		}

		[Fact]
		public void EventsComeTenAPageUntilAShortPageOverTheTiles ()
		{
			Phone.Item ("list", 0);
			Phone.Item ("gridview", 0);
			var screen = Screen;
			Assert.Contains ("ListView#event_list (10 filas)", screen);
			Assert.DoesNotContain ("#gridview", screen);
			// With the grid hidden under the list, asking for its item 11 throws
			// ArgumentException.
			Assert.Throws<System.ArgumentException> (() => Phone.Item ("gridview", 11));
			Assert.Contains ("[4] ImageView#eventimg <https://media.example/images/jazz-centro_crop.jpg> | TextView#EventTitle \"Festival de Jazz en el Centro\" | TextView#eventdayofweek \"jueves\" | TextView#eventdayofmonth \"14\" | TextView#eventmonth \"marzo\" | TextView#Eventtime \"20:00\"", screen);
			// Scrolling fetches page 2, which holds the remaining 4 of the city's 14 events; a
			// second scroll adds nothing, because a third page skips 20 and comes back empty.
			Phone.Scroll ("event_list");
			Assert.Contains ("ListView#event_list (14 filas)", Screen);
			Phone.Scroll ("event_list");
			Assert.Contains ("ListView#event_list (14 filas)", Screen);
			// Back removes the list and shows the same 15 tiles again, so tile 11 can be tapped.
			Phone.Back ();
			Assert.Contains ("GridView#gridview (15 filas)", Screen);
			Phone.Item ("gridview", 11);
			screen = Screen;
			// Tile 11 filters by a single category, and this city's data gives it 3 events.
			Assert.Contains ("ListView#event_list (3 filas)", screen);
			Assert.Contains ("\"Gran Concierto de Mariachi\"", screen);
			Assert.DoesNotContain ("\"Torneo Abierto de Ajedrez\"", screen);
			Phone.Back ();
			Assert.DoesNotContain ("event_list", Screen);
		}

		[Fact]
		public void AnEventShowsItsDetailAndBuyingAsksAVisitorToSignIn ()
		{
			OpenEvent (4);
			var screen = Screen;
			Assert.Contains ("TextView#eventTitleText \"Festival de Jazz en el Centro\"", screen);
			Assert.Contains ("TextView#eventFacebookValue \"1.5\"", screen);
			Assert.Contains ("TextView#eventFacebookLetter \"K\"", screen);
			// The detail shows counts as a short number with a unit letter, and the date in
			// 12-hour form with capitalised day and month; the list row for the same event used
			// 20:00 and lower case.
			Assert.Contains ("TextView \"Jueves 14 de Marzo del 2030 - 08:00 PM\"", screen);
			// The venue becomes a map link that uses the event's latitude and longitude for both
			// ll and q.
			Assert.Contains ("<a href='http://maps.google.com/?ll=20.6767,-103.3443&amp;q=20.6767,-103.3443' >Teatro Degollado - Guadalajara, Jalisco</a>", screen);
			Assert.Contains ("TextView \"$350.00\"", screen);
			Assert.Contains ("TextView \"Música\"", screen);
			Assert.Contains ("TextView \"Expos y Festivales\"", screen);
			Assert.Contains ("<p>Tres noches de jazz", screen);
			// This event sells through the app, so it shows the COMPRAR BOLETO button and no
			// external ticket link.
			Assert.DoesNotContain ("Comprar boletos</a>", screen);
			// Ver más expands the text and Ocultar folds it back, which brings the Ver más button
			// back.
			Phone.Tap ("Ver más");
			Phone.Tap ("Ocultar");
			Assert.Contains ("Button [Ver más]", Screen);
			// Without a signed-in user, buying leads to the welcome screen instead of the tickets
			// screen.
			Phone.Tap ("COMPRAR BOLETO");
			Assert.Equal ("SigninSignupActivity", Activity);
		}

		[Theory]
		[InlineData (6, "2.5", "M", "$450.00", "<a href='https://boletos.example/carrera-nocturna' >Comprar boletos</a>")]
		[InlineData (3, "210", "", "Gratis", null)]
		public void CountsPriceAndTicketLinkFollowTheEvent (int row, string facebook, string letter, string price, string link)
		{
			// Row 6 shows a count in millions with M, a price and an external ticket link; row 3
			// shows 210 whole with no letter, Gratis as its price, no link and a second count of
			// 0.
			OpenEvent (row);
			var screen = Screen;
			Assert.Contains ("TextView#eventFacebookValue \"" + facebook + "\"", screen);
			Assert.Contains ("TextView#eventFacebookLetter \"" + letter + "\"", screen);
			Assert.Contains ("TextView \"" + price + "\"", screen);
			// Neither event sells through the app, so the buy button is missing from both.
			Assert.DoesNotContain ("COMPRAR BOLETO", screen);
			if (link == null) {
				Assert.DoesNotContain ("Comprar boletos</a>", screen);
				Assert.Contains ("TextView#eventTwitterValue \"0\"", screen);
			} else
				Assert.Contains (link, screen);
		}

		[Fact]
		public void WithAUserBuyingOpensTheTicketsOfThatEvent ()
		{
			SignIn ();
			OpenEvent (4);
			// Signed in, the same button opens the tickets screen for the event it was tapped on.
			Phone.Tap ("COMPRAR BOLETO");
			Assert.Equal ("ticketsActivity", Activity);
			Assert.Contains ("TextView#eventName \"Festival de Jazz en el Centro\"", Screen);
		}

		[Fact]
		public void ShareHandsTheEventUrlToAnotherApp ()
		{
			OpenEvent (4);
			// The share menu item hands the event's web address, as text/plain, to another app,
			// and OtherApps records it.
			Phone.Menu ("menu_item_share");
			Assert.Contains ("compartir (text/plain): http://events.example/Events/-e5101", Phone.OtherApps);
		}

		[Fact]
		public void RemindersThatWouldBeInThePastAreRefused ()
		{
			OpenEvent (0);
			// Event 0 has already passed, so the reminder is refused before any time is picked.
			Phone.Tap ("Recuérdame de este evento");
			Assert.Equal ("Hora de recordatorio ya pasó", Dialog);
			Phone.Tap ("Volver");
			Phone.Back ();
			Phone.Item ("event_list", 2);
			Phone.Tap ("Recuérdame de este evento");
			// Row 2 starts within a few hours, so choosing 6 on the picker puts the reminder in
			// the past and saving is refused.
			Phone.Pick ("number_picker", 6);
			Phone.Tap ("btnsave");
			Assert.Equal ("La hora que seleccionaste ya pasó, por favor selecciona otra", Dialog);
			// Neither refusal may leave a notification behind.
			Assert.Empty (Phone.Notifications);
		}

		[Fact]
		public void RemindersOfTwoEventsComeBackAsNotificationsThatOpenTheirEvent ()
		{
			OpenEvent (2);
			Phone.Tap ("Recuérdame de este evento");
			// Saving without picking uses the picker's starting value, which the notification
			// later reports as 1 hour.
			Phone.Tap ("btnsave");
			Assert.Equal ("Recordatorio creado", Dialog);
			Phone.Tap ("Cerrar");
			Phone.Back ();
			Phone.Item ("event_list", 4);
			Phone.Tap ("Recuérdame de este evento");
			Phone.Pick ("number_picker", 2);
			Phone.Tap ("btnsave");
			Phone.Tap ("Cerrar");
			// Polls the notification count, read through Phone.Run, for up to 20 seconds (80 times
			// 250 ms); WaitIdle then lets the screen settle before it is read.
			for (int i = 0; i < 80 && Phone.Run (() => Phone.Notifications.Count) < 2; i++)
				Thread.Sleep (250);
			Phone.WaitIdle ();
			// Each notification names the hours chosen for its event: 1 for the first reminder, 2
			// for the second.
			Assert.Contains ("notificación 0: belverix - Faltan 1 hora(s) para el evento Caminata Solidaria", Screen);
			Assert.Contains ("notificación 1: belverix - Faltan 2 hora(s) para el evento Festival de Jazz en el Centro", Screen);
			Phone.TapNotification (0);
			// Tapping a notification opens its event's detail, and Up from there goes to the city
			// list.
			Assert.Equal ("EventDetailActivity", Activity);
			Assert.Contains ("TextView#eventTitleText \"Caminata Solidaria\"", Screen);
			Phone.Up ();
			Assert.Contains ("EventDetailActivity [↑] | Ciudades ==", Screen);
			Assert.Contains ("[0] TextView \"Guadalajara\"", Screen);
		}

		[Fact]
		public void WithoutNetworkAnEmptyListSaysSoAndRetryGoesBack ()
		{
			Phone.Item ("list", 0);
			Phone.NetworkUp = false;
			// The network goes off after the city is chosen, so the tiles have loaded and only the
			// event list fails.
			Phone.Item ("gridview", 0);
			Assert.Contains ("TextView#conexionmsj \"Sin acceso a internet, revisa tu conexión e intenta de nuevo.\"", Screen);
			Phone.Tap ("tryagain");
			// beneath it, the list's own check on creation had already put its message
			Assert.Contains ("TextView#conexionmsj \"Problemas con la red, inténtelo más tarde.\"", Screen);
			// Each retry with the network still off uncovers the screen below, ending at the
			// categories' own failure message.
			Phone.Tap ("tryagain");
			Assert.Contains ("TextView#conexionmsj \"No se pudieron cargar las categorías, revisa tu conexión e intenta de nuevo.\"", Screen);
			Phone.NetworkUp = true;
			Phone.Tap ("tryagain");
			// With the network back, the retry loads the content, and Back returns to the 15
			// tiles.
			Assert.Contains ("#linearLayout1", Screen);
			Phone.Back ();
			Assert.Contains ("GridView#gridview (15 filas)", Screen);
		}

		[Fact]
		public void AnEventThatCannotBeLoadedSaysSoAndTheAppGoesOn ()
		{
			Phone.Start ("EventDetailActivity", new Dictionary<string, string> { ["EventId"] = "1" }); // no such event
			Assert.Equal ("No se pudo cargar el evento, intenta de nuevo más tarde", Dialog);
			Phone.Tap ("Volver");
			// Once the dialog is gone, Up leaves the failed detail screen for the city list.
			Phone.Up ();
			Assert.Contains ("[0] TextView \"Guadalajara\"", Screen); // its tasks still run
		}
	}
}
