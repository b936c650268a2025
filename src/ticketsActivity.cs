/*
 * Ticket-buying activity. Only when the boolean extra "new" is true does it show
 * buyticket_details_fragment in the placeholder view, handing it the event name and date strings
 * and a sellTicketsModel.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using WebServiceUrbanizar;

namespace cyvelin
{
	[Activity (Label = "ticketsActivity", ScreenOrientation = ScreenOrientation.Portrait)]
	public class ticketsActivity : CustomSherlockActivity
	{
		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
			SetContentView (Resource.Layout.buyticketFragment);
			// Without "new", the layout is shown with no fragment added.
			if (Intent.GetBooleanExtra ("new", false)) {
				var user = ((Aplicacion)Application).getUser ();
				var fragment = new buyticket_details_fragment {
					eventNameString = Intent.GetStringExtra ("eventNameString"),
					eventDateString = Intent.GetStringExtra ("eventDateString"),
					tckModel = new sellTicketsModel {
						eventDetailId = Intent.GetIntExtra ("eventDetailId", 0),
						userId = user == null ? 0 : user.UserId
					}
				};
				FragmentTransaction ft = FragmentManager.BeginTransaction ();
				ft.Replace (Resource.Id.placeholder, fragment);
				ft.Commit ();
			}
		}
	}
}
