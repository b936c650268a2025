/*
 * Third registration step: lists interest categories by name in a multi-choice ListView with a
 * "Terminar" footer button. Pressing it hands the checked positions, the adapter and the
 * name-to-id map to RegisterStepThree. That task runs SaveDataStepThree off the UI thread:
 * positions become names through the adapter, names become ids through the map, and those ids are
 * serialized as JSON with the fields of user row 1 from SQLite. SendDataThree sets the done flag,
 * which OnPostExecute uses to either finish the host activity or show an error alert. AddItems is
 * a separate task that loads one page of events into its Model list behind a progress dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using System.Net.Http;
using System.Net;
using Java.Net;
using Org.Apache.Http.Impl.Client;
using Android.Util;
using Org.Apache.Http;
using Java.Security.Cert;
using SQLite;
using Org.Apache.Http.Client;
using System.Net.Http.Headers;
using Newtonsoft.Json;

namespace cyvelin
{
    /// <summary>
    /// Holds the same three values as StepThreeModel: the checked positions, the adapter that maps
    /// positions to names, and the name-to-id map.
    /// </summary>
    public class EventlistModel
    {
        public SparseBooleanArray Checked { get; set; }
        public ArrayAdapter<String> adapter { get; set; }
        public Dictionary<string, int> _list { get; set; }
    }
    /// <summary>
    /// Background task that shows a progress dialog, loads the first page of events for a fixed
    /// city with no category filter, copies them into Model, then dismisses the dialog.
    /// </summary>
    public class AddItems : Android.OS.AsyncTask
    {
        private ProgressDialog _progressDialog;
        private multiService _Service = new multiService();
        /// <summary>
        /// Items are appended on a thread-pool thread inside DoInBackground. Because that method
        /// waits for the fetch, Model is complete by the time OnPostExecute runs.
        /// </summary>
        public List<TableItem> Model = new List<TableItem>();

        private Context _context;
        public AddItems(Context context)
        {
            _context = context;
        }
        protected override void OnPreExecute()
        {
            base.OnPreExecute();
            _progressDialog = ProgressDialog.Show(_context, "Guardando Datos", "Espera...");
        }
        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            // Wait blocks the AsyncTask worker thread until the async fetch finishes. A failed
            // fetch comes out of Wait as an AggregateException thrown from DoInBackground.
            Task.Run(async delegate//the events are fetched before the task reports
            {
                List<TableItem> result = await _Service.FetchEventListAsync(129, 0, -1);

                // An empty result leaves Model unchanged. Each fetched item is copied field by
                // field into a new TableItem rather than added itself.
                if (result.Count > 0)
                {
                    foreach (TableItem item in result)
                    {
                        Model.Add(new TableItem(item.EventDetailId, item.EventTitle, item.EventDateTime, item.EventImage));

                    }
                }
            }).Wait();

            return true;

        }
        protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);
            _progressDialog.Dismiss();
        }
    }
    /// <summary>
    /// Fragment for the interest-selection step. The category map is built in OnCreate, the list
    /// and footer button in OnCreateView, and the save runs through RegisterStepThree.
    /// </summary>
    public class registerstepthree_fragment : Android.App.Fragment
    {
        /// <summary>
        /// Category name to id. Its keys are the list row labels, and its values are the ids sent
        /// for checked rows.
        /// </summary>
        public Dictionary<string, int> _list { get; set; }
        multiService _Service;
        private ProgressDialog _progressDialog;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var actionBar = Activity.ActionBar;
            actionBar.SetDisplayHomeAsUpEnabled(false);
            actionBar.SetDisplayShowHomeEnabled(false);//hides the icon
            actionBar.SetDisplayShowTitleEnabled(false);//no title bar
            actionBar.Title = "";
            actionBar.SetDisplayUseLogoEnabled(false);

            // The names must match the adapter text exactly, because SaveDataStepThree looks ids
            // up by the checked row's label. Add throws if a name is added twice.
            Dictionary<string, int> _dictionary = new Dictionary<string, int>();
            _dictionary.Add("Arte y Cultura", 29);
            _dictionary.Add("Con Causa", 30);
            _dictionary.Add("Concursos y Torneos", 31);
            _dictionary.Add("Conferencias y Pláticas", 32);
            _dictionary.Add("Cursos y Talleres", 33);
            _dictionary.Add("Deportes", 34);
            _dictionary.Add("Espiritualidad", 35);
            _dictionary.Add("Expos y Festivales", 36);
            _dictionary.Add("Familiares y Niños", 37);
            _dictionary.Add("Gastronomía", 38);
            _dictionary.Add("Música", 39);
            _dictionary.Add("Negocios y Networking", 40);
            _dictionary.Add("Política y Sociedad", 41);
            _dictionary.Add("Teatro y Espectáculos", 42);
            _dictionary.Add("Viajes y Aventura", 43);
            _dictionary.Add("Vida Nocturna", 44);

            _list = _dictionary;
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.signupstepthree, container, false);
            ListView list = view.FindViewById<ListView>(Resource.Id.list);
            // set the colors
            list.CacheColorHint = Color.Transparent;

            list.DividerHeight = 5;

            // Create a list adapter and assign it to the list
            String[] items = _list.Keys.ToArray();
            // SimpleListItemMultipleChoice gives each row a check mark. With ChoiceMode.Multiple
            // set below, the ListView tracks checked positions itself.
            ArrayAdapter<String> adapter = new ArrayAdapter<String>(Activity, Android.Resource.Layout.SimpleListItemMultipleChoice, items);
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            // Make the list multiple selectable
            list.ChoiceMode = ChoiceMode.Multiple;

            // The button is added as a list footer, so it scrolls with the rows instead of staying
            // fixed on screen.
            Button okButton = new Button(Activity) { Text = "Terminar" };
            okButton.Click += (a, s) =>
            {
                // CheckedItemPositions is keyed by row position. It can hold false entries for
                // rows that were checked and then unchecked; SaveDataStepThree filters those out.
                var Checked = list.CheckedItemPositions;
               

                _Service = new multiService();
                _progressDialog = new ProgressDialog(Activity);
                _progressDialog.Indeterminate = true;
                _progressDialog.SetTitle("Guardando Datos");
                _progressDialog.SetMessage("Espere...");

                // The checked positions, adapter and map are read at click time, so the task sees
                // the selection as it stands when the button is pressed.
                saveWithAsyncTask(Checked,adapter,_list);
            };
            okButton.SetBackgroundColor(Color.Rgb(247, 99, 60));
            okButton.SetTextAppearance(Activity, 16974255);
            // The footer is added before list.Adapter is assigned, which older Android versions
            // require for footer views.
            list.AddFooterView(okButton);

            list.Adapter = adapter;
            return view;

        }
        /// <summary>
        /// Bundles the checked positions, adapter and name-to-id map into one model, so the
        /// background task can resolve names and ids without the fragment. The string passed to
        /// Execute is not read by DoInBackground.
        /// </summary>
        private void saveWithAsyncTask(SparseBooleanArray _Checked,ArrayAdapter<String> _adapter, Dictionary<string, int> __list)
        {
            StepThreeModel Dmodel = new StepThreeModel() { adapter = _adapter, Checked = _Checked, _list = __list };
            
            new RegisterStepThree(Activity, _Service, Dmodel).Execute("greg");
        }
        public class StepThreeModel
        {
            public SparseBooleanArray Checked { get; set; }
            public ArrayAdapter<String> adapter { get; set; }
            public Dictionary<string, int> _list { get; set; }
        }
        /// <summary>
        /// Shows a progress dialog, runs SaveDataStepThree on the worker thread, then on the UI
        /// thread finishes the host activity when done is true or shows an error alert.
        /// </summary>
        public class RegisterStepThree : AsyncTask
        {

            private ProgressDialog _progressDialog;
            private multiService _Service;
            StepThreeModel Model;

            private Activity _context;
            /// <summary>
            /// Starts false, so OnPostExecute shows the error alert unless SendDataThree reaches
            /// its success path.
            /// </summary>
            bool done;
            public RegisterStepThree(Activity context, multiService Service, StepThreeModel model)
            {
                _context = context;
                _Service = Service;
                Model = model;
            }

            protected override void OnPreExecute()
            {
                base.OnPreExecute();
                _progressDialog = ProgressDialog.Show(_context, "Guardando Datos", "Espera...");
            }
            protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
            {
                SaveDataStepThree(Model);

                return true;

            }
            protected override void OnPostExecute(Java.Lang.Object result)
            {
                base.OnPostExecute(result);
                if (done)
                {
                    _progressDialog.Dismiss();
                    // Finishing the activity closes the whole screen that hosts this fragment, not
                    // just this step.
                    _context.Finish();
                }
                else
                {
                    _progressDialog.Dismiss();
                    var builder = new Android.App.AlertDialog.Builder(_context);
                    builder.SetTitle("Error");
                    builder.SetMessage("Nose pudo enviar la informacion intenta de nuevo mas tarde");
                    builder.SetCancelable(false);
                    // The neutral button only closes the alert. The user stays on this step and
                    // can press Terminar again.
                    builder.SetNeutralButton("Volver", delegate
                    {
                        return;
                    });
                    builder.Show();
                    return;
                }



            }
            /// <summary>
            /// Turns checked positions into names via the adapter, then names into ids via _list.
            /// It then builds the JSON from user row 1 and passes it to SendDataThree. For example,
            /// if the rows labelled "Arte y Cultura" and "Deportes" are checked, interests becomes
            /// [{"id":29},{"id":34}].
            /// </summary>
            public void SaveDataStepThree(StepThreeModel model)
            {
                List<String> CheckedList = new List<string>();
                for (int i = 0; i < model.Checked.Size(); i++)
                {
                    // The list has no header views and the footer comes after the adapter's rows,
                    // so a checked position indexes straight into the adapter.
                    int key = model.Checked.KeyAt(i);
                    if (model.Checked.ValueAt(i))
                    {
                        CheckedList.Add(model.adapter.GetItem(key));
                    }
                }
                DbConnect.DbConnect db = new DbConnect.DbConnect();
                using (SQLiteConnection con = db.InitilizeDb())
                {
                    // Reads the user row whose primary key is 1. Its fields fill every JSON
                    // property except interests.
                    DbConnect.UserTable user = con.Get<DbConnect.UserTable>(1);
                    string[] checkedNames = new string[CheckedList.Count];
                    for (int k = 0; k < CheckedList.Count; k++)
                    {
                        checkedNames[k] = CheckedList[k];
                    }
                    List<Dictionary<string, int>> _alist = new List<Dictionary<string, int>>();
                    foreach (string item in checkedNames)
                    {
                        int _id = 0;
                        // A name missing from _list leaves _id at 0, so it is still sent as
                        // {"id":0}.
                        model._list.TryGetValue(item, out _id);
                        Dictionary<string, int> _dic = new Dictionary<string, int>();
                        _dic.Add("id", _id);
                        _alist.Add(_dic);
                    }
                    // The anonymous object's property names become the JSON keys exactly as
                    // written, e.g. userId, cityId and interests.
                    var jsonserializedstring = JsonConvert.SerializeObject(new
                    {
                        userId = user.UserId,
                        firstName = user.firstName,
                        description = user.Description,
                        accountType = user.AccountType,
                        gender = user.Gender,
                        city = user.City,
                        cityId = user.CityId,
                        interests = _alist,
                    });
                    SendDataThree(jsonserializedstring);


                }
                
            }
            /// <summary>
            /// Downloads the CityList endpoint with WebClient and double-parses the body. It
            /// returns success with the re-serialized JSON, and sets done to true. Any exception
            /// from the download or parsing instead yields success=false with the exception's
            /// Source as debug text, and done set to false.
            /// </summary>
            public BelverixRestResult SendDataThree(string data)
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
                        done = true;
                    }
                }
                catch (Exception ex)
                {
                    result = new BelverixRestResult()
                    {
                        success = false,
                        message = "Error al intentar obtener la información del servidor",
                        debug = ex.Source
                    };
                    done = false;
                }
                return result;
            }
        }

      
    }
}
