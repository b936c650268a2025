namespace cyvelin {
    using System;
    
    /// <summary>
    ///  Wrapper for Android resources.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
    public partial class Resource {
        static Resource() {
            Android.Runtime.ResourceIdManager.UpdateIdValues();
        }
        
        public static void UpdateIdValues() {
        }
        
        /// <summary>
        ///  Wrapper for structure Array.
        /// </summary>
        public partial class Array {
            public const int empty_menu_array = 2131492870;
            
            public const int eventswithtickets_array = 2131492866;
            
            public const int menu_A_array = 2131492868;
            
            public const int menu_B_array = 2131492869;
            
            public const int month_arrays = 2131492873;
            
            public const int profile_array = 2131492867;
            
            public const int sports_array = 2131492864;
            
            public const int ticket_qty_arrays = 2131492872;
            
            public const int ticket_type = 2131492871;
            
            public const int tickets_array = 2131492865;
            
            public const int years_arrays = 2131492874;
            
            static Array() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Array() {
            }
        }
        
        /// <summary>
        ///  Wrapper for structure Attribute.
        /// </summary>
        public partial class Attribute {
            public const int circleCrop = 2130771970;
            
            public const int imageAspectRatio = 2130771969;
            
            public const int imageAspectRatioAdjust = 2130771968;
            
            public const int layoutManager = 2130771971;
            
            public const int reverseLayout = 2130771973;
            
            public const int spanCount = 2130771972;
            
            public const int stackFromEnd = 2130771974;
            
            static Attribute() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Attribute() {
            }
        }
        
        /// <summary>
        ///  Wrapper for structure Color.
        /// </summary>
        public partial class Color {
            public const int blue2 = 2131361799;
            
            public const int blue25 = 2131361800;
            
            public const int gray = 2131361805;
            
            public const int green = 2131361804;
            
            public const int grey05 = 2131361801;
            
            public const int orange4 = 2131361797;
            
            public const int orange5 = 2131361798;
            
            public const int orangeurboz = 2131361793;
            
            public const int transparent = 2131361806;
            
            public const int urblack = 2131361794;
            
            public const int belverix = 2131361792;
            
            public const int white1 = 2131361802;
            
            public const int white2 = 2131361803;
            
            public const int yellow1 = 2131361795;
            
            public const int yellow2 = 2131361796;
            
            static Color() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Color() {
            }
        }
        
        /// <summary>
        ///  Wrapper for structure Dimension.
        /// </summary>
        public partial class Dimension {
            public const int item_touch_helper_max_drag_scroll_per_frame = 2131230720;
            
            public const int item_touch_helper_swipe_escape_max_velocity = 2131230721;
            
            public const int item_touch_helper_swipe_escape_velocity = 2131230722;
            
            static Dimension() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Dimension() {
            }
        }
        
        /// <summary>
        ///  Wrapper for structure Drawable.
        /// </summary>
        public partial class Drawable {
            public const int ab_background_textured_belverix = 2130837504;
            
            public const int acc = 2130837505;
            
            public const int account = 2130837506;
            
            public const int alertbtn = 2130837507;
            
            public const int allcategories = 2130837508;
            
            public const int americanexpress = 2130837509;
            
            public const int arrowspinner = 2130837510;
            
            public const int backgroundimage = 2130837511;
            
            public const int barcode = 2130837512;
            
            public const int buyticketsbtn = 2130837513;
            
            public const int buyticketsxml = 2130837514;
            
            public const int category29 = 2130837515;
            
            public const int category30 = 2130837516;
            
            public const int category31 = 2130837517;
            
            public const int category32 = 2130837518;
            
            public const int category33 = 2130837519;
            
            public const int category34 = 2130837520;
            
            public const int category35 = 2130837521;
            
            public const int category36 = 2130837522;
            
            public const int category37 = 2130837523;
            
            public const int category38 = 2130837524;
            
            public const int category39 = 2130837525;
            
            public const int category40 = 2130837526;
            
            public const int category41 = 2130837527;
            
            public const int category42 = 2130837528;
            
            public const int category43 = 2130837529;
            
            public const int category44 = 2130837530;
            
            public const int checkcircle = 2130837531;
            
            public const int CityLocation = 2130837532;
            
            public const int closebtnsq = 2130837533;
            
            public const int closebtnsqpressed = 2130837534;
            
            public const int codigo_qr_belverix = 2130837535;
            
            public const int Contrasena = 2130837536;
            
            public const int creditacepted = 2130837537;
            
            public const int date_icon = 2130837538;
            
            public const int description_icon = 2130837539;
            
            public const int edittextselector = 2130837540;
            
            public const int fbc = 2130837541;
            
            public const int felicidadesh = 2130837542;
            
            public const int General = 2130837543;
            
            public const int gif_boleto = 2130837544;
            
            public const int gif_belverix = 2130837545;
            
            public const int glgc = 2130837546;
            
            public const int gray = 2130837547;
            
            public const int icsf_29 = 2130837548;
            
            public const int icsf_30 = 2130837549;
            
            public const int icsf_31 = 2130837550;
            
            public const int icsf_32 = 2130837551;
            
            public const int icsf_33 = 2130837552;
            
            public const int icsf_34 = 2130837553;
            
            public const int icsf_35 = 2130837554;
            
            public const int icsf_36 = 2130837555;
            
            public const int icsf_37 = 2130837556;
            
            public const int icsf_38 = 2130837557;
            
            public const int icsf_39 = 2130837558;
            
            public const int icsf_40 = 2130837559;
            
            public const int icsf_41 = 2130837560;
            
            public const int icsf_42 = 2130837561;
            
            public const int icsf_43 = 2130837562;
            
            public const int icsf_44 = 2130837563;
            
            public const int logologin = 2130837564;
            
            public const int mastercard = 2130837565;
            
            public const int pill = 2130837566;
            
            public const int Preferencias = 2130837567;
            
            public const int price_icon = 2130837568;
            
            public const int profileselector = 2130837569;
            
            public const int qr = 2130837570;
            
            public const int rounded_corner = 2130837571;
            
            public const int rounded_corner_gray_btn = 2130837572;
            
            public const int rounded_corner_gray_spinner = 2130837573;
            
            public const int rounded_corner_green_btn = 2130837574;
            
            public const int rounded_corner_selected = 2130837575;
            
            public const int rounded_corner_spinner = 2130837576;
            
            public const int rounded_corner_spinner_disabled = 2130837577;
            
            public const int rounded_corner_spinner_selected = 2130837578;
            
            public const int rounded_corner_belverix_btn = 2130837579;
            
            public const int roundxbutton = 2130837580;
            
            public const int showticketsbtn = 2130837581;
            
            public const int showticketsxml = 2130837582;
            
            public const int sloganlogin = 2130837583;
            
            public const int spinnerselector = 2130837584;
            
            public const int ticket_icon = 2130837585;
            
            public const int ticketpill = 2130837586;
            
            public const int twtc = 2130837587;
            
            public const int urbozgif1 = 2130837588;
            
            public const int urbozgif10 = 2130837589;
            
            public const int urbozgif11 = 2130837590;
            
            public const int urbozgif12 = 2130837591;
            
            public const int urbozgif2 = 2130837592;
            
            public const int urbozgif3 = 2130837593;
            
            public const int urbozgif4 = 2130837594;
            
            public const int urbozgif5 = 2130837595;
            
            public const int urbozgif6 = 2130837596;
            
            public const int urbozgif7 = 2130837597;
            
            public const int urbozgif8 = 2130837598;
            
            public const int urbozgif9 = 2130837599;
            
            public const int urbozlogoorange = 2130837600;
            
            public const int venue_icon = 2130837601;
            
            public const int visa = 2130837602;
            
            static Drawable() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Drawable() {
            }
        }
        
        /// <summary>
        ///  Wrapper for structure Id.
        /// </summary>
        public partial class Id {
            public const int Cityinput = 2131296337;
            
            public const int EventimageDetail = 2131296360;
            
            public const int Location = 2131296333;
            
            public const int acceptedcard = 2131296303;
            
            public const int action_websearch = 2131296455;
            
            public const int adjust_height = 2131296257;
            
            public const int adjust_width = 2131296258;
            
            public const int avoiduser = 2131296440;
            
            public const int billdetail = 2131296286;
            
            public const int bodycont = 2131296452;
            
            public const int boletostext = 2131296434;
            
            public const int bottomdiv = 2131296272;
            
            public const int buyDate = 2131296449;
            
            public const int buybtn = 2131296324;
            
            public const int buyticketbtn = 2131296437;
            
            public const int c0 = 2131296388;
            
            public const int c29 = 2131296387;
            
            public const int c30 = 2131296389;
            
            public const int c31 = 2131296390;
            
            public const int c32 = 2131296391;
            
            public const int c33 = 2131296392;
            
            public const int c34 = 2131296393;
            
            public const int c35 = 2131296394;
            
            public const int c36 = 2131296395;
            
            public const int c37 = 2131296396;
            
            public const int c38 = 2131296397;
            
            public const int c39 = 2131296398;
            
            public const int c40 = 2131296399;
            
            public const int c41 = 2131296400;
            
            public const int c42 = 2131296401;
            
            public const int c43 = 2131296402;
            
            public const int c44 = 2131296403;
            
            public const int cancelbtn = 2131296276;
            
            public const int cancelbtndialog = 2131296354;
            
            public const int cardnumber = 2131296305;
            
            public const int categoryImg = 2131296352;
            
            public const int ccv = 2131296308;
            
            public const int cellnumber = 2131296423;
            
            public const int centerdiv = 2131296313;
            
            public const int centerdiv1 = 2131296322;
            
            public const int centerdiv2 = 2131296323;
            
            public const int centerqr = 2131296447;
            
            public const int city = 2131296429;
            
            public const int clabe = 2131296410;
            
            public const int closebtn = 2131296331;
            
            public const int closepublicitybtn = 2131296419;
            
            public const int codigosms = 2131296341;
            
            public const int conexionmsj = 2131296404;
            
            public const int confirmpassword = 2131296416;
            
            public const int contactus = 2131296343;
            
            public const int content_frame = 2131296261;
            
            public const int countrycode = 2131296422;
            
            public const int day = 2131296353;
            
            public const int details = 2131296371;
            
            public const int discover = 2131296334;
            
            public const int drawer_layout = 2131296260;
            
            public const int email = 2131296424;
            
            public const int eventCity = 2131296432;
            
            public const int eventdate = 2131296278;
            
            public const int eventdayofmonth = 2131296350;
            
            public const int eventdayofweek = 2131296349;
            
            public const int eventdetailbody = 2131296359;
            
            public const int eventimage = 2131296344;
            
            public const int eventmonth = 2131296351;
            
            public const int eventname = 2131296277;
            
            public const int eventtime = 2131296348;
            
            public const int eventtitle = 2131296347;
            
            public const int eventtitledetail = 2131296372;
            
            public const int facebookdiv = 2131296362;
            
            public const int fbletter = 2131296364;
            
            public const int fbtcount = 2131296363;
            
            public const int findevents = 2131296338;
            
            public const int finish = 2131296358;
            
            public const int firstname = 2131296420;
            
            public const int folio = 2131296318;
            
            public const int forgotPassword = 2131296384;
            
            public const int fullname = 2131296310;
            
            public const int gender = 2131296428;
            
            public const int glgletter = 2131296370;
            
            public const int glgtcount = 2131296369;
            
            public const int googlediv = 2131296368;
            
            public const int gototerms = 2131296450;
            
            public const int gridbody = 2131296385;
            
            public const int htmlFromBelverix = 2131296356;
            
            public const int image = 2131296377;
            
            public const int imageButton1 = 2131296441;
            
            public const int imageButton2 = 2131296443;
            
            public const int imageView1 = 2131296320;
            
            public const int imageView2 = 2131296329;
            
            public const int imgbackrel = 2131296326;
            
            public const int item_touch_helper_previous_elevation = 2131296256;
            
            public const int itemicon = 2131296435;
            
            public const int itemstatus = 2131296451;
            
            public const int itemtext = 2131296436;
            
            public const int kindofpayment = 2131296284;
            
            public const int l1 = 2131296289;
            
            public const int l2 = 2131296292;
            
            public const int l3 = 2131296298;
            
            public const int l4 = 2131296301;
            
            public const int lastname = 2131296421;
            
            public const int left_drawer = 2131296262;
            
            public const int leftdetail = 2131296413;
            
            public const int leftdiv = 2131296345;
            
            public const int leftqr = 2131296446;
            
            public const int line1 = 2131296287;
            
            public const int line2 = 2131296291;
            
            public const int line3 = 2131296297;
            
            public const int line4 = 2131296300;
            
            public const int linearLayout1 = 2131296273;
            
            public const int linearLayout2 = 2131296269;
            
            public const int linearLayout3 = 2131296314;
            
            public const int linearLayout4 = 2131296328;
            
            public const int linearLayout5 = 2131296438;
            
            public const int linearbody = 2131296325;
            
            public const int list = 2131296374;
            
            public const int loginbtn = 2131296383;
            
            public const int logologin = 2131296379;
            
            public const int menu_item_action_provider_action_bar = 2131296456;
            
            public const int menu_item_action_provider_overflow = 2131296457;
            
            public const int menu_item_share_action_provider_action_bar = 2131296458;
            
            public const int messagevalidation = 2131296431;
            
            public const int month = 2131296306;
            
            public const int monthspinner = 2131296311;
            
            public const int mount = 2131296411;
            
            public const int mounttext = 2131296315;
            
            public const int nextbtn = 2131296274;
            
            public const int nextbtnone = 2131296426;
            
            public const int nextbtntwo = 2131296430;
            
            public const int none = 2131296259;
            
            public const int numberPicker = 2131296406;
            
            public const int ofyourcity = 2131296336;
            
            public const int ownername = 2131296304;
            
            public const int password = 2131296382;
            
            public const int paybtn = 2131296309;
            
            public const int paymentType = 2131296285;
            
            public const int paymentdata = 2131296302;
            
            public const int paymentdescription = 2131296265;
            
            public const int paymentdetail = 2131296293;
            
            public const int paymentname = 2131296409;
            
            public const int prevbtn = 2131296275;
            
            public const int price = 2131296445;
            
            public const int publicityimg = 2131296418;
            
            public const int quantityoftickets = 2131296283;
            
            public const int regbtn = 2131296425;
            
            public const int registerbtn = 2131296439;
            
            public const int relativeLayout1 = 2131296264;
            
            public const int relativeLayout2 = 2131296453;
            
            public const int relativebody = 2131296386;
            
            public const int resent = 2131296357;
            
            public const int rightdetail = 2131296414;
            
            public const int rightqr = 2131296448;
            
            public const int savebtndialog = 2131296355;
            
            public const int savepsswd = 2131296417;
            
            public const int scrollView1 = 2131296316;
            
            public const int scrollcitylist = 2131296332;
            
            public const int settingslist = 2131296376;
            
            public const int showticketbtn = 2131296321;
            
            public const int slogan = 2131296380;
            
            public const int socialdiv = 2131296361;
            
            public const int space = 2131296294;
            
            public const int space1 = 2131296288;
            
            public const int space2 = 2131296319;
            
            public const int space3 = 2131296295;
            
            public const int swipe_refresh_layout = 2131296375;
            
            public const int tableRow1 = 2131296267;
            
            public const int tabledetail = 2131296373;
            
            public const int textView1 = 2131296280;
            
            public const int textView17 = 2131296268;
            
            public const int textView18 = 2131296270;
            
            public const int textView2 = 2131296327;
            
            public const int textView20 = 2131296271;
            
            public const int textView3 = 2131296330;
            
            public const int textView4 = 2131296339;
            
            public const int textView5 = 2131296407;
            
            public const int textView6 = 2131296408;
            
            public const int textView7 = 2131296266;
            
            public const int textView8 = 2131296412;
            
            public const int textView9 = 2131296415;
            
            public const int thebestevents = 2131296335;
            
            public const int ticketcount = 2131296433;
            
            public const int ticketdescription = 2131296282;
            
            public const int ticketdetail = 2131296290;
            
            public const int ticketsHelp = 2131296454;
            
            public const int tickettype = 2131296281;
            
            public const int topdiv = 2131296263;
            
            public const int total = 2131296299;
            
            public const int tryagain = 2131296342;
            
            public const int trybutton = 2131296405;
            
            public const int twiterdiv = 2131296365;
            
            public const int twtletter = 2131296367;
            
            public const int twttcount = 2131296366;
            
            public const int txtevent = 2131296346;
            
            public const int type = 2131296317;
            
            public const int ubd = 2131296427;
            
            public const int urbozgif = 2131296442;
            
            public const int urbozlink = 2131296340;
            
            public const int username = 2131296381;
            
            public const int venuename = 2131296444;
            
            public const int view1 = 2131296279;
            
            public const int view2 = 2131296296;
            
            public const int webcontent = 2131296378;
            
            public const int year = 2131296307;
            
            public const int yearspinner = 2131296312;
            
            static Id() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Id() {
            }
        }
        
        /// <summary>
        ///  Wrapper for structure Integer.
        /// </summary>
        public partial class Integer {
            public const int google_play_services_version = 2131165184;
            
            static Integer() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Integer() {
            }
        }
        
        /// <summary>
        ///  Wrapper for structure Layout.
        /// </summary>
        public partial class Layout {
            public const int activity_navigation_drawer = 2130968576;
            
            public const int buyticketdetailsFragment = 2130968577;
            
            public const int buyticketFragment = 2130968578;
            
            public const int buyticketliteFragment = 2130968579;
            
            public const int buyticketpaymentFragment = 2130968580;
            
            public const int buyticketsuccess = 2130968581;
            
            public const int buyticketsuccessFragment = 2130968582;
            
            public const int categorylistFragment = 2130968583;
            
            public const int ceditcardsbannerDialog = 2130968584;
            
            public const int citylistFragment = 2130968585;
            
            public const int confirmsmsFragment = 2130968586;
            
            public const int customitem = 2130968587;
            
            public const int customLeftCategory = 2130968588;
            
            public const int customRightCategory = 2130968589;
            
            public const int customwhiteDialog = 2130968590;
            
            public const int DatePickerDialog = 2130968591;
            
            public const int depositPaymentFragment = 2130968592;
            
            public const int drawer_list_item = 2130968593;
            
            public const int eventdetailFragment = 2130968594;
            
            public const int eventlistFragment = 2130968595;
            
            public const int eventlistticketsFragment = 2130968596;
            
            public const int fragment_menu = 2130968597;
            
            public const int helpticketsFragment = 2130968598;
            
            public const int loginFragment = 2130968599;
            
            public const int newcategoryfragment = 2130968600;
            
            public const int newcategorylistFragment = 2130968601;
            
            public const int notconectedFragment = 2130968602;
            
            public const int NumberPickerDialog = 2130968603;
            
            public const int oxxoPaymentFragment = 2130968604;
            
            public const int passwordFragment = 2130968605;
            
            public const int profileFragment = 2130968606;
            
            public const int publicitybannerDialog = 2130968607;
            
            public const int registercellphoneFragment = 2130968608;
            
            public const int registerFragment = 2130968609;
            
            public const int registersteponeFragment = 2130968610;
            
            public const int RegisterStepThree = 2130968611;
            
            public const int registersteptwoFragment = 2130968612;
            
            public const int resentDialog = 2130968613;
            
            public const int secondticketListFragment = 2130968614;
            
            public const int setting_item = 2130968615;
            
            public const int temporalcitylistFragment = 2130968616;
            
            public const int temporalwelcomeFragment = 2130968617;
            
            public const int ticketdetailFragment = 2130968618;
            
            public const int ticketItemList = 2130968619;
            
            public const int ticketListFragment = 2130968620;
            
            public const int Welcome = 2130968621;
            
            public const int welcomeFragment = 2130968622;
            
            static Layout() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Layout() {
            }
        }
        
        /// <summary>
        ///  Wrapper for structure Menu.
        /// </summary>
        public partial class Menu {
            public const int help_action_provider = 2131558400;
            
            public const int nav_draw = 2131558401;
            
            public const int settings_action_provider = 2131558402;
            
            public const int share_action_provider = 2131558403;
            
            static Menu() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Menu() {
            }
        }
        
        /// <summary>
        ///  Wrapper for structure Mipmap.
        /// </summary>
        public partial class Mipmap {
            public const int ab_texture_tile_belverix = 2130903040;
            
            public const int action_search = 2130903041;
            
            public const int bars = 2130903042;
            
            public const int drawer_shadow = 2130903043;
            
            public const int ic_drawer = 2130903044;
            
            public const int ic_launcher = 2130903045;
            
            public const int Icon = 2130903046;
            
            public const int sample_dashboard_item_background = 2130903047;
            
            public const int splashscreen = 2130903048;
            
            public const int tile = 2130903049;
            
            static Mipmap() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Mipmap() {
            }
        }
        
        /// <summary>
        ///  Wrapper for structure Raw.
        /// </summary>
        public partial class Raw {
            public const int gtm_analytics = 2131034112;
            
            static Raw() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Raw() {
            }
        }
        
        /// <summary>
        ///  Wrapper for structure String.
        /// </summary>
        public partial class String {
            public const int Referece = 2131099655;
            
            public const int acceptedcards = 2131099651;
            
            public const int accountname = 2131099653;
            
            public const int action_bar_share_with = 2131099672;
            
            public const int action_websearch = 2131099676;
            
            public const int app_name = 2131099659;
            
            public const int app_not_available = 2131099677;
            
            public const int auth_google_play_services_client_facebook_display_name = 2131099649;
            
            public const int auth_google_play_services_client_google_display_name = 2131099648;
            
            public const int clave = 2131099654;
            
            public const int common_google_play_services_unknown_issue = 2131099650;
            
            public const int dialog_cancel = 2131099664;
            
            public const int dialog_date = 2131099666;
            
            public const int dialog_main_screen = 2131099662;
            
            public const int dialog_number = 2131099667;
            
            public const int dialog_ok = 2131099663;
            
            public const int dialog_signal = 2131099661;
            
            public const int drawer_close = 2131099675;
            
            public const int drawer_open = 2131099674;
            
            public const int falsepicker = 2131099668;
            
            public const int forgotpasswordstring = 2131099657;
            
            public const int help = 2131099673;
            
            public const int los2BoletoSFueronCorrectamenteReservados = 2131099681;
            
            public const int month_prompt = 2131099680;
            
            public const int mount = 2131099656;
            
            public const int multi_dialog_cancel = 2131099665;
            
            public const int no = 2131099670;
            
            public const int number_dialog_title = 2131099660;
            
            public const int paymentname = 2131099652;
            
            public const int show_publicity = 2131099658;
            
            public const int submit = 2131099671;
            
            public const int ticket_qty_prompt = 2131099679;
            
            public const int ticket_type_prompt = 2131099678;
            
            public const int yes = 2131099669;
            
            static String() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private String() {
            }
        }
        
        /// <summary>
        ///  Wrapper for structure Style.
        /// </summary>
        public partial class Style {
            public const int ActionButtonStyle = 2131427332;
            
            public const int AppTheme = 2131427329;
            
            public const int BaseText = 2131427333;
            
            public const int CustomAlertDialogStyle = 2131427336;
            
            public const int MyActionBar = 2131427330;
            
            public const int MyActionBarTitleText = 2131427331;
            
            public const int MyTheme = 2131427335;
            
            public const int Theme_Splash = 2131427328;
            
            public const int Theme_Dialog_Translucent = 2131427334;
            
            static Style() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Style() {
            }
        }
        
        /// <summary>
        ///  Wrapper for structure Styleable.
        /// </summary>
        public partial class Styleable {
            public static int[] LoadingImageView = new int[] {
                    2130771968,
                    2130771969,
                    2130771970};
            public const int LoadingImageView_circleCrop = 2;
            
            public const int LoadingImageView_imageAspectRatio = 1;
            
            public const int LoadingImageView_imageAspectRatioAdjust = 0;
            
            public static int[] RecyclerView = new int[] {
                    16842948,
                    2130771971,
                    2130771972,
                    2130771973,
                    2130771974};
            public const int RecyclerView_android_orientation = 0;
            
            public const int RecyclerView_layoutManager = 1;
            
            public const int RecyclerView_reverseLayout = 3;
            
            public const int RecyclerView_spanCount = 2;
            
            public const int RecyclerView_stackFromEnd = 4;
            
            static Styleable() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Styleable() {
            }
        }
    }
}
