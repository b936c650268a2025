using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using Backend;
using Newtonsoft.Json.Linq;
using Xunit;

namespace cyvelin.Tests
{
	public class ServerFixture : IDisposable
	{
		public const string Prefix = "http://localhost:5091/";
		readonly BackendServer server = BackendServer.Start (Prefix);
		public void Dispose () => server.Dispose ();
	}

	public class ServerTests : IClassFixture<ServerFixture>
	{
		static readonly HttpClient http = new HttpClient ();

		static JToken Send (string path, HttpContent body = null) =>
			JToken.Parse ((body == null ? http.GetAsync (ServerFixture.Prefix + path) : http.PostAsync (ServerFixture.Prefix + path, body)).Result.Content.ReadAsStringAsync ().Result);

		static JToken Form (string path, string form) => Send (path, new StringContent (form, Encoding.UTF8, "application/x-www-form-urlencoded"));

		static JToken Json (string path, object body) => Send (path, new StringContent (JToken.FromObject (body).ToString (), Encoding.UTF8, "application/json"));

		static JToken Pay (int eventId, int userId, string card = "VISA", string token = "tok_abc1234") =>
			Json ("api/Pay/payEvent", new { eventDetailId = eventId, userId, cardType = card, buyerName = "Ana López", cardToken = token });

		[Theory]
		[InlineData ("CityId=1&page=1", 10)]
		[InlineData ("CityId=1&CatId=-1&page=2", 4)]
		[InlineData ("CityId=1&page=3", 0)]
		[InlineData ("CityId=1&CatId=39&page=1", 3)]
		public void EventListPagesTenSortedByDateAndFiltersByCategory (string query, int count)
		{
			var dates = Send ("MobileApp/EventList?" + query).Select (e => (DateTime)e ["EventDateTime"]).ToList ();
			Assert.Equal (count, dates.Count);
			Assert.Equal (dates.OrderBy (d => d), dates);
		}

		[Theory]
		[InlineData (1, "29 30 31 32 33 34 35 36 37 38 39 40 41 42 44")]
		[InlineData (3, "")]
		public void CategoriesByCityAreThoseWithEvents (int city, string ids)
		{
			var cats = (JObject)Send ("MobileApp/CurrentEventCategoriesByCity?CityId=" + city);
			Assert.Equal (ids, string.Join (" ", cats.Properties ().Select (p => p.Name)));
		}

		[Theory]
		[InlineData ("usuario01", "clave1234", true)]
		[InlineData ("USUARIO01%40correo.mx", "clave1234", true)]
		[InlineData ("usuario01", "otra1234", false)]
		public void LoginTakesUsernameOrEmail (string user, string password, bool ok)
		{
			var answer = Form ("MobileApp/login", "username=" + user + "&password=" + password);
			Assert.Equal (ok, (bool)answer ["success"]);
			if (ok)
				Assert.Equal ("525512345678", (string)answer ["userInfo"] ["telephone"]);
		}

		[Fact]
		public void RegisterStoresAUniqueUser ()
		{
			Assert.False ((bool)Form ("MobileApp/IsUniqueUser", "username=Usuario01") ["success"]);
			Assert.False ((bool)Form ("MobileApp/IsUniqueEmail", "email=SINNUMERO%40correo.mx") ["success"]);
			Assert.True ((bool)Form ("MobileApp/IsUniqueUser", "username=registro01") ["success"]);

			var reg = Form ("MobileApp/Register", "username=registro01&email=registro01%40correo.mx&password=clave5678");
			Assert.True ((int)reg ["user_id"] > 8);
			Assert.Equal ((int)reg ["user_id"], (int)Form ("MobileApp/login", "username=registro01&password=clave5678") ["userInfo"] ["userId"]);
			Assert.Equal (0, (int)Form ("MobileApp/Register", "username=registro01&email=otro%40correo.mx&password=x1") ["user_id"]);
		}

		[Fact]
		public void PaymentStoresTicketAndAnswersAllTicketsOfTheUser ()
		{
			int user = (int)Form ("MobileApp/Register", "username=comprador1&email=comprador1%40correo.mx&password=clave1234") ["user_id"];
			Pay (101, user);
			var tickets = Pay (114, user, "MASTER") ["tickets"];
			Assert.Equal (new[] { 101, 114 }, tickets.Select (t => (int)t ["eventDetail"] [0] ["eventDetailId"]));
			Assert.Equal ("1 x Boleto General $350.00", (string)tickets [0] ["priceDetails"]);
			Assert.Equal ("1234", (string)tickets [1] ["tc"]);
		}

		[Theory]
		[InlineData (101, "AMEX", "tok_abc1234")]
		[InlineData (112, "VISA", "tok_abc1234")]
		[InlineData (102, "VISA", "tok_abc1234")]
		[InlineData (101, "VISA", "abc1234")]
		public void PaymentRefusesWithReason (int eventId, string card, string token)
		{
			var answer = Pay (eventId, 7, card, token);
			Assert.False ((bool)answer ["success"]);
			Assert.NotEmpty ((string)answer ["Result"] ["MessageToPurchaser"]);
		}

		[Fact]
		public void ForwardEmailChecksTicketOwner ()
		{
			string order = (string)Pay (105, 7) ["tickets"].Last () ["conektaId"];
			Func<int, bool> forward = user => (bool)Json ("api/pay/ForwardEmail", new { email = "a@correo.mx", urbozToken = "t", conektaId = order, userId = user }) ["success"];
			Assert.True (forward (7));
			Assert.False (forward (8));
		}

		[Theory]
		[InlineData ("&to=525512345678&text=tu%20codigo%20es%201234", "1", "0")]
		[InlineData ("&to=525512345678", "0", "2")]
		public void SmsGatewayAnswersMessageStatus (string query, string count, string status)
		{
			var answer = Send ("sms/json?api_key=k&api_secret=s&from=10000000000" + query);
			Assert.Equal (count, (string)answer ["message-count"]);
			Assert.Equal (status, (string)answer ["messages"] [0] ["status"]);
		}
	}
}
