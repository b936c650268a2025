// Resource ids that the code names and Resources.designer.cs lacks; each nested class's
// series continues from its highest value in Resources.designer.cs.
namespace cyvelin
{
    public partial class Resource
    {
        public partial class Drawable
        {
            /// <summary>
            /// Each constant is compiled into the code that names it, so changing a value here
            /// means rebuilding that code. These five drawable ids run from 2130837603 to
            /// 2130837607 in steps of one, so the next drawable added here would take 2130837608.
            /// </summary>
            public const int android1 = 2130837603;
            public const int bg = 2130837604;
            public const int bluebutton = 2130837605;
            public const int button_normal = 2130837606;
            public const int category_all = 2130837607;
        }

        public partial class Id
        {
            /// <summary>
            /// Sixty-three view ids, 2131296459 through 2131296521, with names in ordinal order
            /// (capitals first) and values rising by one. Values must stay unique within Id,
            /// because FindViewById looks a view up by the number alone.
            /// </summary>
            public const int Email = 2131296459;
            public const int EventPrice = 2131296460;
            public const int EventTitle = 2131296461;
            public const int Eventtime = 2131296462;
            public const int acceptButton = 2131296463;
            public const int action_help = 2131296464;
            public const int anoynmous = 2131296465;
            public const int backbtn = 2131296466;
            public const int birthdate = 2131296467;
            public const int booknow = 2131296468;
            public const int btnc = 2131296469;
            public const int btncancel = 2131296470;
            public const int btnlogin = 2131296471;
            public const int btnok = 2131296472;
            public const int btnsave = 2131296473;
            public const int cancel_button = 2131296474;
            public const int done_button = 2131296475;
            public const int emailText = 2131296476;
            public const int eventDate = 2131296477;
            public const int eventDetailsContainer = 2131296478;
            public const int eventFacebookLetter = 2131296479;
            public const int eventFacebookValue = 2131296480;
            public const int eventGoogleLetter = 2131296481;
            public const int eventGoogleValue = 2131296482;
            public const int eventName = 2131296483;
            public const int eventTitleImage = 2131296484;
            public const int eventTitleText = 2131296485;
            public const int eventTwitterLetter = 2131296486;
            public const int eventTwitterValue = 2131296487;
            public const int event_list = 2131296488;
            public const int eventbanner = 2131296489;
            public const int eventdatetime = 2131296490;
            public const int eventimg = 2131296491;
            public const int gridview = 2131296492;
            public const int lostpassword = 2131296493;
            public const int menu_item_share = 2131296494;
            public const int mssgTxtvw = 2131296495;
            public const int nextstep = 2131296496;
            public const int nombreUsuario = 2131296497;
            /// <summary>
            /// np, number_picker and numberpicker are three separate ids, so a layout has to use
            /// the exact one its code looks up.
            /// </summary>
            public const int np = 2131296498;
            public const int number_picker = 2131296499;
            public const int numberpicker = 2131296500;
            public const int paymentDesc = 2131296501;
            public const int paymentamounts = 2131296502;
            public const int place = 2131296503;
            /// <summary>
            /// ticketsActivity places buyticket_details_fragment here, so the buyticketFragment
            /// layout needs a view group with this id.
            /// </summary>
            public const int placeholder = 2131296504;
            public const int referencia = 2131296505;
            public const int resentbtn = 2131296506;
            public const int session = 2131296507;
            public const int signin = 2131296508;
            public const int signinbutton = 2131296509;
            public const int spmonth = 2131296510;
            public const int spyear = 2131296511;
            public const int stepthree = 2131296512;
            public const int ticketamounts = 2131296513;
            public const int ticketdesc = 2131296514;
            public const int tickettxt = 2131296515;
            public const int totalamounts = 2131296516;
            public const int totallbl = 2131296517;
            public const int userlogin_pass = 2131296518;
            public const int userpass_comfirm = 2131296519;
            public const int webview = 2131296520;
            /// <summary>
            /// profileActivity uses this as the container for registerCellphone_fragment when the
            /// "gt" extra is 3.
            /// </summary>
            public const int window = 2131296521;
        }

        public partial class Layout
        {
            /// <summary>
            /// Twenty-three layouts, 2130968623 through 2130968645, in ordinal name order.
            /// </summary>
            public const int buyticket_payment = 2130968623;
            public const int card_ontap = 2130968624;
            public const int dateformat = 2130968625;
            public const int deposit_ticket_layout = 2130968626;
            public const int emailresentdialog = 2130968627;
            public const int eventitem = 2130968628;
            public const int eventlist = 2130968629;
            public const int fragment_login = 2130968630;
            public const int fragment_register = 2130968631;
            public const int fragment_welcome = 2130968632;
            public const int loadmoreEvenAct = 2130968633;
            /// <summary>
            /// SigninSignupActivity and eventActivity both set main_fragment as their content.
            /// </summary>
            public const int main_fragment = 2130968634;
            public const int new_category_layout = 2130968635;
            public const int number_pick = 2130968636;
            /// <summary>
            /// Layout.number_picker and Id.number_picker share a name but are different values in
            /// different classes, so one cannot be passed where the other is meant. number_pick,
            /// numberpiker and numpicker are further separate layouts.
            /// </summary>
            public const int number_picker = 2130968637;
            public const int numberpiker = 2130968638;
            public const int numpicker = 2130968639;
            public const int oxxo_layout = 2130968640;
            public const int publicitydialog = 2130968641;
            public const int registerCellphone = 2130968642;
            public const int registerstepone = 2130968643;
            public const int signupstepthree = 2130968644;
            public const int signupsteptwo = 2130968645;
        }

        public partial class Menu
        {
            /// <summary>
            /// Two menu ids, 2131558404 and 2131558405.
            /// </summary>
            public const int share_menu = 2131558404;
            public const int ticketsInfoMenu = 2131558405;
        }

        public partial class Mipmap
        {
            /// <summary>
            /// Four mipmap ids, 2130903050 through 2130903053.
            /// </summary>
            public const int buy_icon = 2130903050;
            public const int calendario = 2130903051;
            public const int tiket = 2130903052;
            public const int ubic_icon = 2130903053;
        }

        public partial class String
        {
            public const int numberpicker_cancel = 2131099682;
            public const int numberpicker_set = 2131099683;
            /// <summary>
            /// FromWhere reads domain, smsgateway, conektakey and typeofrun. citylist_fragment
            /// joins domain directly to "MobileApp/CityList", so the domain text has to end with a
            /// slash.
            /// </summary>
            public const int domain = 2131099684;
            public const int smsgateway = 2131099685;
            public const int conektakey = 2131099686;
            public const int typeofrun = 2131099687;
        }

        public partial class Style
        {
            public const int TextSubtitle = 2131427337;
        }
    }
}
