/*
 * Reports whether the device has an active network that is connected or still connecting; having
 * no active network gives false.
 */
using Android.Content;
using Android.Net;

namespace cyvelin
{
	public static class ConnectionHelper
	{
		public static bool isConnectedOrConnecting (Context context)
		{
			var cm = (ConnectivityManager)context.GetSystemService (Context.ConnectivityService);
			var info = cm.ActiveNetworkInfo;
			return info != null && info.IsConnectedOrConnecting;
		}
	}
}
