/*
 * Turns an alarm broadcast into a status-bar notification. It reads the title, the message and an
 * EventItem serialized as JSON from the intent. Tapping the notification opens EventDetailActivity
 * for that event, passing its detail id and image.
 */
using Android.App;
using Android.Content;
using Newtonsoft.Json;
using cyvelin.ListaJSON;

namespace cyvelin
{
	[BroadcastReceiver]
	public class AlarmReceiver : BroadcastReceiver
	{
		public override void OnReceive (Context context, Intent intent)
		{
			string message = intent.GetStringExtra ("message");
			string title = intent.GetStringExtra ("title");
			// The "Event" extra must hold an EventItem as JSON, because item is used below without
			// a null check; a missing extra makes DeserializeObject throw.
			EventItem item = JsonConvert.DeserializeObject<EventItem> (intent.GetStringExtra ("Event"));

			Intent detail = new Intent (context, typeof(EventDetailActivity));
			detail.PutExtra ("EventId", item.DetailId);
			detail.PutExtra ("Img", item.Image);
			// DetailId serves as both the request code and the notification id, so a second alarm
			// for the same event replaces the earlier notification. UpdateCurrent refreshes the
			// extras of an existing PendingIntent with that code instead of keeping the old ones.
			PendingIntent pendingIntent = PendingIntent.GetActivity (context, item.DetailId, detail, PendingIntentFlags.UpdateCurrent);

			Notification.Builder builder = new Notification.Builder (context)
				.SetContentTitle (title)
				.SetContentText (message)
				.SetSmallIcon (Resource.Mipmap.Icon)
				.SetAutoCancel (true)
				.SetContentIntent (pendingIntent);
			NotificationManager manager = (NotificationManager)context.GetSystemService (Context.NotificationService);
			manager.Notify (item.DetailId, builder.Build ());
		}
	}
}
