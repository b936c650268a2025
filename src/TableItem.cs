/*
 * Row data for an event list: detail id, title, date-time text and image string, all set together
 * by the constructor.
 */
namespace cyvelin
{
	public class TableItem
	{
		public int EventDetailId { get; set; }
		public string EventTitle { get; set; }
		public string EventDateTime { get; set; }
		public string EventImage { get; set; }

		public TableItem (int id, string title, string dateTime, string image)
		{
			EventDetailId = id;
			EventTitle = title;
			EventDateTime = dateTime;
			EventImage = image;
		}
	}
}
