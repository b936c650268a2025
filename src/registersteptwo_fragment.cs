/*
 * Second registration step: collects full name, birthdate, gender and city, then writes them into
 * user row 1 in SQLite and replaces the content frame with step three. When the view is created,
 * LoadCityList fills the shared city dictionary that the city picker reads later. The three picker
 * dialogs are nested DialogFragments that write their choice straight into static TextViews of the
 * fragment; the date dialog also shares the static res. If every field is filled, the step-three
 * button saves on a new thread and moves on only if the save succeeds. If any field is empty, it
 * asks first and then moves on without saving.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using SQLite;
using System.Globalization;
using Android.Media;
using Android.Util;
using Android.Graphics;
using Square.Picasso;
using Newtonsoft.Json;
using System.Net.Http;
using System.Net;
using System.IO;
using System.Security.Cryptography;
using Java.Net;
using Android.Content.PM;
using Android.Views.InputMethods;

namespace cyvelin
{
    public class registersteptwo_fragment : Android.App.Fragment
    {
        /// <summary>
        /// Progress dialog for the move to step three. It is shown on the UI thread and dismissed
        /// inside RunOnUiThread from the worker thread.
        /// </summary>
        public ProgressDialog busy;

        TextView fullname;
        /// <summary>
        /// These views are static so the nested picker dialogs can write into them without a
        /// reference to the fragment. They point at the views of the most recently created view.
        /// </summary>
        public static TextView birthdate;
        public static TextView gender;
        /// <summary>
        /// City name to id, filled in place by LoadCityList. The city picker receives this same
        /// instance, so it sees whatever has loaded by the time it opens.
        /// </summary>
        Dictionary<string, int> cityl = new Dictionary<string, int>();

        public static ProgressDialog _progressDialog;
        public static TextView city;
        /// <summary>
        /// Last result of DatePickerDialogFragment.check. It is reset to null each time a date
        /// dialog is built and stays null until one of its pickers changes.
        /// </summary>
        public static numpickerresult res;

        public override void OnPause()
        {
            base.OnPause();
            ((Aplicacion)Activity.Application).closeKeyboard(Activity);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var actionBar = Activity.ActionBar;
            actionBar.SetDisplayHomeAsUpEnabled(false);
            actionBar.SetDisplayShowHomeEnabled(false);//hides the icon
            actionBar.SetDisplayShowTitleEnabled(false);//no title bar
            actionBar.Title = "";
            actionBar.SetDisplayUseLogoEnabled(false);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.signupsteptwo, container, false);
            fullname = view.FindViewById<TextView>(Resource.Id.fullname);
            birthdate = view.FindViewById<TextView>(Resource.Id.birthdate);
            gender = view.FindViewById<TextView>(Resource.Id.gender);
            city = view.FindViewById<TextView>(Resource.Id.city);

            city.Click += (a, s) =>
            {
                // The city list may still be loading or may have failed. With zero entries the
                // picker's MaxValue would become -1, which NumberPicker rejects, so an alert is
                // shown instead.
                if (cityl.Count > 0)
                {

                    // The dictionary supplies the picker's labels, and the fourth number is
                    // applied as its starting value.
                    CityPickerDialogFragment picker = new CityPickerDialogFragment(Activity, 10, 1337, 42, cityl);
                    picker.Show(FragmentManager, "citylistpicker");
                }
                else
                {
                    var builder = new Android.App.AlertDialog.Builder(Activity);
                    builder.SetTitle("Listado vacio");
                    builder.SetMessage("No se encontraron ciudades");
                    builder.SetCancelable(false);
                    builder.SetNeutralButton("Volver", delegate
                    {
                        return;
                    });
                    builder.Show();
                }
            };

            Button stepthree = view.FindViewById<Button>(Resource.Id.stepthree);
            gender.Click += (a, s) =>
            {
                GenderPickerDialogFragment picker = new GenderPickerDialogFragment(Activity);
                picker.Show(FragmentManager, "genderpicker");
            };

            birthdate.Click += (a, s) =>
            {
                DatePickerDialogFragment picker = new DatePickerDialogFragment(Activity);
                picker.Show(FragmentManager, "birthdatepicker");
            };


            // Started every time the view is created, so coming back to this step reloads the
            // cities into cityl, which is cleared first on success.
            new LoadCityList(Activity, FragmentManager, cityl).Execute("");
            stepthree.Click += (a, s) =>
            {

                
                //Next
                
                if (fullname.Text == "" || birthdate.Text == "" || gender.Text == "" || city.Text == "")
                {
                    // Reached when any field is empty. Accepting skips saveanyway entirely, so
                    // nothing entered on this step is stored, and step three opens anyway.
                    var builder = new Android.App.AlertDialog.Builder(Activity);
                    builder.SetTitle("Error");
                    builder.SetMessage("Algunos campos no han sido llenados, ¿Deseas continuar?");
                    builder.SetCancelable(false);
                    builder.SetNeutralButton("Aceptar", delegate
                    {
                        busy = ProgressDialog.Show(Activity, "Espera por favor", "Guardando datos", true);
                        // The transaction is built on the new thread but committed inside
                        // RunOnUiThread, together with dismissing busy.
                        new Thread(new ThreadStart(async delegate
                        {
                            registerstepthree_fragment thisone = new registerstepthree_fragment();
                            FragmentTransaction ft = FragmentManager.BeginTransaction();
                            ft.Replace(Resource.Id.content_frame, thisone);
                            Activity.RunOnUiThread(() =>
                            {
                                busy.Dismiss();
                                ft.Commit();
                            });
                        })).Start();
                    });
                    builder.Show();


                }
                else
                {
                    // All fields are filled. saveanyway runs on a new thread, and the move to step
                    // three happens only after it returns without throwing.
                    busy = ProgressDialog.Show(Activity, "Espera por favor", "Guardando datos", true);
                    new Thread(new ThreadStart(async delegate
                    {
                        try
                        {
                            // Throws, for example, a FormatException when the birthdate text is
                            // not in dd/MM/yyyy form. That exception lands in the catch below.
                            await saveanyway();
                        }
                        catch (Exception)//nothing was stored: we say so and stay on this step
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                busy.Dismiss();
                                Toast.MakeText(Activity, "No se pudieron guardar tus datos, intenta de nuevo", ToastLength.Long).Show();
                            });
                            return;
                        }
                        // Reached only after a successful save. Commit and the dismissal of busy
                        // run together on the UI thread.
                        registerstepthree_fragment thisone = new registerstepthree_fragment();
                        FragmentTransaction ft = FragmentManager.BeginTransaction();
                        ft.Replace(Resource.Id.content_frame, thisone);
                        Activity.RunOnUiThread(() =>
                        {
                            busy.Dismiss();
                            ft.Commit();
                        });
                    })).Start();
                }
            };

            return view;
        }

        /// <summary>
        /// Overwrites name, gender, birthdate and city of user row 1 with the views' text and saves
        /// it with Update. The method has no await, so it runs synchronously on the calling thread.
        /// </summary>
        private async Task saveanyway()
        {
            DbConnect.DbConnect db = new DbConnect.DbConnect();
            using (SQLiteConnection con = db.InitilizeDb())
            {
                DbConnect.UserTable user = con.Get<DbConnect.UserTable>(1);
                user.firstName = fullname.Text;
                user.Gender = gender.Text;
                // The text must be a two-digit day and month followed by a four-digit year. That
                // is the form check writes into the birthdate view.
                user.Birthdate = DateTime.ParseExact(birthdate.Text, "dd/MM/yyyy", new CultureInfo("es-MX"));
                user.City = city.Text;
                con.Update(user);
            }
        }
        /// <summary>
        /// Shows a loading dialog and downloads the city list in the background. On the UI thread
        /// it then either refills the shared dictionary on success, or on failure shows the
        /// not-connected screen when the device has no connection.
        /// </summary>
        public class LoadCityList : Android.OS.AsyncTask
        {
            Context ctx;
            Dictionary<string, int> CDL;
            /// <summary>
            /// Set by DoInBackground on the worker thread and read by OnPostExecute on the UI
            /// thread.
            /// </summary>
            BelverixRestResult urbozrest;
            FragmentManager FM;
            public LoadCityList(Context _ctx, FragmentManager _fm, Dictionary<string, int> CityDic)
            {
                ctx = _ctx;
                CDL = CityDic;
                FM = _fm;
            }
            protected override void OnPreExecute()
            {
                base.OnPreExecute();
                // The dialog is kept in the fragment's static field so OnPostExecute can dismiss
                // it.
                registersteptwo_fragment._progressDialog = ProgressDialog.Show(ctx, "", "Cargando");
            }
            protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
            {
                urbozrest = AskList();
                return true;
            }

            protected override void OnPostExecute(Java.Lang.Object result)
            {
                base.OnPostExecute(result);
                if (urbozrest.success)
                {
                    // Clearing before the refill lets a repeated load replace the old entries. Add
                    // throws if two cities share a name.
                    CDL.Clear();
                    // On success, message holds JSON text produced by AskList, which is parsed
                    // here into CityItemList entries.
                    var serie = JsonConvert.DeserializeObject<List<CityItemList>>(urbozrest.message);
                    foreach (var item in serie)
                    {
                        CDL.Add(item.Name, item.Id);
                    }
                    _progressDialog.Dismiss();
                }
                else
                {
                    _progressDialog.Dismiss();
                    // On failure with a working connection the dialog simply closes, leaving cityl
                    // as it was.
                    if (!ConnectionHelper.isConnectedOrConnecting(ctx))
                    {
                        notconnected_fragment thisone = new notconnected_fragment();
                        thisone.textmessage = "Sin acceso a internet, revisa tu conexión e intenta de nuevo.";
                        FragmentTransaction ft = FM.BeginTransaction();
                        ft.Replace(Resource.Id.content_frame, thisone);
                        // this.Class.Name is the task's own class name, used here as the
                        // back-stack entry name.
                        ft.AddToBackStack(this.Class.Name);
                        ft.Commit();
                    }

                }

            }
            /// <summary>
            /// Downloads CityList synchronously with WebClient and parses the body twice, so a
            /// plain JSON list and a JSON string wrapping one both work. The result's message is
            /// the re-serialized JSON. Any failure during the download or the parsing gives
            /// success=false.
            /// </summary>
            BelverixRestResult AskList()
            {
                FromWhere domain = new FromWhere();

                BelverixRestResult result = new BelverixRestResult();
                try
                {
                    using (var client = new WebClient())
                    {
                        var json = client.DownloadString(domain.DomainConnect() + "MobileApp/CityList");
                        var message = JsonConvert.DeserializeObject(JsonConvert.DeserializeObject(json).ToString());

                        result = new BelverixRestResult()
                        {
                            success = true,
                            message = message.ToString(),
                        };

                    }
                }
                catch (Exception)
                {
                    result = new BelverixRestResult()
                    {
                        success = false,
                        message = "error internet"
                    };
                }
                return result;
            }
        }
        /// <summary>
        /// Shows the city names in a NumberPicker whose values are indexes from 0 to Count-1. Set
        /// writes the name at the chosen index into the static city view. Only the name is written;
        /// the id stays in the dictionary.
        /// </summary>
        class CityPickerDialogFragment : DialogFragment
        {
            private readonly Context _context;
            private readonly int _min;
            private readonly int _max;
            private readonly int _current;
            private readonly Dictionary<string, int> _list;

            public CityPickerDialogFragment(Context context, int min, int max, int current, Dictionary<string, int> list)
            {
                _context = context;
                _min = min;
                _max = max;
                _current = current;
                _list = list;
            }

            public override Dialog OnCreateDialog(Bundle savedState)
            {
                var view = ((LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.numpicker, null);
                var numberPicker = view.FindViewById<NumberPicker>(Resource.Id.numberPicker);


                numberPicker.MaxValue = _list.Count - 1;
                numberPicker.MinValue = 0;
                // Value is set after the range, and NumberPicker keeps it within 0..MaxValue.
                numberPicker.Value = _current;

                string[] keys = new string[_list.Keys.Count];
                _list.Keys.CopyTo(keys, 0);
                // SetDisplayedValues needs at least MaxValue-MinValue+1 strings. keys holds
                // exactly Count, which matches; for example, three cities give MaxValue 2 and
                // three labels.
                numberPicker.SetDisplayedValues(keys);

                var builder = new AlertDialog.Builder(_context);
                builder.SetView(view);

                builder.SetNegativeButton(Resource.String.numberpicker_cancel, delegate
                {
                    // Nothing to do other than to close the dialog (which is done automatically)
                });

                builder.SetPositiveButton(Resource.String.numberpicker_set, delegate
                {
                    // keys is captured by the delegate, so the chosen index maps back to the same
                    // array that was displayed.
                    String dataSelected = (keys[numberPicker.Value]);
                    registersteptwo_fragment.city.Text = dataSelected;

                });
                return builder.Create();
            }
        }
        /// <summary>
        /// Picker over two fixed labels. Index 0 or 1 selects the text written into the static
        /// gender view.
        /// </summary>
        class GenderPickerDialogFragment : DialogFragment
        {
            private readonly Context _context;

            public GenderPickerDialogFragment(Context context)
            {
                _context = context;

            }

            public override Dialog OnCreateDialog(Bundle savedState)
            {
                var view = ((LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.numpicker, null);
                var numberPicker = view.FindViewById<NumberPicker>(Resource.Id.numberPicker);


                numberPicker.MaxValue = 1;
                numberPicker.MinValue = 0;

                String[] keys = { "Hombre", "Mujer" };

                numberPicker.SetDisplayedValues(keys);

                var builder = new AlertDialog.Builder(_context);
                builder.SetView(view);

                builder.SetNegativeButton(Resource.String.numberpicker_cancel, delegate
                {
                    // Nothing to do other than to close the dialog (which is done automatically)
                });

                builder.SetPositiveButton(Resource.String.numberpicker_set, delegate
                {
                    String dataSelected = (keys[numberPicker.Value]);
                    registersteptwo_fragment.gender.Text = dataSelected;

                });
                return builder.Create();
            }
        }
        /// <summary>
        /// Three NumberPickers for day, month and year. Every change revalidates the combination
        /// through check, puts the result in the dialog title, and enables Set only for a real date
        /// that is not in the future. Set copies the last checked text into the birthdate view.
        /// </summary>
        class DatePickerDialogFragment : DialogFragment
        {
            private readonly Context _context;
            public AlertDialog dlg;


            public DatePickerDialogFragment(Context context)
            {
                _context = context;
                
            }

            public override Dialog OnCreateDialog(Bundle savedState)
            {
                res = null;//no date of an earlier dialog
                var today = System.DateTime.Now;
                var view = ((LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.dateformat, null);
                var day = view.FindViewById<NumberPicker>(Resource.Id.day);
                day.SetFormatter(new MyTwoDigitFormatter());
                var month = view.FindViewById<NumberPicker>(Resource.Id.month);
                month.SetFormatter(new MyTwoDigitFormatter());
                var year = view.FindViewById<NumberPicker>(Resource.Id.year);

                day.MinValue = 1;
                day.MaxValue = 31;
                month.MinValue = 1;
                month.MaxValue = 12;

                var yearvar = today.Year;
                // The year range runs from 100 years before the current year up to the current
                // year. Day and month start at their minimum of 1.
                var yearmin = yearvar - 100;

                year.MinValue = yearmin;
                year.MaxValue = yearvar;
                year.Value = yearvar;
                
                // An existing birthdate reopens the dialog on that date. The text comes from
                // check, so it parses as dd/MM/yyyy.
                if (birthdate.Text != "")
                {
                    today = DateTime.ParseExact(birthdate.Text, "dd/MM/yyyy", new CultureInfo("es-MX"));
                    day.Value = today.Day;
                    month.Value = today.Month;
                    year.Value = today.Year;
                }
                var builder = new AlertDialog.Builder(_context);
                builder.SetTitle("fecha de nacimiento");
                builder.SetView(view);

                builder.SetNegativeButton(Resource.String.numberpicker_cancel, delegate
                {
                    // Nothing to do other than to close the dialog (which is done automatically)
                });

                // res stays null until a picker is moved, so pressing Set right away leaves the
                // birthdate view unchanged.
                builder.SetPositiveButton(Resource.String.numberpicker_set, delegate
                {
                    if (res != null)
                    {
                        registersteptwo_fragment.birthdate.Text = res.Date;
                    }
                });
                // dlg is created before the ValueChanged handlers are attached, because those
                // handlers read dlg.
                dlg = builder.Create();

                // Example: day 31 with month 4 makes new DateTime throw, so check returns "fecha
                // invalida" as the title and Set is disabled.
                day.ValueChanged += (a, s) =>
                {
                    res = check(day.Value, month.Value, year.Value);
                    if (res.Boolean == false)
                    {
                        dlg.SetTitle(res.Date);

                        dlg.GetButton((int)DialogButtonType.Positive).Enabled = res.Boolean;

                    } //wrong date
                    else
                    {
                        dlg.SetTitle(res.Date);

                        dlg.GetButton((int)DialogButtonType.Positive).Enabled = res.Boolean;

                    }//correct date
                   
                };
                month.ValueChanged += (a, s) =>
                {
                    res = check(day.Value, month.Value, year.Value);
                    if (res.Boolean == false)
                    {
                        dlg.SetTitle(res.Date);

                        dlg.GetButton((int)DialogButtonType.Positive).Enabled = res.Boolean;

                    } //wrong date
                    else
                    {
                        dlg.SetTitle(res.Date);

                        dlg.GetButton((int)DialogButtonType.Positive).Enabled = res.Boolean;

                    }//correct date
                };
                year.ValueChanged += (a, s) =>
                {
                    res = check(day.Value, month.Value, year.Value);
                    if (res.Boolean == false)
                    {
                        dlg.SetTitle(res.Date);

                        dlg.GetButton((int)DialogButtonType.Positive).Enabled = res.Boolean;

                    } //wrong date
                    else
                    {
                        dlg.SetTitle(res.Date);

                        dlg.GetButton((int)DialogButtonType.Positive).Enabled = res.Boolean;
                    }
                };

                return dlg;
            }
            /// <summary>
            /// Builds a DateTime from the three values. An impossible combination throws and is
            /// caught as invalid. A real date later than today is still formatted as dd/MM/yyyy but
            /// flagged false, so the title shows it while Set stays disabled.
            /// </summary>
            public numpickerresult check(int d, int m, int y)
            {
                try
                {
                    var valid = true;
                    DateTime DateToCompare = new DateTime(y, m, d);
                    if (DateToCompare.Date > System.DateTime.Now.Date)
                    {
                        valid = false;
                    }

                    return new numpickerresult()
                    {
                        Boolean = valid,
                        Date = DateToCompare.Date.ToString("dd/MM/yyyy", new CultureInfo("es-MX"))
                    };
                }
                catch (Exception)
                {
                    return new numpickerresult()
                    {
                        Boolean = false,
                        Date = "fecha invalida"
                    };
                }

            }
        }
        /// <summary>
        /// Pads to two digits, so 7 is shown as 07 while the picker's stored value stays 7.
        /// </summary>
        public class MyTwoDigitFormatter : Java.Lang.Object, NumberPicker.IFormatter
        {
            public string Format(int value)
            {
                return String.Format("{0:D2}", value);
            }
        }


        /// <summary>
        /// Requests CityList with a blocking GetResponse and reads the whole body. A non-OK status
        /// that reaches the check gives success=false with the status name in debug. A parse
        /// failure or a request failure gives success=false with the exception's Source. Success
        /// carries the re-serialized JSON.
        /// </summary>
        public async Task<BelverixRestResult> FetchCityIdAsync()
        {

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new System.Uri(new FromWhere().DomainConnect() + "MobileApp/CityList"));
            request.ContentType = "application/json";
            request.Method = "GET";

            try
            {
                using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
                {
                    if (response.StatusCode != HttpStatusCode.OK)
                        return new BelverixRestResult()
                        {
                            success = false,
                            message = "Error al intentar obtener la información del servidor",
                            debug = Convert.ToString(response.StatusCode)
                        };

                    using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                    {
                        var content = reader.ReadToEnd();
                        // This inner try is for parse failures, so they return from here rather
                        // than reaching the outer catch, which handles request failures.
                        try
                        {
                            var message = JsonConvert.DeserializeObject(JsonConvert.DeserializeObject(content).ToString());
                            return new BelverixRestResult()
                            {
                                success = true,
                                message = message.ToString(),
                            };
                        }
                        catch (Exception ex)
                        {
                            return new BelverixRestResult()
                            {
                                success = false,
                                message = "Error al intentar obtener la información del servidor",
                                debug = ex.Source
                            };
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                return new BelverixRestResult()
                {
                    success = false,
                    message = "Error al intentar obtener la información del servidor",
                    debug = ex.Source
                };
            }
        }

    }
}
