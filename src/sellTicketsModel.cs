/*
 * Data for a ticket purchase: the event, the buyer and the card details. ticketsActivity fills
 * only eventDetailId and userId.
 */
namespace WebServiceUrbanizar
{
	public class sellTicketsModel
	{
		public int eventDetailId { get; set; }
		public int userId { get; set; }
		public string cardType { get; set; }
		public string buyerName { get; set; }
		public string cardToken { get; set; }
	}
}
