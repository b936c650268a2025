/*
 * Collects card details for a ticket purchase, validates them, turns the card into a Conekta
 * token, posts the purchase to the server and stores the returned tickets in the local SQLite
 * database before opening the success screen. Callers fill the public properties (tckModel, event
 * name and date, bill lines, buytimestamp) before the view is created. OnCreateView copies those
 * properties into the layout and hooks the handlers, which write the buyer name, card type and
 * token into tckModel as the user works. The month and year fields open a wheel picker fed from
 * DicList, keyed by each field's hint. Paybtn_Click drives the chain: validation, tokenization,
 * urbozpay, saveTicket, then navigation.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content;
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using System.Net.Http;
using Java.Lang.Reflect;

using Newtonsoft.Json.Linq;
using WebServiceUrbanizar;

using System.Threading.Tasks;
using Newtonsoft.Json;
using Android.Text;
using Android.Graphics;
using DbConnect;
using SQLite;
using JObject = Newtonsoft.Json.Linq.JObject;

namespace cyvelin
{
    /// <summary>
    /// Widget references and lookup tables are static, so all instances share them and the latest
    /// OnCreate or OnCreateView overwrites what an earlier instance stored.
    /// </summary>
    public class buyticket_details_fragment : autorizedfragment
    {
        public static JObject response;
        public static View view;
        /// <summary>
        /// Purchase payload that urbozpay serializes; it must be assigned before the view is shown,
        /// because the name and card-number handlers and Paybtn_Click write into it.
        /// </summary>
        public sellTicketsModel tckModel { get; set; }
        public Java.Lang.Object buyticketjson;
        /// <summary>
        /// Set by the caller; Paybtn_Click posts the purchase only when DateTime.UtcNow.Millisecond
        /// minus this value is at most 60000.
        /// </summary>
        public double buytimestamp { get; set; } 
        public static UserTable user;
        public string eventNameString { get; set; }
        public string eventDateString { get; set; }
        public string Ticketdetail { get; set; }
        public string Paymentdetail { get; set; }
        public string Total { get; set; }
        public JObject cardToken { get; set; }
        public string l1 { get; set; }
        public string l2 { get; set; }
        public string l3 { get; set; }
        public string l4 { get; set; }
        public static JArray jresult { get; set; }

        public static JToken paymentjson;

        public static ProgressDialog _progressDialog;
        /// <summary>
        /// Picker lists keyed by the hint text of the TextView that opens them; Month_Click and
        /// Year_Click read DicList[txt.Hint], so a hint that is not one of these keys throws
        /// KeyNotFoundException.
        /// </summary>
        public static Dictionary<string, List<string>> DicList;
        /// <summary>
        /// Installment choices per ticket type; each key matches a ticket entry in the "Selecciona
        /// tipo de boleto" list of DicList.
        /// </summary>
        public static Dictionary<string, List<string>> KindofPaymentList { get; set; }
        public static List<string> TicketTypeList { get; set; }
        public static List<string> MonthList { get; set; }
        public static List<string> YearList { get; set; }

        public static LinearLayout paymentdata, billdetail;
        public static Button backbtn, cancelbtn, paybtn;
        public static TextView eventname, eventdate, acceptedcard, ownername, cardnumber, month, year, ccv, ticketdetail, paymentdetail, total;

        public static String tickettype;
        public static String promocode;

        public override void OnPause()
        {
            base.OnPause();
            pause = true;
        }

        public override void OnResume()
        {
            base.OnResume();
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);
            inflater.Inflate(Resource.Menu.ticketsInfoMenu, menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.action_help:
                    ticketsHelpDialog fragment = new ticketsHelpDialog(Activity);
                    fragment.Show(Activity.FragmentManager, "help");
                    break;
            }

            // The help dialog is opened, but the item still falls through to the base handler,
            // whose result is returned.
            return base.OnOptionsItemSelected(item);
        }


        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetHasOptionsMenu(true);

            // Year choices run from the current year through twelve years ahead inclusive: with
            // current year Y the list holds Y to Y+12, 13 entries. They are four-digit strings
            // that Paybtn_Click later parses with Convert.ToInt32.
            var lstv = new List<string>();
            DateTime hoy = DateTime.Now;
            var year = hoy.Year;
            var maxyear = hoy.AddYears(12).Year;
            for (var i = year; i <= maxyear; i++)
            {
                lstv.Add(Convert.ToString(i));
            }


            // Months are two-digit strings that Paybtn_Click converts back to numbers, so "09"
            // becomes 9.
            DicList = new Dictionary<string, List<string>>()
            {
                {"Selecciona tipo de boleto",new List<string> { "Boleto A, $2000", "Boleto B, $3000" } },
                {"Selecciona forma de pago",new List<string> { "Único pago", "3 pagos de $1000.00", "6 pagos de $500.00", "12 pagos de $250.00" } },
                {"Mes",new List<string> { "01", "02", "03", "04", "05", "06", "07", "08", "09", "10", "11", "12" } },
                {"Año",lstv}
            };
            KindofPaymentList = new Dictionary<string, List<string>>()
            {
                {"Boleto A, $2000",new List<string> { "Único pago", "3 pagos de $666.70", "6 pagos de $333.40", "12 pagos de $166.70"} },
                {"Boleto B, $3000", new List<string>{ "Único pago", "3 pagos de $1000.00", "6 pagos de $500.00", "12 pagos de $250.00" } }
            };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Reads the signed-in user from the application object; the cast requires the app's
            // Application class to be Aplicacion.
            user = ((Aplicacion)Activity.Application).getUser();
            view = inflater.Inflate(Resource.Layout.buyticket_payment, container, false);

            eventname = view.FindViewById<TextView>(Resource.Id.eventName);
            eventname.Text = eventNameString;
            eventdate = view.FindViewById<TextView>(Resource.Id.eventDate);
            eventdate.Text = eventDateString;

            backbtn = view.FindViewById<Button>(Resource.Id.backbtn);
            backbtn.Click += Backbtn_Click;
            cancelbtn = view.FindViewById<Button>(Resource.Id.cancelbtn);
            cancelbtn.Click += Activity_Close_Click;
            paybtn = view.FindViewById<Button>(Resource.Id.paybtn);
            paybtn.Click += Paybtn_Click;

            acceptedcard = view.FindViewById<TextView>(Resource.Id.acceptedcard);
            acceptedcard.Click += Acceptedcard_Click;
            paymentdata = view.FindViewById<LinearLayout>(Resource.Id.paymentdata);
            billdetail = view.FindViewById<LinearLayout>(Resource.Id.billdetail);

            ownername = view.FindViewById<TextView>(Resource.Id.ownername);
            ownername.TextChanged += Ownername_TextChanged;
            cardnumber = view.FindViewById<TextView>(Resource.Id.cardnumber);
            cardnumber.TextChanged += Cardnumber_TextChanged;
            // Caps input at 19 characters, the longest number detectCardType accepts as VISA.
            cardnumber.SetFilters(new Android.Text.IInputFilter[] { new InputFilterLengthFilter(19) });

            month = view.FindViewById<TextView>(Resource.Id.month);
            month.Click += Month_Click;
            year = view.FindViewById<TextView>(Resource.Id.year);
            year.Click += Year_Click;

            ccv = view.FindViewById<TextView>(Resource.Id.ccv);
            ccv.SetFilters(new Android.Text.IInputFilter[] { new InputFilterLengthFilter(4) });

            TextView ticketdesc = view.FindViewById<TextView>(Resource.Id.ticketdesc);
            // Bill labels and values come from properties the caller set before the view was
            // created.
            ticketdesc.Text = l1;
            ticketdetail = view.FindViewById<TextView>(Resource.Id.ticketdetail);
            ticketdetail.Text = Ticketdetail;
            TextView paymentdesc = view.FindViewById<TextView>(Resource.Id.paymentDesc);
            paymentdesc.Text = l2;
            paymentdetail = view.FindViewById<TextView>(Resource.Id.paymentdetail);
            paymentdetail.Text = Paymentdetail;
            total = view.FindViewById<TextView>(Resource.Id.total);
            total.Text = Total;
            TextView totallbl = view.FindViewById<TextView>(Resource.Id.totallbl);
            totallbl.Text = l4;

            return view;
        }

        private void Cardnumber_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            // The type is re-detected on every keystroke. Partial numbers return "invalida" and
            // leave the stored cardType untouched, so tckModel keeps the last recognised brand.
            string cardtype = detectCardType(e.Text.ToString());
            if (cardtype != "invalida")
            {
                tckModel.cardType = cardtype;
            }
        }

        /// <summary>
        /// MasterCard is tested first: a 5, then 1 to 5, then 13 to 16 more digits, 15 to 18 in
        /// all. VISA is a 4, twelve digits and optionally three to six more, so 13 or 16 to 19
        /// digits. "4111111111111111" has 16 digits, takes the optional group of three and returns
        /// "VISA". Spaces or dashes make both patterns fail.
        /// </summary>
        string detectCardType(String CreditCardNumber)
        {
            //^=> Anchor => beginning of the string.
            Regex oVisaPattern = new Regex("^4[0-9]{12}(?:[0-9]{3,6})?$");
            Regex oMasterCardPattern = new Regex("^5[1-5][0-9]{13,16}$");

            if (oMasterCardPattern.IsMatch(CreditCardNumber)) { return "MASTER"; }
            if (oVisaPattern.IsMatch(CreditCardNumber)) { return "VISA"; }

            return "invalida";
        }

        private void Backbtn_Click(object sender, EventArgs e)
        {
            // Back returns to the previous fragment on the back stack, while the cancel button
            // finishes the whole activity.
            FragmentManager.PopBackStack();
        }

        private void Ownername_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            TextView txt = (TextView)sender;
            tckModel.buyerName = txt.Text;
        }

        private void Year_Click(object sender, EventArgs e)
        {
            TextView txt = (TextView)sender;
            List<string> list = DicList[txt.Hint];
            // Month_Click and Year_Click behave identically; the picker writes the chosen entry
            // back into the TextView that was tapped.
            NumberPickerDialogFragment fragment = new NumberPickerDialogFragment(Activity, txt, list);
            fragment.Show(Activity.FragmentManager, "number");
        }

        private void Month_Click(object sender, EventArgs e)
        {
            TextView txt = (TextView)sender;
            List<string> list = DicList[txt.Hint];
            NumberPickerDialogFragment fragment = new NumberPickerDialogFragment(Activity, txt, list);
            fragment.Show(Activity.FragmentManager, "number");
        }

        /// <summary>
        /// Wheel dialog over a list of strings. OK writes the selected entry into the TextView it
        /// was opened from, and cancel leaves the text unchanged.
        /// </summary>
        private class NumberPickerDialogFragment : DialogFragment
        {
            readonly Activity _context;
            TextView currenttxtvw;
            readonly int _min;
            readonly int _max;
            readonly int _current;
            readonly List<string> _list;

            public NumberPickerDialogFragment(Activity context, TextView currenttxt, List<string> list)
            {
                _context = context;
                currenttxtvw = currenttxt;
                _min = 0;
                _max = list.Count - 1;

                try
                {
                    // IndexOf yields -1 when the current text is not in the list, for example
                    // while the field is still empty.
                    _current = list.IndexOf(currenttxtvw.Text);
                }
                catch (Exception)
                {
                    _current = 1;
                }
                _list = list;

            }

            public override Dialog OnCreateDialog(Bundle savedState)
            {


                View view = ((LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.number_picker, null);
                var numberPicker = view.FindViewById<NumberPicker>(Resource.Id.numberpicker);
                // The range 0 to Count-1 matches the indices of _list, so the displayed-values
                // array set below has exactly one label per position.
                numberPicker.MaxValue = _max;
                numberPicker.MinValue = 0;
                // Blocking descendant focus keeps the inner edit field from taking focus and
                // raising the keyboard, so values are chosen only by scrolling.
                numberPicker.DescendantFocusability = Android.Views.DescendantFocusability.BlockDescendants;

                setNumberPickerTextColor(numberPicker);

                numberPicker.Value = _current;
                string[] dispvalues = new string[_list.Count];
                _list.CopyTo(dispvalues, 0);
                numberPicker.SetDisplayedValues(dispvalues);

                var builder = new AlertDialog.Builder(_context);
                builder.SetView(view);

                var returndialog = builder.Create();



                view.FindViewById<Button>(Resource.Id.btncancel).Click += delegate (object sender, EventArgs e)
                {
                    returndialog.Dismiss();
                };

                view.FindViewById<Button>(Resource.Id.btnok).Click += delegate (object sender, EventArgs e)
                {
                    // numberPicker.Value is an index into _list and is turned back into its label
                    // here.
                    currenttxtvw.Text = _list[numberPicker.Value];
                    returndialog.Dismiss();
                };



                return returndialog;
            }

            /// <summary>
            /// Turns the wheel text black by reaching the picker's private mSelectorWheelPaint
            /// field through Java reflection and recoloring the EditText child. It returns true
            /// after the first EditText it manages to recolor. It returns false if there is no
            /// EditText child or every attempt throws; the exceptions are swallowed, so the dialog
            /// still opens with default colors.
            /// </summary>
            public static bool setNumberPickerTextColor(NumberPicker numberPicker)
            {
                int count = numberPicker.ChildCount;
                for (int i = 0; i < count; i++)
                {
                    View child = numberPicker.GetChildAt(i);
                    if (child is EditText)
                    {
                        try
                        {
                            Field selectorWheelPaintField = numberPicker.Class.GetDeclaredField("mSelectorWheelPaint");
                            selectorWheelPaintField.Accessible = true;
                            ((Paint)selectorWheelPaintField.Get(numberPicker)).Color = Android.Graphics.Color.Black;
                            ((EditText)child).SetTextColor(Android.Graphics.Color.Black);
                            // Invalidate forces a redraw so the new paint color shows at once.
                            numberPicker.Invalidate();
                            return true;
                        }
                        catch (Exception)
                        {

                        }
                    }
                }
                return false;

            }
        }

        /// <summary>
        /// Replaces all stored tickets, events and their links with the tickets in the purchase
        /// response, inside one transaction. Returns true once everything is committed and false on
        /// any exception while reading the response or writing rows.
        /// </summary>
        bool saveTicket(JObject ticket)
        {
            try
            {
                DbConnect.DbConnect dbEvents = new DbConnect.DbConnect();
                using (SQLiteConnection db = dbEvents.InitilizeDb())
                {
                    db.BeginTransaction(); // closing the connection without Commit rolls the deletes back
                    db.Execute("delete from Ticket");
                    db.Execute("delete from EventTickets");
                    db.Execute("delete from Event");
                    // ticket["tickets"] must be an array of ticket objects; each one yields one
                    // Ticket row and one EventTickets row.
                    foreach (JObject localevent in ticket["tickets"])
                    {
                        // eventTable ends up holding the last entry of eventDetail, and the ticket
                        // row copies its name, venue and date. With an empty eventDetail it stays
                        // null, reading its properties throws, and saveTicket returns false.
                        DbConnect.EventTable eventTable = null;
                        foreach (JObject myeventdetail in (JArray)localevent["eventDetail"])
                        {
                            try
                            {
                                // The tables were just emptied, so this lookup finds a row only
                                // when an earlier ticket in the same response already inserted
                                // that event. Otherwise Get throws and the catch inserts the row,
                                // which keeps one Event row per eventDetailId.
                                eventTable = db.Get<DbConnect.EventTable>(Convert.ToInt32(myeventdetail["eventDetailId"].ToString()));
                            }
                            catch (Exception e)
                            {
                                eventTable = new DbConnect.EventTable()
                                {
                                    eventDetailId = Convert.ToInt32(myeventdetail["eventDetailId"].ToString()),
                                    eventName = myeventdetail["eventName"].ToString(),
                                    eventDate = myeventdetail["eventDate"].ToString(),
                                    venueName = myeventdetail["venueName"].ToString(),
                                    eventCity = ""
                                };
                                db.Insert(eventTable);
                            }
                        }

                        // Every field read here must be present in the response, because a missing
                        // key gives a null token whose ToString throws. statusTime must also parse
                        // as a 64-bit integer.
                        DbConnect.TicketTable ticketTable = new DbConnect.TicketTable()
                        {
                            id = localevent["id"].ToString(),
                            priceDetails = localevent["priceDetails"].ToString(),
                            status = localevent["status"].ToString(),
                            totalPrice = localevent["totalPrice"].ToString(),
                            type = localevent["ticketName"].ToString(),
                            promoCode = localevent["promoCode"].ToString(),
                            eventName = eventTable.eventName,
                            venueName = eventTable.venueName,
                            eventDate = eventTable.eventDate,
                            qrCode = localevent["qrCode"].ToString(),
                            buyDate = localevent["buyDate"].ToString(),
                            tc = localevent["tc"].ToString(),
                            conektaId = localevent["conektaId"].ToString(),
                            statusTime = Convert.ToInt64(localevent["statusTime"].ToString())
                        };

                        // Links the ticket to its event by eventDetailId and the ticket's id
                        // string.
                        DbConnect.EventTicketTable eventTicketTable = new DbConnect.EventTicketTable()
                        {
                            eventid = eventTable.eventDetailId,
                            ticketid = ticketTable.id
                        };

                        db.Insert(ticketTable);
                        db.Insert(eventTicketTable);
                    }
                    db.Commit();
                    return true;
                }
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Posts tckModel, serialized to JSON, to api/Pay/payEvent under the domain from FromWhere
        /// and parses the reply. The card token travels inside tckModel.cardToken, which
        /// Paybtn_Click sets before calling.
        /// </summary>
        async Task<JObject> urbozpay(JObject tkn)
        {
            try
            {
                string jsonToken = JsonConvert.SerializeObject(tckModel);
                using (WebClient _webclient = new WebClient())
                {
                    _webclient.Headers.Add(HttpRequestHeader.ContentType, "application/json");
                    String ip = new FromWhere().DomainConnect() + "api/Pay/payEvent";

                    return JObject.Parse(await _webclient.UploadStringTaskAsync(new Uri(ip), "POST", jsonToken));
                }
            }
            catch (Exception excepcion)
            {
                // Any network or parse failure becomes a reply shaped like a server rejection. Its
                // "false" string still parses with Convert.ToBoolean, so the caller shows the
                // message field.
                return JObject.Parse("{\"success\" : \"false\",\"message\" : \"No pudimos procesar su pago\",\"tickets\" : \"\"}");
            }
        }

        /// <summary>
        /// Runs the purchase in order: validate fields, tokenize the card with Conekta, check the
        /// time window, post the purchase, save the returned tickets, then swap in the success
        /// fragment. Each failing step shows a non-cancelable alert and stops; the progress dialog
        /// opened first is dismissed on each path that completes normally.
        /// </summary>
        async void Paybtn_Click(object sender, EventArgs e)
        {
            _progressDialog = ProgressDialog.Show(Activity, "", "Cargando");
            // Messages accumulate so that one alert lists every missing field at once.
            string inputs = "";
            if (ownername.Text == "")
            {
                inputs += "->\tIngresa nombre del tarjeta habiente\n";
            }
            if (cardnumber.Text == "")
            {
                inputs += "->\tIngresa el numero de tarjeta\n";
            }
            if (month.Text == "")
            {
                inputs += "->\tSelecciona el mes\n";
            }
            if (year.Text == "")
            {
                inputs += "->\tSelecciona el año\n";
            }
            if (ccv.Text == "")
            {
                inputs += "->\tIngresa el código de seguridad\n";
            }
            if (ccv.Text != "" && month.Text != "" && year.Text != "")
            {
                DateTime hoy = DateTime.UtcNow.Date;
                int expMonth = Convert.ToInt32(month.Text);
                int expYear = Convert.ToInt32(year.Text);
                // The expiry becomes a day in the expiry month matching today's day, clamped to
                // that month's length: if today is the 31st and the card says 02 of a non-leap
                // year, the day becomes 28. A card expiring in the current month gives today's
                // date and passes; only earlier months fail.
                DateTime expiraTarjeta = new DateTime(expYear, expMonth, Math.Min(hoy.Day, DateTime.DaysInMonth(expYear, expMonth)));
                if (expiraTarjeta < hoy)
                {
                    inputs += "->\tLa fecha de expiración es inválida\n";
                }
            }
            if (inputs != "")
            {
                _progressDialog.Dismiss();
                AlertDialog.Builder alert = new AlertDialog.Builder(Activity);
                alert.SetMessage(inputs);
                alert.SetCancelable(false);
                alert.SetNeutralButton("cerrar", (a, c) => { return; });
                alert.Show();
            }
            else
            {
                // The public key must be set and device data collected before the token is
                // created. Number, code and expiry are passed to Conekta here, and tckModel
                // receives only the token id.
                ConektaSDK.Conekta.PublicKey = new FromWhere().conektaKey();
                ConektaSDK.Conekta.collectDevice();
                var card = new ConektaSDK.Card(ownername.Text, cardnumber.Text, ccv.Text, month.Text, year.Text);
                ConektaSDK.Token conektatoken = new ConektaSDK.Token();
                response = await conektatoken.Create(card);
                // Conekta reports failures with object "error" and a message that is shown as is.
                if (response["object"].ToString() == "error")
                {
                    AlertDialog.Builder alert = new AlertDialog.Builder(Activity);
                    alert.SetMessage(response["message"].ToString());
                    alert.SetCancelable(false);
                    alert.SetNeutralButton("Cerrar", (a, c) => { return; });
                    alert.Show();
                }
                else
                {
                    tckModel.cardToken = response["id"].ToString();
                    // Only inside this window is the purchase posted; otherwise a timeout alert
                    // asks the user to try again.
                    if (((DateTime.UtcNow.Millisecond - buytimestamp) <= 60000))
                    {
                        response = await urbozpay(response);
                        if (Convert.ToBoolean(response["success"].ToString()) == false)
                        {
                            AlertDialog.Builder alert = new AlertDialog.Builder(Activity);
                            string mensajeerror = "";
                            try
                            {

                                // The detailed purchaser message sits under Result. When Result is
                                // absent, indexing the null token throws and the top-level message
                                // is used instead.
                                mensajeerror = response["Result"]["MessageToPurchaser"].ToString();
                            }
                            catch (Exception exeption)
                            {
                                mensajeerror = response["message"].ToString();
                            }
                            alert.SetMessage(mensajeerror);
                            alert.SetCancelable(false);
                            alert.SetNeutralButton("Cerrar", (a, c) => { return; });
                            alert.Show();
                        }
                        else
                        {
                            // The screen moves to buyticketsuccess_fragment only after the tickets
                            // are stored locally; a failed save shows an error alert and stays on
                            // this screen.
                            if (saveTicket(response))
                            {
                                buyticketsuccess_fragment fragment = new buyticketsuccess_fragment();
                                var ft = Activity.FragmentManager.BeginTransaction();
                                ft.Replace(Resource.Id.placeholder, fragment);
                                ft.Commit();
                            }
                            else
                            {
                                AlertDialog.Builder alert = new AlertDialog.Builder(Activity);
                                alert.SetMessage("Error no se pudo procesar la compra");
                                alert.SetCancelable(false);
                                alert.SetNeutralButton("Cerrar", (a, c) => { return; });
                                alert.Show();
                            }
                        }
                    }
                    else
                    {
                        AlertDialog.Builder alert = new AlertDialog.Builder(Activity);
                        alert.SetMessage("Tiempo agotado intenta de nuevo.");
                        alert.SetCancelable(false);
                        alert.SetNeutralButton("Cerrar", (a, c) => { return; });
                        alert.Show();
                    }
                }
                _progressDialog.Dismiss();
            }
        }

        private void Acceptedcard_Click(object sender, EventArgs e)
        {
            aceptedcards_dialog fragment = new aceptedcards_dialog(Activity);
            fragment.Show(Activity.FragmentManager, "imagen");
        }

        private void Activity_Close_Click(object sender, EventArgs e)
        {
            // Cancel closes the whole hosting activity, not just this fragment.
            Activity.Finish();
        }
    }
}
