/*
 * Collects a first name, last name, country code and cell number, prefilled from the application's
 * stored user. It then texts a random five-digit code and moves to a confirmation fragment that
 * receives the same code. Name fields use CustomInputFilter, which drops any insertion with
 * characters outside a-z, A-Z, ñ, the listed accented vowels and spaces. Tapping the country code
 * opens NumberPickerDialogFragment, which writes the chosen entry back into that TextView;
 * Nextbtn_Click later takes its digits. SendSMS calls the gateway on a worker thread and only
 * reports the outcome in a toast, while navigation happens right away.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.IO;
using System.Net;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Newtonsoft.Json;

using Newtonsoft.Json.Linq;
using Android.Text;

namespace cyvelin
{
    public class registerCellphone_fragment : Fragment
    {
        public class CustomInputFilter : Java.Lang.Object,
            Android.Text.IInputFilter
        {
            Regex _regex;

            public CustomInputFilter(Regex _regexp) : base()
            {
                _regex = _regexp;
            }

            /// <summary>
            /// Android calls this for each edit, and the whole source string, not just start..end,
            /// is tested. Null accepts the insertion unchanged; an empty string rejects all of it,
            /// so pasting "Ana1" adds nothing.
            /// </summary>
            public Java.Lang.ICharSequence FilterFormatted(Java.Lang.ICharSequence source,
                int start, int end, ISpanned dest, int dstart, int dend)
            {
                if (regexMatch(_regex, source.ToString()))
                    return null; // keep original
                else
                    return new Java.Lang.String(string.Empty); // DELETE input CharSequence
            }

            /// <summary>
            /// Inclusive range test that takes the bounds in either order: IsInRange(5, 1, 3) and
            /// IsInRange(1, 5, 3) are both true.
            /// </summary>
            private bool IsInRange(int min, int max, int input)
            {
                if (max > min) return input >= min && input <= max;
                else return input >= max && input <= min;
            }
            private bool regexMatch(Regex regex, string input) => regex.IsMatch(input);
        }
        public class SendSMS : AsyncTask
        {
            public ProgressDialog _progressDialog;
            /// <summary>
            /// DoInBackground fills this with {success, message, result} on success or {success,
            /// message} on failure; OnPostExecute reads only success.
            /// </summary>
            public JObject smsresult;
            public string code;
            public string cellphone;
            public Android.App.Activity ctx;

            public SendSMS(Activity _ctx, string _code, string _cellphone) : base()
            {
                ctx = _ctx;
                code = _code;
                cellphone = _cellphone;
            }

            protected override void OnPreExecute()
            {
                base.OnPreExecute();
                _progressDialog = ProgressDialog.Show(ctx, "", "Cargando");
            }
            protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
            {
                smsresult = this.SMS(cellphone,code);
                return true;
            }
            protected override void OnPostExecute(Java.Lang.Object result)
            {
                base.OnPostExecute(result);

                // success is true whenever the gateway reply was downloaded and parsed as JSON;
                // the gateway's own status inside result is not checked here.
                if (Convert.ToBoolean(smsresult["success"].ToString()))
                {
                    _progressDialog.Dismiss();
                    Toast.MakeText(ctx, "En breve recibirás un mensaje.", ToastLength.Long).Show();
                }
                else
                {
                    _progressDialog.Dismiss();
                    Toast.MakeText(ctx, "El mensaje no fue enviado, prueba de nuevo.", ToastLength.Long).Show();
                }
            }
            JObject SMS(string cellphone, string code)
            {
                JObject result = new JObject();
                try
                {
                    using (WebClient wc = new WebClient())
                    {
                        // Convert.ToInt64 drops leading zeros and throws on any non-digit, which
                        // the catch turns into a failure result. For example, "01" plus
                        // "5551234567" is sent as 15551234567.
                        string uriresult = new FromWhere().SmsGateway() + "sms/json?api_key=YOUR_API_KEY&api_secret=YOUR_API_SECRET&from=10000000000&to="+Convert.ToInt64(cellphone)+"&text=tu codigo es " + code;
                        var json = wc.DownloadString(uriresult);
                        var _result = JObject.Parse(json);

                        // Wraps the gateway response under result so both outcomes share the
                        // success and message shape read by OnPostExecute.
                        result = JObject.Parse(JsonConvert.SerializeObject(new { success = true, message = "", result = _result }));
                    }
                }
                catch (Exception e)
                {
                    System.Console.WriteLine(e.Message);
                    result = JObject.Parse(JsonConvert.SerializeObject(new { success = false, message = e.Message }));
                }
                return result;
            }
        }
        private class NumberPickerDialogFragment : DialogFragment
        {
            private readonly Activity _context;
            private TextView currenttxtvw;
            private readonly int _min;
            private readonly int _max;
            private readonly int _current;
            private readonly List<string> _list;

            public NumberPickerDialogFragment(Activity context, TextView currenttxt, List<string> list)
            {
                this._context = context;
                this.currenttxtvw = currenttxt;
                this._min = 0;
                this._max = list.Count - 1;
                try
                {
                    // IndexOf returns -1 rather than throwing when the text is not an entry, as
                    // with the prefilled "(+52)" form; the catch only covers an exception from
                    // reading the TextView.
                    this._current = list.IndexOf(currenttxtvw.Text);
                }
                catch (Exception)
                {
                    this._current = 1;
                }
                this._list = list;
            }

            public override Dialog OnCreateDialog(Bundle savedState)
            {
                var view = ((LayoutInflater) _context.GetSystemService(Context.LayoutInflaterService))
                    .Inflate(Resource.Layout.numberpiker, null);
                var numberPicker = view.FindViewById<NumberPicker>(Resource.Id.np);
                numberPicker.MaxValue = _max;
                numberPicker.MinValue = 0;
                // Blocking descendant focus keeps the inner EditText from taking focus and opening
                // the keyboard, so values are chosen only by scrolling.
                numberPicker.DescendantFocusability = DescendantFocusability.BlockDescendants;
                setNumberPickerTextColor(numberPicker);

                numberPicker.Value = _current;

                string[] numbers = new string[this._list.Count];
                this._list.CopyTo(numbers, 0);
                // Displayed values replace the numeric labels, so index i shows _list[i], and the
                // Done handler reads the same index back.
                numberPicker.SetDisplayedValues(numbers);

                AlertDialog.Builder builder = new AlertDialog.Builder(_context);
                builder.SetView(view);
                AlertDialog returndialog = builder.Create();

                view.FindViewById<Button>(Resource.Id.cancel_button).Click += (sender, e)
                    => returndialog.Dismiss();

                view.FindViewById<Button>(Resource.Id.done_button).Click += (sender, e) =>
                {
                    // Writes the full entry, such as "MEX (+52)", into the TextView; Nextbtn_Click
                    // takes the digits out later.
                    currenttxtvw.Text = _list[numberPicker.Value];
                    returndialog.Dismiss();
                };

                return returndialog;
            }
            /// <summary>
            /// Sets the first child EditText and the private mSelectorWheelPaint field, read
            /// through Java reflection, to black, then redraws. A reflection failure moves on to
            /// the next child; false means no child was recolored.
            /// </summary>
            public static bool setNumberPickerTextColor(NumberPicker numberPicker)
            {
                int count, i;
                for (count = numberPicker.ChildCount, i = 0; i < count; i++)
                    if (numberPicker.GetChildAt(i) is EditText)
                    {
                        View child = numberPicker.GetChildAt(i);
                        try
                        {
                            Java.Lang.Reflect.Field selectorWheelPaintField = numberPicker.Class.GetDeclaredField("mSelectorWheelPaint");
                            selectorWheelPaintField.Accessible = true;
                            ((Android.Graphics.Paint)selectorWheelPaintField.Get(numberPicker)).Color = Android.Graphics.Color.Black;
                            ((EditText)child).SetTextColor(Android.Graphics.Color.Black);
                            numberPicker.Invalidate();
                            return true;
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                    }
                return false;
            }
        }
        public Android.Views.View view;
        public EditText firstname, lastname, cellnumber;
        public TextView countrycode;
        public Button nextbtn;

        public override void
        OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override Android.Views.View
        OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.registerCellphone, container, false);

            firstname = view.FindViewById<EditText>(Resource.Id.firstname);
            CustomInputFilter onlyletters = new CustomInputFilter(new Regex("^[a-zA-ZñÁáÉéÍíÓóÚú ]*$"));
            firstname.SetFilters(new IInputFilter[] { onlyletters });
            // Only a non-null stored name replaces the layout's default text.
            string storedFirstName = ((Aplicacion)Activity.Application).getUser().firstName;
            if (storedFirstName != null)
            {
                firstname.Text = storedFirstName;
            }

            lastname = view.FindViewById<EditText>(Resource.Id.lastname);
            lastname.SetFilters(new IInputFilter[] { onlyletters });
            string storedLastName = ((Aplicacion)Activity.Application).getUser().lastName;
            if (storedLastName != null)
            {
                lastname.Text = storedLastName;
            }
            
            countrycode = view.FindViewById<TextView>(Resource.Id.countrycode);
            
            // The stored number's first two characters are taken as the country code and the rest
            // as the local number: "525512345678" shows "(+52)" and "5512345678".
            string cell = ((Aplicacion)Activity.Application).getUser().cellPhone;
            if (cell != null && cell != "")
            {
                countrycode.Text = "(+"+cell.Substring(0,2)+")";
            }
            countrycode.Click += Countrycode_Click;

            cellnumber = view.FindViewById<EditText>(Resource.Id.cellnumber);
            if(cell != null && cell != "")
            {
                cellnumber.Text = cell.Substring(2);
            }

            nextbtn = view.FindViewById<Button>(Resource.Id.nextbtn);
            nextbtn.Click += Nextbtn_Click;

            return view;
        }

        private void Nextbtn_Click(object sender, EventArgs e)
        {
            string messages = "";
            // Every check runs so the alert lists all problems at once. The number is only checked
            // for a minimum of 10 characters here.
            if (firstname.Text == "")
            {
                messages+="-> Por favor introduzca su nombre.\n";
            }
            if (lastname.Text == "")
            {
                messages += "-> Por favor introduzca sus apellidos.\n";
            }
            if (countrycode.Text == "")
            {
                messages += "-> Por favor selecciona el país.\n";
            }
            if (cellnumber.Text == "")
            {
                messages += "-> Introduce tu numero de celular.\n";
            }
            else if (cellnumber.Text.Length < 10)
            {
                messages += "-> Introduce los diez digitos de tu numero de celular.\n";
            }
            if (messages == "")
            {
                // Matches the first run of digits, so "MEX (+52)" and "(+52)" both give "52" and
                // "USA (+01)" gives "01".
                Regex rgx = new Regex(@"[0-9]{1,}");
                int code;
                using (var rng = System.Security.Cryptography.RandomNumberGenerator.Create())
                {
                    byte[] bytes = new byte[4];
                    rng.GetBytes(bytes);
                    // The random unsigned value modulo 89999 falls between 0 and 89998, so the
                    // code is five digits, from 10000 to 99998.
                    code = 10000 + (int)(BitConverter.ToUInt32(bytes, 0) % 89999);
                }
                // The SMS task is started but not awaited; the next fragment is shown at once and
                // gets the same code as internalCode.
                new SendSMS(Activity,code.ToString(), rgx.Match(countrycode.Text)+cellnumber.Text).Execute();

                confirmsmsFragment newFragment = new confirmsmsFragment() { countryCode = rgx.Match(countrycode.Text).ToString(), cellPhone = cellnumber.Text, firstname = firstname.Text, lastname = lastname.Text,internalCode= code.ToString() };
                FragmentTransaction transaction = this.FragmentManager.BeginTransaction();
                transaction.Replace(Resource.Id.window, newFragment);
                // Adding to the back stack under this class name lets Back return to this form.
                transaction.AddToBackStack(this.Class.Name);
                transaction.Commit();
            }
            else
            {
                AlertDialog.Builder builder = new AlertDialog.Builder(this.Activity);
                builder.SetTitle("Error");
                builder.SetMessage(messages);
                builder.SetCancelable(true);
                builder.SetNegativeButton("Cerrar", (a, b) => {});
                builder.Show();
            }
        }
        /// <summary>
        /// Only these two entries are offered; sender is the country-code TextView, which the
        /// dialog updates in place.
        /// </summary>
        private void Countrycode_Click(object sender, EventArgs e)
        {
            TextView currtext = (TextView)sender;
            List<string> numbersandcountries = new List<string>();
            numbersandcountries.Add("USA (+01)");
            numbersandcountries.Add("MEX (+52)");

            new NumberPickerDialogFragment(Activity, currtext, numbersandcountries).Show(FragmentManager, "number");
        }
    }
}
