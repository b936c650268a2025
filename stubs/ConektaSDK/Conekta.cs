// Stands in for the Conekta payment SDK's Conekta class: the public key the app sets before it
// asks for a token, and collectDevice, which the app calls first (nothing here reads a fingerprint).

namespace ConektaSDK
{
	public static class Conekta
	{
		public static string PublicKey { get; set; }
		public static void collectDevice () { }
	}
}
