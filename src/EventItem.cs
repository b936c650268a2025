/*
 * Shape of an event as it arrives in JSON; Newtonsoft fills it by property name. AlarmReceiver
 * reads DetailId and Image from it.
 */
using System.Collections.Generic;

namespace cyvelin.ListaJSON
{
	public class EventItem
	{
		public int Id { get; set; }
		public int DetailId { get; set; }
		public string Name { get; set; }
		public string EventDateTime { get; set; }
		public string Image { get; set; }
		public string FC { get; set; }
		public string TC { get; set; }
		public string GC { get; set; }
		public string VenueName { get; set; }
		public string CityName { get; set; }
		public string StateName { get; set; }
		public EventLocation VenueLocation { get; set; }
		public double Price { get; set; }
		public int SellTickets { get; set; }
		public string BuyTickets { get; set; }
		/// <summary>
		/// CategoryModel has only a two-argument constructor, so Newtonsoft builds each category
		/// through it, matching the id and name parameters to the JSON fields by name.
		/// </summary>
		public List<CategoryModel> Categories { get; set; }
		public string Description { get; set; }
	}

	public class EventLocation
	{
		public double lt { get; set; }
		public double lg { get; set; }
	}
}
