// Stands in for the Conekta payment SDK's Conekta class: the public key the app sets before it
// asks for a token, and the device fingerprint that collectDevice gathers.
using System;

namespace ConektaSDK
{
	public static class Conekta
	{
		public static string PublicKey { get; set; }
		public static string DeviceFingerprint { get; private set; }

		public static void collectDevice ()
		{
			DeviceFingerprint = Guid.NewGuid ().ToString ("N");
		}
	}
}
