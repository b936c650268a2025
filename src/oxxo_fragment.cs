/*
 * Fills oxxo_layout with the event name, date, two label lines and the ticket, payment and total
 * breakdown strings that the caller assigns to the public properties; three fields get fixed
 * HTML-formatted text instead.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Text.Method;
using Android.Text;

using Newtonsoft.Json;

using Newtonsoft.Json.Linq;

namespace cyvelin
{
    public class oxxo_fragment : autorizedfragment
    {
        /// <summary>
        /// None of these are read until OnCreateView, so they must be set before the fragment's
        /// view is created.
        /// </summary>
        public string eventNameString { get; set; }
        public string eventDateString { get; set; }
        public string l1 { get; set; }
        public string l2 { get; set; }
        public string ticketdetail { get; set; }
        public string paymentdetail { get; set; }
        public string total { get; set; }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.oxxo_layout, container, false);
            view.FindViewById<TextView>(Resource.Id.tickettxt).Text = eventNameString;
            view.FindViewById<TextView>(Resource.Id.eventdatetime).Text = eventDateString;

            // Html.FromHtml turns the markup into a styled Spanned, which is why TextFormatted is
            // set here rather than Text.
            view.FindViewById<TextView>(Resource.Id.session).TextFormatted = Android.Text.Html.FromHtml("<p><font color=\"red\">This is some text!</font></p>");
            view.FindViewById<TextView>(Resource.Id.referencia).TextFormatted = Android.Text.Html.FromHtml("<b>12345678901234567890123456789012</b>");
            view.FindViewById<TextView>(Resource.Id.total).TextFormatted = Android.Text.Html.FromHtml("Cantidad a pagar: <b>$100.00</b>");

            // A property left null just leaves its TextView empty.
            view.FindViewById<TextView>(Resource.Id.line1).Text = l1;
            view.FindViewById<TextView>(Resource.Id.ticketamounts).Text = ticketdetail;
            view.FindViewById<TextView>(Resource.Id.line2).Text = l2;
            view.FindViewById<TextView>(Resource.Id.paymentamounts).Text = paymentdetail;
            view.FindViewById<TextView>(Resource.Id.totalamounts).Text = total;
            return view;
        }
    }
}
