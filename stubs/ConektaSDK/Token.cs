// Stands in for the Conekta payment SDK's Token class: turns the app's Card into a token, or into
// an error for a card it cannot take.
using System;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace ConektaSDK
{
	public class Token
	{
		public Task<JObject> Create (Card card)
		{
			string error = null;
			if (string.IsNullOrEmpty (Conekta.PublicKey))
				error = "No se configuró la llave pública de pago";
			else if (!Regex.IsMatch (card.number ?? "", "^[0-9]{13,19}$"))
				error = "El número de tarjeta no es válido";
			else if (string.IsNullOrEmpty (card.exp_month) || string.IsNullOrEmpty (card.exp_year) || string.IsNullOrEmpty (card.cvc))
				error = "Faltan el mes, el año o el código de seguridad de la tarjeta";

			JObject result;
			if (error != null)
				result = new JObject { ["object"] = "error", ["message"] = error };
			else
				result = new JObject {
					["object"] = "token",
					["id"] = "tok_" + Convert.ToHexString (RandomNumberGenerator.GetBytes (12)).ToLowerInvariant ()
				};
			return Task.FromResult (result);
		}
	}
}
