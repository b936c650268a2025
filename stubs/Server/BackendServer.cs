// Stands in for the app's backend (the MobileApp/ and api/Pay/ requests sent to the `domain` setting)
// and for the SMS gateway (sms/json): every answer is computed from in-memory state seeded from seed.json.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Backend
{
	public class BackendServer
	{
		const string Iso = "yyyy-MM-ddTHH:mm:ss";
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

		readonly object gate = new object ();
		readonly HttpListener listener = new HttpListener ();
		readonly Dictionary<int, JArray> tickets = new Dictionary<int, JArray> ();
		string root;
		JArray cities, users;
		JObject categories;
		List<JObject> events;
		int lastTicket = 1000;

		public static BackendServer Start (string prefix)
		{
			var server = new BackendServer { root = new Uri (prefix).AbsolutePath };
			server.Load ();
			server.listener.Prefixes.Add (prefix);
			server.listener.Start ();
			new Thread (server.Accept) { IsBackground = true }.Start ();
			return server;
		}

		public static bool IsListening (string prefix)
		{
			var uri = new Uri (prefix);
			try {
				using (var client = new TcpClient ())
					return client.ConnectAsync (uri.Host, uri.Port).Wait (1000) && client.Connected;
			} catch (Exception) {
				return false;
			}
		}

		void Load ()
		{
			JObject seed;
			using (var reader = new JsonTextReader (File.OpenText (Path.Combine (AppContext.BaseDirectory, "seed.json"))) { DateParseHandling = DateParseHandling.None })
				seed = JObject.Load (reader);
			cities = (JArray)seed ["Cities"];
			categories = (JObject)seed ["Categories"];
			users = (JArray)seed ["Users"];
			events = seed ["Events"].Cast<JObject> ().ToList ();
			foreach (var e in events) {
				if (e ["StartsInHours"] != null) {
					e ["EventDateTime"] = DateTime.Now.AddHours ((double)e ["StartsInHours"]).ToString (Iso, Inv);
					e.Remove ("StartsInHours");
				}
				e ["Categories"] = new JArray (e ["Categories"].Select (c => new JObject { ["Id"] = (int)c, ["Name"] = categories [(string)c] }));
			}
		}

		void Accept ()
		{
			while (listener.IsListening) {
				HttpListenerContext ctx;
				try {
					ctx = listener.GetContext ();
				} catch (Exception) {
					return;
				}
				Task.Run (() => Serve (ctx));
			}
		}

		void Serve (HttpListenerContext ctx)
		{
			int status = 200;
			JToken answer;
			try {
				var req = ctx.Request;
				string path = req.HttpMethod + " " + req.Url.AbsolutePath.Substring (root.Length).ToLowerInvariant ();
				string body = new StreamReader (req.InputStream, Encoding.UTF8).ReadToEnd ();
				lock (gate)
					answer = Answer (path, HttpUtility.ParseQueryString (req.Url.Query), body, ref status);
			} catch (Exception) {
				status = 400;
				answer = Fail ("Solicitud inválida");
			}
			byte[] bytes = Encoding.UTF8.GetBytes (answer.ToString (Formatting.None));
			ctx.Response.StatusCode = status;
			ctx.Response.ContentType = "application/json; charset=utf-8";
			ctx.Response.ContentLength64 = bytes.Length;
			ctx.Response.OutputStream.Write (bytes, 0, bytes.Length);
			ctx.Response.Close ();
		}

		JToken Answer (string path, NameValueCollection q, string body, ref int status)
		{
			var form = HttpUtility.ParseQueryString (body);
			switch (path) {
			case "GET mobileapp/citylist":
				return cities;
			case "GET mobileapp/currenteventcategoriesbycity":
				return new JObject (InCity (q ["CityId"]).Where (e => Date (e) > DateTime.Now).SelectMany (e => e ["Categories"]).Select (c => (int)c ["Id"]).Distinct ().OrderBy (id => id)
					.Select (id => new JProperty (id.ToString (), categories [id.ToString ()])));
			case "GET mobileapp/eventlist": {
				int cat = Int (q ["CatId"], -1), page = Math.Max (1, Int (q ["page"], 1));
				return new JArray (InCity (q ["CityId"]).Where (e => cat == -1 || e ["Categories"].Any (c => (int)c ["Id"] == cat))
					.OrderBy (e => (string)e ["EventDateTime"], StringComparer.Ordinal).Skip ((page - 1) * 10).Take (10)
					.Select (e => new JObject { ["DetailId"] = e ["DetailId"], ["Name"] = e ["Name"], ["EventDateTime"] = e ["EventDateTime"], ["Image"] = e ["Image"] }));
			}
			case "GET mobileapp/eventdetailpage": {
				var ev = Event (Int (q ["EventDetailId"], 0));
				if (ev != null)
					return ev;
				status = 404;
				return Fail ("Evento no encontrado");
			}
			case "POST mobileapp/login": {
				string name = form ["username"] ?? "";
				var user = users.FirstOrDefault (u => (Same (u ["userName"], name) || Same (u ["email"], name)) && (string)u ["password"] == form ["password"]);
				if (user == null)
					return Fail ("Usuario o contraseña incorrectos");
				var info = (JObject)user.DeepClone ();
				info.Remove ("password");
				return new JObject { ["success"] = true, ["userInfo"] = info };
			}
			case "POST mobileapp/isuniqueuser":
				return Unique (Taken ("userName", form ["username"]) ? "El usuario ya existe" : "");
			case "POST mobileapp/isuniqueemail":
				return Unique (Taken ("email", form ["email"]) ? "El correo ya está registrado" : "");
			case "POST mobileapp/register": {
				string name = form ["username"], email = form ["email"], password = form ["password"];
				string refusal = string.IsNullOrWhiteSpace (name) || string.IsNullOrWhiteSpace (email) || string.IsNullOrWhiteSpace (password) ? "Faltan datos para el registro"
					: Taken ("userName", name) ? "El usuario ya existe"
					: Taken ("email", email) ? "El correo ya está registrado" : null;
				if (refusal != null)
					return new JObject { ["success"] = false, ["message"] = refusal, ["user_id"] = 0 };
				int id = users.Max (u => (int)u ["userId"]) + 1;
				users.Add (new JObject { ["userId"] = id, ["userName"] = name, ["firstName"] = "", ["lastName"] = "", ["email"] = email, ["telephone"] = "", ["password"] = password });
				return new JObject { ["success"] = true, ["message"] = "Usuario registrado", ["user_id"] = id };
			}
			case "POST api/pay/geteventsinfosellingtickets":
				return new JObject { ["success"] = true, ["eventInfo"] = new JArray (events.Where (e => (int)e ["SellTickets"] == 1 && Date (e) > DateTime.Now)
					.OrderBy (e => (string)e ["EventDateTime"], StringComparer.Ordinal)
					.Select (e => new JObject { ["eventDetailId"] = e ["DetailId"], ["eventName"] = e ["Name"], ["eventDate"] = e ["EventDateTime"], ["eventCity"] = e ["CityName"] })) };
			case "POST api/pay/payevent":
				return Pay (JObject.Parse (body));
			case "POST api/pay/forwardemail": {
				var b = JObject.Parse (body);
				if (tickets.TryGetValue ((int?)b ["userId"] ?? 0, out JArray mine) && mine.Any (t => (string)t ["conektaId"] == (string)b ["conektaId"]))
					return new JObject { ["success"] = true, ["message"] = "Boleto reenviado a " + (string)b ["email"] };
				return Fail ("El boleto no pertenece al usuario");
			}
			// Nothing is delivered to a phone here, unlike a real SMS gateway, which sends the
			// text. The recipient and text are only written to standard output and flushed. Every
			// request gets the same reply, one message with status "0", whatever the number or
			// text.
			case "GET sms/json": {
				string to = q ["to"], text = q ["text"];
				Console.WriteLine ("SMS to " + to + ": " + text);
				Console.Out.Flush ();
				return new JObject { ["message-count"] = "1", ["messages"] = new JArray (new JObject { ["to"] = to, ["status"] = "0" }) };
			}
			}
			status = 404;
			return Fail ("No encontrado");
		}

		JObject Pay (JObject b)
		{
			int userId = (int?)b ["userId"] ?? 0;
			var ev = Event ((int?)b ["eventDetailId"] ?? 0);
			string token = (string)b ["cardToken"] ?? "", card = (string)b ["cardType"];
			string refusal = Date (ev) < DateTime.Now ? "El evento ya pasó"
				: card != "VISA" && card != "MASTER" ? "Solo aceptamos tarjetas VISA y MASTER" : null;
			if (refusal != null)
				return new JObject { ["success"] = false, ["message"] = "No pudimos procesar su pago", ["Result"] = new JObject { ["MessageToPurchaser"] = refusal } };

			string price = ((double)ev ["Price"]).ToString ("F2", Inv);
			if (!tickets.TryGetValue (userId, out JArray mine))
				tickets [userId] = mine = new JArray ();
			mine.Add (new JObject {
				["id"] = (++lastTicket).ToString (),
				["priceDetails"] = "1 x Boleto General $" + price,
				["status"] = "Pagado",
				["totalPrice"] = price,
				["ticketName"] = "Boleto General",
				["promoCode"] = "",
				["qrCode"] = Guid.NewGuid ().ToString ("N"),
				["buyDate"] = DateTime.Now.ToString (Iso, Inv),
				["tc"] = token.Substring (token.Length - 4),
				["conektaId"] = "ord_" + Guid.NewGuid ().ToString ("N"),
				["statusTime"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds (),
				["eventDetail"] = new JArray (new JObject { ["eventDetailId"] = ev ["DetailId"], ["eventName"] = ev ["Name"], ["eventDate"] = ev ["EventDateTime"], ["venueName"] = ev ["VenueName"] })
			});
			return new JObject { ["success"] = true, ["tickets"] = mine.DeepClone () };
		}

		IEnumerable<JObject> InCity (string cityId)
		{
			string name = (string)cities.FirstOrDefault (c => (int)c ["Id"] == Int (cityId, 0))? ["Name"];
			return events.Where (e => (string)e ["CityName"] == name);
		}

		JObject Event (int detailId) => events.FirstOrDefault (e => (int)e ["DetailId"] == detailId);

		bool Taken (string key, string value) => users.Any (u => Same (u [key], value));

		static DateTime Date (JObject e) => DateTime.ParseExact ((string)e ["EventDateTime"], Iso, Inv);

		static bool Same (JToken a, string b) => string.Equals ((string)a, b, StringComparison.OrdinalIgnoreCase);

		static int Int (string s, int fallback) => int.TryParse (s, out int v) ? v : fallback;

		static JObject Unique (string message) => new JObject { ["success"] = message == "", ["message"] = message };

		static JObject Fail (string message) => new JObject { ["success"] = false, ["message"] = message };
	}
}
