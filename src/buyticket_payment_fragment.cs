/*
 * Builds a card payment form from the buyticket_payment layout, with month and year spinners
 * filled through a styled string adapter and a card-number field that identifies the brand as the
 * user types. OnCreateView wires the pay button, the card-number listener and both spinners. The
 * adapter only renders strings, and the brand check raises an alert whenever the current text
 * matches a known pattern.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Android.Runtime;
using Android.Text;
using Java.Lang;
using System.Net.Http;
using ConektaSDK;

namespace cyvelin
{
    public class buyticket_payment_fragment : Fragment
    {
        Spinner SpMonth;
        Spinner SpYear;
        EditText CardNumber;
        ImageView creditcard;
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.buyticket_payment, container, false);

            var btnpay = view.FindViewById<Button>(Resource.Id.paybtn);
            btnpay.Click += paybtn_Clickedbtn;


            creditcardsettings(view);
            addItemsOnSpinnerMonth(view);
            addItemsOnSpinnerYear(view);

            return view;
        }

        void spinnermonth_selected_Item(object sender, AdapterView.ItemSelectedEventArgs e)
        {

        }

        /// <summary>
        /// Months are the plain strings "1" to "12", not zero-padded.
        /// </summary>
        public void addItemsOnSpinnerMonth(View v)
        {
            SpMonth = v.FindViewById<Spinner>(Resource.Id.spmonth);

            List<string> months = new List<string>();
            for (var i = 1; i <= 12; i++)
            {
                months.Add(System.Convert.ToString(i));
            }
            CustomArrayAdapter adapter = new CustomArrayAdapter(Activity, months);
            SpMonth.Adapter = adapter;
            SpMonth.ItemSelected += spinnermonth_selected_Item;
        }

        void spinneryear_selected_Item(object sender, AdapterView.ItemSelectedEventArgs e)
        {

        }

        public void addItemsOnSpinnerYear(View v)
        {
            SpYear = v.FindViewById<Spinner>(Resource.Id.spyear);

            List<string> years = new List<string>();

            // Years run from the current UTC year through ten years ahead inclusive, 11 entries.
            int thisYear = System.DateTime.UtcNow.Year;
            for (var i = thisYear; i <= (thisYear + 10); i++)
            {
                years.Add(System.Convert.ToString(i));
            }
            CustomArrayAdapter adapter = new CustomArrayAdapter(Activity, years);
            SpYear.Adapter = adapter;
            SpYear.ItemSelected += spinneryear_selected_Item;
        }

        public void creditcardsettings(View v)
        {
            CardNumber = v.FindViewById<EditText>(Resource.Id.cardnumber);

            CardNumber.TextChanged += CardNumber_TextChanged;
        }

        /// <summary>
        /// Every keystroke is checked, so the alert can appear several times while typing: 13
        /// digits starting with 4 already match VISA, and the alert shows again at 16 digits.
        /// </summary>
        private void CardNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (detectCardType(e.Text.ToString()) != "invalid")
            {
                AlertDialog.Builder alert = new AlertDialog.Builder(Activity);
                alert.SetTitle("Tipo de Tarjeta");
                alert.SetMessage(detectCardType(e.Text.ToString()));
                alert.SetCancelable(false);
                alert.SetNeutralButton("Volver", (a, c) => { return; });
                alert.Show();
            }
        }

        /// <summary>
        /// Brands are tried in order and the first match wins. The lengths are VISA 13 or 16,
        /// MASTER 16, AEXPRESS 15 starting 34 or 37, DINERS 14, DISCOVERS 16 starting 6011 or 65,
        /// and JCB 15 starting 2131 or 1800 or 16 starting 35. Anything else, including numbers
        /// with spaces, gives "invalid".
        /// </summary>
        string detectCardType(string CreditCardNumber)
        {
            //^=> Anchor => beginning of the string.
            Regex oVisaPattern = new Regex("^4[0-9]{12}(?:[0-9]{3})?$");
            Regex oMasterCardPattern = new Regex("^5[1-5][0-9]{14}$");
            Regex oAmexCardPattern = new Regex("^3[47][0-9]{13}$");
            Regex oDinersClubPattern = new Regex("^3(?:0[0-5]|[68][0-9])[0-9]{11}$");
            Regex oDiscoverPattern = new Regex("^6(?:011|5[0-9]{2})[0-9]{12}$");
            Regex oJCBPattern = new Regex("^(?:2131|1800|35\\d{3})\\d{11}$");

            if (oVisaPattern.IsMatch(CreditCardNumber))
            {
                return "VISA";
            }
            if (oMasterCardPattern.IsMatch(CreditCardNumber))
            {
                return "MASTER";
            }
            if (oAmexCardPattern.IsMatch(CreditCardNumber))
            {
                return "AEXPRESS";
            }
            if (oDinersClubPattern.IsMatch(CreditCardNumber))
            {
                return "DINERS";
            }
            if (oDiscoverPattern.IsMatch(CreditCardNumber))
            {
                return "DISCOVERS";
            }
            if (oJCBPattern.IsMatch(CreditCardNumber))
            {
                return "JCB";
            }
            return "invalid";
        }


        /// <summary>
        /// Minimal string adapter whose item id equals its position.
        /// </summary>
        private class CustomArrayAdapter : BaseAdapter<string>
        {
            List<string> items;
            Activity context;

            public CustomArrayAdapter(Activity ctx, List<string> _items) : base()
            {
                this.items = _items;
                this.context = ctx;
            }

            public override long GetItemId(int position)
            {
                return position;
            }

            public override string this[int position]
            {
                get { return items[position]; }
            }

            public override int Count
            {
                get { return items.Count; }
            }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {

                // Styling is applied on every call, so a recycled view gets the same size, color
                // and background as a fresh one. The casts rely on SimpleSpinnerItem inflating a
                // TextView.
                var item = items[position];
                View view = convertView; // re-use an existing view, if one is available
                if (view == null) // otherwise create a new one
                    view = context.LayoutInflater.Inflate(Android.Resource.Layout.SimpleSpinnerItem, null);
                ((TextView)view).SetTextSize(Android.Util.ComplexUnitType.Dip, 16f);
                ((TextView)view).SetTextColor(Android.Graphics.Color.DarkRed);
                view.SetBackgroundColor(Android.Graphics.Color.White);

                ((TextView)view).Text = item;
                return view;
            }

        }

        private async void paybtn_Clickedbtn(object sender, System.EventArgs e)
        {
        }
    }
}
