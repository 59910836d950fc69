#pragma warning disable 1591

namespace NorroVia
{
	public partial class Resource
	{
		public class Color
		{
			public const int highlight_check = 2130968576;
			public const int highlight_uncheck = 2130968577;
			public const int primaryColorDark = 2130968578;
		}

		public class Drawable
		{
			public const int button_presets = 2131099648;
			public const int ch = 2131099649;
			public const int check = 2131099650;
			public const int coactivation_icon = 2131099651;
			public const int customize_icon = 2131099652;
			public const int datalogo = 2131099653;
			public const int Delete = 2131099654;
			public const int divider = 2131099655;
			public const int edge = 2131099656;
			public const int emg_icon_64px = 2131099657;
			public const int emg_icon_blue_64px = 2131099658;
			public const int emg_icon_brown_64px = 2131099659;
			public const int emg_icon_green_64px = 2131099660;
			public const int emg_icon_lighgreen_64px = 2131099661;
			public const int emg_icon_lightgray_64px = 2131099662;
			public const int emg_icon_white_64px = 2131099663;
			public const int emg_icon_yellow_64px = 2131099664;
			public const int EmgLogo = 2131099665;
			public const int Evrorex_Logo_2023_192px = 2131099666;
			public const int excel = 2131099667;
			public const int Favourite = 2131099668;
			public const int FavouriteNow = 2131099669;
			public const int file_blue = 2131099670;
			public const int file_yellow = 2131099671;
			public const int folder = 2131099672;
			public const int folder4 = 2131099673;
			public const int graych = 2131099674;
			public const int grip_synergy_icon = 2131099675;
			public const int hand_balance_icon = 2131099676;
			public const int homepage_card_border = 2131099677;
			public const int icoem = 2131099678;
			public const int info = 2131099679;
			public const int line_vertical_cell = 2131099680;
			public const int myologo = 2131099681;
			public const int pdf = 2131099682;
			public const int pdf2 = 2131099683;
			public const int q7logo = 2131099684;
			public const int sensorX16_filled_512 = 2131099685;
			public const int sensorX1_outline_512 = 2131099686;
			public const int sensorX2_filled_512 = 2131099687;
			public const int sensorX4_filled_512 = 2131099688;
			public const int sensorX8_filled_512 = 2131099689;
			public const int shpf2 = 2131099690;
			public const int syncdiglogo = 2131099691;
			public const int ticked24 = 2131099692;
			public const int trignologo = 2131099693;
		}

		public class Id
		{
			static Id()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Id()
			{
			}

			public const int aboutLabel = 2131230790;

			public const int action0 = 2131230791;

			public const int actions = 2131230814;

			public const int action_bar = 2131230793;

			public const int action_bar_activity_content = 2131230794;

			public const int action_bar_container = 2131230795;

			public const int action_bar_root = 2131230796;

			public const int action_bar_spinner = 2131230797;

			public const int action_bar_subtitle = 2131230798;

			public const int action_bar_title = 2131230799;

			public const int action_container = 2131230800;

			public const int action_context_bar = 2131230801;

			public const int action_divider = 2131230802;

			public const int action_file = 2131230803;

			public const int action_image = 2131230804;

			public const int action_menu_divider = 2131230805;

			public const int action_menu_presenter = 2131230806;

			public const int action_mode_bar = 2131230807;

			public const int action_mode_bar_stub = 2131230808;

			public const int action_mode_close_button = 2131230809;

			public const int action_mvclist = 2131230810;

			public const int action_resetTrialSetting = 2131230811;

			public const int action_SaveToPDF = 2131230792;

			public const int action_setting = 2131230812;

			public const int action_text = 2131230813;

			public const int activity_chooser_view_content = 2131230815;

			public const int add = 2131230816;

			public const int age = 2131230817;

			public const int ageTextView = 2131230818;

			public const int alertTitle = 2131230819;

			public const int AliasName = 2131230721;

			public const int all = 2131230820;

			public const int ALT = 2131230720;

			public const int always = 2131230821;

			public const int annotationLayout = 2131230822;

			public const int anterior = 2131230823;

			public const int anteriorBodyMapContainer = 2131230824;

			public const int anticlockwise = 2131230825;

			public const int appbar = 2131230826;

			public const int async = 2131230827;

			public const int audio_off = 2131230828;

			public const int audio_on = 2131230829;

			public const int auto = 2131230830;

			public const int AvgGripValue = 2131230722;

			public const int away = 2131230831;

			public const int axisLayout = 2131230832;

			public const int backward = 2131230833;

			public const int ball = 2131230834;

			public const int bar = 2131230835;

			public const int barplotButton = 2131230836;

			public const int battery = 2131230837;

			public const int BatteryImage = 2131230723;

			public const int beginning = 2131230838;

			public const int blocking = 2131230839;

			public const int bodymapContainer = 2131230840;

			public const int BodyMapContainerLayout = 2131230724;

			public const int both = 2131230841;

			public const int bottom = 2131230842;

			public const int bottomChartContainer = 2131230843;

			public const int bottomContainer = 2131230844;

			public const int bottomExtraStuff = 2131230845;

			public const int bottom_labels = 2131230846;

			public const int box = 2131230847;

			public const int btncleancache = 2131230848;

			public const int btncleandata = 2131230849;

			public const int busyIndicatorContainer = 2131230850;

			public const int buttonPanel = 2131230851;

			public const int buttonslayout = 2131230852;

			public const int cancelButton = 2131230853;

			public const int CancelButton = 2131230726;

			public const int CancelImage = 2131230727;

			public const int CancelImageBackground = 2131230728;

			public const int CancelSettingButton = 2131230729;

			public const int cancel_action = 2131230854;

			public const int category = 2131230855;

			public const int Center = 2131230730;

			public const int center = 2131230856;

			public const int center_horizontal = 2131230857;

			public const int center_vertical = 2131230858;

			public const int channelGridContainer = 2131230859;

			public const int channelheader = 2131230861;

			public const int Channels = 2131230731;

			public const int channelscrollcontainer = 2131230862;

			public const int channel_list_layout = 2131230860;

			public const int chartBehaviorLayout = 2131230863;

			public const int ChartLayoutContainer = 2131230732;

			public const int chartLegendScrollView = 2131230864;

			public const int chartsContainer = 2131230865;

			public const int checkbox = 2131230866;

			public const int checkimage = 2131230867;

			public const int CheckImage = 2131230733;

			public const int chronometer = 2131230868;

			public const int circle = 2131230869;

			public const int clip_horizontal = 2131230870;

			public const int clip_vertical = 2131230871;

			public const int clockwise = 2131230872;

			public const int collapseActionView = 2131230873;

			public const int container = 2131230874;

			public const int ContainerScrollView = 2131230734;

			public const int container_scroll_view = 2131230875;

			public const int content = 2131230876;

			public const int contentPanel = 2131230877;

			public const int coordinator = 2131230878;

			public const int createButton = 2131230879;

			public const int CTRL = 2131230725;

			public const int Custom = 2131230735;

			public const int custom = 2131230880;

			public const int customizedButton = 2131230882;

			public const int customPanel = 2131230881;

			public const int dataMarkerLayout = 2131230883;

			public const int date = 2131230884;

			public const int dateTextView = 2131230885;

			public const int dateTime = 2131230886;

			public const int dateTimeCategory = 2131230887;

			public const int decor_content_parent = 2131230888;

			public const int Default = 2131230736;

			public const int default_activity_button = 2131230889;

			public const int delete = 2131230890;

			public const int design_bottom_sheet = 2131230891;

			public const int design_menu_item_action_area = 2131230892;

			public const int design_menu_item_action_area_stub = 2131230893;

			public const int design_menu_item_text = 2131230894;

			public const int design_navigation_view = 2131230895;

			public const int Dialog = 2131230737;

			public const int dialogTitle = 2131230896;

			public const int diamond = 2131230897;

			public const int disableHome = 2131230898;

			public const int doubleCircle = 2131230899;

			public const int drawerLayoutFragmentContainer = 2131230900;

			public const int drawer_layout = 2131230901;

			public const int DynamometerPlotViewWrapperContainer = 2131230738;

			public const int ecg = 2131230902;

			public const int editButton = 2131230903;

			public const int editText = 2131230904;

			public const int Edit_Layout = 2131230739;

			public const int edit_query = 2131230905;

			public const int eightCrossEightDotMatrix = 2131230906;

			public const int eightsegment = 2131230907;

			public const int end = 2131230908;

			public const int end_padder = 2131230909;

			public const int enterAlways = 2131230910;

			public const int enterAlwaysCollapsed = 2131230911;

			public const int excel_export = 2131230912;

			public const int exitUntilCollapsed = 2131230913;

			public const int expanded_menu = 2131230916;

			public const int expandListView = 2131230914;

			public const int expand_activities_button = 2131230915;

			public const int export = 2131230917;

			public const int extraInfo = 2131230918;

			public const int fab = 2131230919;

			public const int far = 2131230920;

			public const int favButton = 2131230921;

			public const int favorite = 2131230922;

			public const int filedetail = 2131230925;

			public const int fileFilterSpinner = 2131230923;

			public const int filelist = 2131230926;

			public const int filename = 2131230927;

			public const int filesize = 2131230928;

			public const int file_picker_image = 2131230924;

			public const int fill = 2131230929;

			public const int fill_horizontal = 2131230930;

			public const int fill_vertical = 2131230931;

			public const int five = 2131230932;

			public const int @fixed = 2131230933;

			public const int floating = 2131230934;

			public const int forceheaderlayout = 2131230935;

			public const int ForceProgress = 2131230741;

			public const int forcesensors = 2131230936;

			public const int ForceSensorsExpandListView = 2131230742;

			public const int ForceSensorslayout = 2131230743;

			public const int forever = 2131230937;

			public const int forward = 2131230938;

			public const int four = 2131230939;

			public const int fourteensegment = 2131230940;

			public const int FUNCTION = 2131230740;

			public const int gaugeBottom = 2131230941;

			public const int gaugeBottomLeft = 2131230942;

			public const int gaugeBottomRight = 2131230943;

			public const int gaugeCenter = 2131230944;

			public const int gaugeCustom = 2131230945;

			public const int gaugeHorizontalHeaderCenter = 2131230946;

			public const int gaugeHorizontalHeaderEnd = 2131230947;

			public const int gaugeHorizontalHeaderStart = 2131230948;

			public const int gaugeLeft = 2131230949;

			public const int gaugeRight = 2131230950;

			public const int gaugeTop = 2131230951;

			public const int gaugeTopLeft = 2131230952;

			public const int gaugeTopRight = 2131230953;

			public const int gaugeVerticalHeaderCenter = 2131230954;

			public const int gaugeVerticalHeaderEnd = 2131230955;

			public const int gaugeVerticalHeaderStart = 2131230956;

			public const int gearBox = 2131230957;

			public const int ghost_view = 2131230958;

			public const int globe = 2131230959;

			public const int gone = 2131230960;

			public const int gridLineLayout = 2131230961;

			public const int gridLinesLayout = 2131230962;

			public const int gripForceTitle = 2131230963;

			public const int GripStd = 2131230744;

			public const int hand = 2131230964;

			public const int handTextView = 2131230965;

			public const int header = 2131230966;

			public const int headerImage = 2131230967;

			public const int headerImage2 = 2131230968;

			public const int home = 2131230969;

			public const int homeAsUp = 2131230970;

			public const int horizontal = 2131230971;

			public const int horizontalPulsingBox = 2131230972;

			public const int horizontalScrollView = 2131230973;

			public const int icon = 2131230974;

			public const int iconView = 2131230975;

			public const int icon_group = 2131230976;

			public const int identifyButton = 2131230977;

			public const int ifRoom = 2131230978;

			public const int image = 2131230979;

			public const int imageView = 2131230980;

			public const int imageView1 = 2131230981;

			public const int imageView2 = 2131230982;

			public const int info = 2131230983;

			public const int inside = 2131230984;

			public const int invertedTriangle = 2131230985;

			public const int italic = 2131230986;

			public const int item_touch_helper_previous_elevation = 2131230987;

			public const int label = 2131230988;

			public const int lable1 = 2131230989;

			public const int largeLabel = 2131230990;

			public const int layout1 = 2131230991;

			public const int layout2 = 2131230992;

			public const int layout3 = 2131230993;

			public const int left = 2131230994;

			public const int leftLayout = 2131230995;

			public const int LeftLayout = 2131230745;

			public const int leftLogo = 2131230996;

			public const int leftrightswitch = 2131230997;

			public const int leftrightswitchlayout = 2131230998;

			public const int legendHeader = 2131230999;

			public const int legendItemsLayout = 2131231000;

			public const int legendLayout = 2131231001;

			public const int legendScrollView = 2131231002;

			public const int legendViewGroup = 2131231003;

			public const int line1 = 2131231004;

			public const int line3 = 2131231005;

			public const int listlayout = 2131231008;

			public const int ListLayout = 2131230746;

			public const int listMode = 2131231006;

			public const int listview = 2131231009;

			public const int list_item = 2131231007;

			public const int loading = 2131231010;

			public const int logarithmic = 2131231011;

			public const int macaddress = 2131231013;

			public const int majorFragmentContainer = 2131231014;

			public const int masked = 2131231015;

			public const int media_actions = 2131231016;

			public const int message = 2131231017;

			public const int META = 2131230747;

			public const int metro = 2131231018;

			public const int middle = 2131231019;

			public const int middleLayout = 2131231020;

			public const int mini = 2131231021;

			public const int minusbutton = 2131231022;

			public const int minutes = 2131231023;

			public const int more_button = 2131231024;

			public const int movieTimer = 2131231025;

			public const int multiply = 2131231026;

			public const int muscle1container = 2131231027;

			public const int muscle2container = 2131231028;

			public const int muscleAcronym1 = 2131231029;

			public const int muscleAcronym2 = 2131231030;

			public const int muscleGridContainer = 2131231031;

			public const int muscleheader = 2131231032;

			public const int MuscleListContainerLayout = 2131230751;

			public const int Muscles = 2131230752;

			public const int musclescrollcontainer = 2131231033;

			public const int mV = 2131231012;

			public const int mvcButton = 2131231034;

			public const int mvcListView = 2131231035;

			public const int MVCratio = 2131230749;

			public const int MVCRatioLabel = 2131230748;

			public const int mvcSwitch = 2131231036;

			public const int MVCvalue = 2131230750;

			public const int name = 2131231037;

			public const int natural = 2131231038;

			public const int navigation_header_container = 2131231039;

			public const int never = 2131231040;

			public const int none = 2131231041;

			public const int normal = 2131231042;

			public const int NormalizeButton = 2131230753;

			public const int NormalizeDataLayout = 2131230754;

			public const int NormalizeStatus = 2131230755;

			public const int NormalizeText = 2131230756;

			public const int notification_background = 2131231043;

			public const int notification_main_column = 2131231044;

			public const int notification_main_column_container = 2131231045;

			public const int numerical = 2131231046;

			public const int onDemand = 2131231047;

			public const int one = 2131231048;

			public const int outside = 2131231049;

			public const int packagingtxt = 2131231050;

			public const int Pair = 2131230758;

			public const int parallax = 2131231051;

			public const int parentPanel = 2131231052;

			public const int parent_matrix = 2131231053;

			public const int PDFContainer = 2131230757;

			public const int pdfcontainer = 2131231054;

			public const int pdflayout = 2131231055;

			public const int percentageLabel = 2131231056;

			public const int photo = 2131231057;

			public const int pin = 2131231058;

			public const int pineapple = 2131231059;

			public const int ping = 2131231060;

			public const int PlayButton = 2131230759;

			public const int playstoplayout = 2131231061;

			public const int PlotViewWrapperContainer = 2131230760;

			public const int plusbutton = 2131231062;

			public const int posterior = 2131231063;

			public const int posteriorBodyMapContainer = 2131231064;

			public const int print = 2131231065;

			public const int progress = 2131231066;

			public const int progressBar1 = 2131231067;

			public const int progress_circular = 2131231068;

			public const int progress_horizontal = 2131231069;

			public const int pulldowntorefresh = 2131231070;

			public const int radio = 2131231071;

			public const int RangeNavigator = 2131230761;

			public const int rectangle = 2131231072;

			public const int release = 2131231073;

			public const int rename = 2131231074;

			public const int resulttable = 2131231075;

			public const int right = 2131231076;

			public const int RightLayout = 2131230762;

			public const int rightLayout = 2131231077;

			public const int rightleftspinner = 2131231081;

			public const int rightLogo = 2131231078;

			public const int right_icon = 2131231079;

			public const int right_side = 2131231080;

			public const int rollingBall = 2131231082;

			public const int root = 2131231083;

			public const int rootLayer = 2131231084;

			public const int rootlayer = 2131231086;

			public const int RootLayout = 2131230763;

			public const int rootLayout = 2131231085;

			public const int rootlayout = 2131231087;

			public const int rootview = 2131231088;

			public const int row1 = 2131231089;

			public const int row1value1 = 2131231090;

			public const int row1value2 = 2131231091;

			public const int row1value3 = 2131231092;

			public const int row1value4 = 2131231093;

			public const int row1value5 = 2131231094;

			public const int row2 = 2131231095;

			public const int row2value1 = 2131231096;

			public const int row2value2 = 2131231097;

			public const int row2value3 = 2131231098;

			public const int row2value4 = 2131231099;

			public const int row2value5 = 2131231100;

			public const int row3 = 2131231101;

			public const int row3value1 = 2131231102;

			public const int row3value2 = 2131231103;

			public const int row3value3 = 2131231104;

			public const int row3value4 = 2131231105;

			public const int row3value5 = 2131231106;

			public const int row4 = 2131231107;

			public const int row4value1 = 2131231108;

			public const int row4value2 = 2131231109;

			public const int row4value3 = 2131231110;

			public const int row4value4 = 2131231111;

			public const int row4value5 = 2131231112;

			public const int run_time = 2131231113;

			public const int SaveButton = 2131230766;

			public const int saveButton = 2131231114;

			public const int save_image_matrix = 2131231115;

			public const int save_non_transition_alpha = 2131231116;

			public const int save_scale_type = 2131231117;

			public const int SaveCancelLayout = 2131230767;

			public const int SaveSettingButton = 2131230768;

			public const int Scan = 2131230769;

			public const int scan = 2131231118;

			public const int screen = 2131231119;

			public const int scroll = 2131231120;

			public const int scrollable = 2131231124;

			public const int scrollIndicatorDown = 2131231121;

			public const int scrollIndicatorUp = 2131231122;

			public const int scrollView = 2131231123;

			public const int search_badge = 2131231125;

			public const int search_bar = 2131231126;

			public const int search_button = 2131231127;

			public const int search_close_btn = 2131231128;

			public const int search_edit_frame = 2131231129;

			public const int search_go_btn = 2131231130;

			public const int search_mag_icon = 2131231131;

			public const int search_plate = 2131231132;

			public const int search_src_text = 2131231133;

			public const int search_voice_btn = 2131231134;

			public const int secondaryName = 2131231135;

			public const int seconds = 2131231136;

			public const int segmentFourteen = 2131231137;

			public const int segmentSeven = 2131231138;

			public const int segmentSixteen = 2131231139;

			public const int selectionContainer = 2131231141;

			public const int select_dialog_listview = 2131231140;

			public const int SensorChannelContainerLayout = 2131230770;

			public const int SensorContainerLayout = 2131230771;

			public const int sensorGridContainer = 2131231142;

			public const int sensorheader = 2131231143;

			public const int SensorImage = 2131230772;

			public const int SensorMode = 2131230773;

			public const int SensorName = 2131230774;

			public const int Sensors = 2131230776;

			public const int SensorText = 2131230775;

			public const int separator = 2131231144;

			public const int seriesLayout = 2131231145;

			public const int SessionNameHolder = 2131230777;

			public const int settings = 2131231146;

			public const int sevensegment = 2131231147;

			public const int SHIFT = 2131230764;

			public const int shortcut = 2131231148;

			public const int showCustom = 2131231149;

			public const int showFile = 2131231150;

			public const int showHome = 2131231151;

			public const int showTitle = 2131231152;

			public const int SignalImage = 2131230778;

			public const int singleCircle = 2131231153;

			public const int sixteensegment = 2131231154;

			public const int slicedCircle = 2131231155;

			public const int smallLabel = 2131231156;

			public const int snackbar_action = 2131231157;

			public const int snackbar_text = 2131231158;

			public const int snap = 2131231159;

			public const int spacer = 2131231160;

			public const int spinnerText = 2131231161;

			public const int split_action_bar = 2131231162;

			public const int src_atop = 2131231163;

			public const int src_in = 2131231164;

			public const int src_over = 2131231165;

			public const int start = 2131231166;

			public const int status = 2131231167;

			public const int status_bar_latest_event_content = 2131231168;

			public const int StopButton = 2131230779;

			public const int stopscan = 2131231169;

			public const int stripLinesLayout = 2131231170;

			public const int subjectContainer = 2131231171;

			public const int subjectDetailsLayout = 2131231172;

			public const int subjectID = 2131231173;

			public const int subjectIDTextView = 2131231174;

			public const int subjectinfoHeading = 2131231176;

			public const int subjectTextView = 2131231175;

			public const int submenuarrow = 2131231177;

			public const int submit_area = 2131231178;

			public const int subtitleLayout = 2131231179;

			public const int swipeLayout = 2131231180;

			public const int SYM = 2131230765;

			public const int synergyRatioContainer = 2131231181;

			public const int synergyRatioTitle = 2131231182;

			public const int SynergyScore1 = 2131230780;

			public const int SynergyScore2 = 2131230781;

			public const int tableLayoutContainer = 2131231184;

			public const int tabMode = 2131231183;

			public const int tag_transition_group = 2131231185;

			public const int technicalIndicatorLayout = 2131231186;

			public const int text = 2131231187;

			public const int text2 = 2131231188;

			public const int text5 = 2131231189;

			public const int text7 = 2131231190;

			public const int text8 = 2131231191;

			public const int textinput_counter = 2131231196;

			public const int textinput_error = 2131231197;

			public const int textSpacerNoButtons = 2131231192;

			public const int textSpacerNoTitle = 2131231193;

			public const int textView1 = 2131231194;

			public const int text_input_password_toggle = 2131231195;

			public const int three = 2131231198;

			public const int thumbLayout = 2131231199;

			public const int time = 2131231200;

			public const int timerLayout = 2131231201;

			public const int timertext = 2131231204;

			public const int timerTextMins = 2131231202;

			public const int timerTextSecs = 2131231203;

			public const int Title = 2131230782;

			public const int title = 2131231205;

			public const int titleDividerNoCustom = 2131231206;

			public const int TitleLayout = 2131230783;

			public const int titleLayout = 2131231207;

			public const int titleText = 2131231208;

			public const int title_template = 2131231209;

			public const int tomatoSpectrum = 2131231210;

			public const int toolbar = 2131231211;

			public const int top = 2131231212;

			public const int TopChart = 2131230784;

			public const int topChartContainer = 2131231213;

			public const int topContainer = 2131231214;

			public const int topExtraStuff = 2131231215;

			public const int TopLeft = 2131230785;

			public const int topPanel = 2131231216;

			public const int top_labels = 2131231217;

			public const int touch_outside = 2131231218;

			public const int transition_current_scene = 2131231219;

			public const int transition_layout_save = 2131231220;

			public const int transition_position = 2131231221;

			public const int transition_scene_layoutid_cache = 2131231222;

			public const int transition_transform = 2131231223;

			public const int trialNumber = 2131231224;

			public const int trialnumberlayout = 2131231225;

			public const int Trials = 2131230786;

			public const int trials = 2131231226;

			public const int triangle = 2131231227;

			public const int trignoheaderlayout = 2131231228;

			public const int TrignoProgress = 2131230787;

			public const int trignosensors = 2131231229;

			public const int TrignoSensorslayout = 2131230788;

			public const int two = 2131231230;

			public const int txtappversion = 2131231231;

			public const int txtavailablestorage = 2131231232;

			public const int txtdelsysapiversion = 2131231233;

			public const int txtfilename = 2131231234;

			public const int uniform = 2131231235;

			public const int unstructuredButton = 2131231236;

			public const int up = 2131231237;

			public const int UploadButton = 2131230789;

			public const int useLogo = 2131231238;

			public const int vertical = 2131231239;

			public const int videoView = 2131231240;

			public const int view = 2131231241;

			public const int view_offset_helper = 2131231242;

			public const int visible = 2131231243;

			public const int withText = 2131231244;

			public const int wrap_content = 2131231245;

			public const int zoomingTarget = 2131231246;

			public const int aliasNameEditText = 2131231247;
			public const int anterior_body_map_container = 2131231248;
			public const int barplot_button = 2131231251;
			public const int Battery = 2131231252;
			public const int btn_minus = 2131231253;
			public const int btn_plus = 2131231254;
			public const int btn_reset_app_clean_cache = 2131231255;
			public const int btn_reset_app_clean_data = 2131231256;
			public const int btn_sensordetail = 2131231257;
			public const int btn_speakeroff = 2131231258;
			public const int btn_speakeron = 2131231259;
			public const int busy_indecator_container = 2131231260;
			public const int cancelSettingButton = 2131231261;
			public const int cell1_1 = 2131231262;
			public const int cell1_2 = 2131231263;
			public const int cell1_3 = 2131231264;
			public const int cell1_4 = 2131231265;
			public const int cell1_5 = 2131231266;
			public const int cell2_1 = 2131231267;
			public const int cell2_2 = 2131231268;
			public const int cell2_3 = 2131231269;
			public const int cell2_4 = 2131231270;
			public const int cell2_5 = 2131231271;
			public const int cell3_1 = 2131231272;
			public const int cell3_2 = 2131231273;
			public const int cell3_3 = 2131231274;
			public const int cell3_4 = 2131231275;
			public const int cell3_5 = 2131231276;
			public const int cell4_1 = 2131231277;
			public const int cell4_2 = 2131231278;
			public const int cell4_3 = 2131231279;
			public const int cell4_4 = 2131231280;
			public const int cell4_5 = 2131231281;
			public const int channel_container = 2131231282;
			public const int check_img = 2131231283;
			public const int CheckButton = 2131231284;
			public const int circle_gauge_container = 2131231285;
			public const int countdownmin = 2131231286;
			public const int countdownsec = 2131231287;
			public const int current_folder_tx = 2131231288;
			public const int custom_button = 2131231289;
			public const int expandable_listview = 2131231290;
			public const int expanded_identify_btn = 2131231291;
			public const int expanded_info_btn = 2131231292;
			public const int extraInformation = 2131231293;
			public const int favourite_button = 2131231294;
			public const int filebrowse_newfolder = 2131231295;
			public const int fileDetails = 2131231296;
			public const int FileImage = 2131231297;
			public const int fileName = 2131231298;
			public const int filename_ed = 2131231299;
			public const int files_listview = 2131231300;
			public const int fileSize = 2131231301;
			public const int filter_spinner = 2131231302;
			public const int forceprogress = 2131231303;
			public const int imageView_check = 2131231304;
			public const int imgbtn_play = 2131231305;
			public const int imgbtn_stop = 2131231306;
			public const int leftRightSwitch = 2131231307;
			public const int leftTextView = 2131231308;
			public const int level_img = 2131231309;
			public const int list_btn_layout = 2131231310;
			public const int MacAddress = 2131231311;
			public const int mExpandableListView = 2131231312;
			public const int mForceSensorsExpandListView = 2131231313;
			public const int muscle_grid_container = 2131231314;
			public const int mvcRatioEditText = 2131231315;
			public const int mvcValueEditText = 2131231316;
			public const int playbutton = 2131231317;
			public const int plotcontainer1 = 2131231318;
			public const int plotcontainer2 = 2131231319;
			public const int plotFormat = 2131231320;
			public const int plotview_containter = 2131231321;
			public const int posterior_body_map_container = 2131231322;
			public const int pretrial_trigno_ageedittext = 2131231323;
			public const int pretrial_trigno_cancelbutton = 2131231324;
			public const int pretrial_trigno_fivebutton = 2131231325;
			public const int pretrial_trigno_fourbutton = 2131231326;
			public const int pretrial_trigno_minutesedittext = 2131231327;
			public const int pretrial_trigno_numoftrials = 2131231328;
			public const int pretrial_trigno_onebutton = 2131231329;
			public const int pretrial_trigno_savebutton = 2131231330;
			public const int pretrial_trigno_secondsedittext = 2131231331;
			public const int pretrial_trigno_subjectIDedittext = 2131231332;
			public const int pretrial_trigno_threebutton = 2131231333;
			public const int pretrial_trigno_twobutton = 2131231334;
			public const int primaryInformation = 2131231335;
			public const int PullToRefresh = 2131231336;
			public const int RangeViewerRootLayout = 2131231337;
			public const int refresh_layout = 2131231338;
			public const int rename_file_tx = 2131231339;
			public const int right_left_spinner = 2131231340;
			public const int rightTextView = 2131231341;
			public const int root_layout = 2131231342;
			public const int rootObjectLayout = 2131231343;
			public const int saveSettingButton = 2131231344;
			public const int scan_button = 2131231345;
			public const int ScanButton = 2131231346;
			public const int secondaryInformation = 2131231347;
			public const int secondChart = 2131231348;
			public const int selection_root_container = 2131231349;
			public const int sensor_identify_video_view = 2131231350;
			public const int sensor_mode_text = 2131231351;
			public const int Sensor_Name = 2131231352;
			public const int sensor_name_text = 2131231353;
			public const int sensorgrid_container = 2131231354;
			public const int sensorIcon = 2131231355;
			public const int sensorPhoto = 2131231356;
			public const int sfdateTimeRangeNavigator = 2131231357;
			public const int signalstrength_img = 2131231358;
			public const int Status = 2131231359;
			public const int stopbutton = 2131231360;
			public const int sw_lr_switch = 2131231361;
			public const int switch_normalize = 2131231362;
			public const int swtVisibility = 2131231363;
			public const int tablelayout = 2131231364;
			public const int tablelayout_container = 2131231365;
			public const int text_app_version = 2131231366;
			public const int text_delsysAPI_version = 2131231367;
			public const int text_storage = 2131231368;
			public const int textview_sensorname = 2131231369;
			public const int trialNumberText = 2131231370;
			public const int trigmico = 2131231371;
			public const int trignoprogress = 2131231372;
			public const int tv_left_text = 2131231373;
			public const int tv_right_text = 2131231374;
			public const int tv_trial_number = 2131231375;
			public const int txt_normalize_status = 2131231376;
			public const int unstructured_button = 2131231377;
			public const int upload_cancel_button = 2131231378;
			public const int upload_filename = 2131231379;
			public const int upload_progress_bar = 2131231380;
			public const int upload_progress_text = 2131231381;
			public const int upload_upload_button = 2131231382;
			public const int action_unstructured = 2131231383;
		}

		public class Integer
		{
			static Integer()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Integer()
			{
			}

			public const int abc_config_activityDefaultDur = 2131296256;

			public const int abc_config_activityShortDur = 2131296257;

			public const int app_bar_elevation_anim_duration = 2131296258;

			public const int bottom_sheet_slide_duration = 2131296259;

			public const int cancel_button_image_alpha = 2131296260;

			public const int config_tooltipAnimTime = 2131296261;

			public const int design_snackbar_text_max_lines = 2131296262;

			public const int hide_password_duration = 2131296263;

			public const int show_password_duration = 2131296264;

			public const int status_bar_notification_info_maxnum = 2131296265;
		}

		public class Layout
		{
			static Layout()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Layout()
			{
			}

			public const int abc_action_bar_title_item = 2131361792;

			public const int abc_action_bar_up_container = 2131361793;

			public const int abc_action_menu_item_layout = 2131361794;

			public const int abc_action_menu_layout = 2131361795;

			public const int abc_action_mode_bar = 2131361796;

			public const int abc_action_mode_close_item_material = 2131361797;

			public const int abc_activity_chooser_view = 2131361798;

			public const int abc_activity_chooser_view_list_item = 2131361799;

			public const int abc_alert_dialog_button_bar_material = 2131361800;

			public const int abc_alert_dialog_material = 2131361801;

			public const int abc_alert_dialog_title_material = 2131361802;

			public const int abc_dialog_title_material = 2131361803;

			public const int abc_expanded_menu_layout = 2131361804;

			public const int abc_list_menu_item_checkbox = 2131361805;

			public const int abc_list_menu_item_icon = 2131361806;

			public const int abc_list_menu_item_layout = 2131361807;

			public const int abc_list_menu_item_radio = 2131361808;

			public const int abc_popup_menu_header_item_layout = 2131361809;

			public const int abc_popup_menu_item_layout = 2131361810;

			public const int abc_screen_content_include = 2131361811;

			public const int abc_screen_simple = 2131361812;

			public const int abc_screen_simple_overlay_action_mode = 2131361813;

			public const int abc_screen_toolbar = 2131361814;

			public const int abc_search_dropdown_item_icons_2line = 2131361815;

			public const int abc_search_view = 2131361816;

			public const int abc_select_dialog_material = 2131361817;

			public const int activity_main = 2131361818;

			public const int AppSettingScreen = 2131361820;

			public const int app_bar_main = 2131361819;

			public const int BarPlotLayout = 2131361821;

			public const int chart_layout = 2131361822;

			public const int chart_legend = 2131361823;

			public const int chart_legend_item = 2131361824;

			public const int circulargauge_layout = 2131361825;

			public const int content_main = 2131361826;

			public const int design_bottom_navigation_item = 2131361827;

			public const int design_bottom_sheet_dialog = 2131361828;

			public const int design_layout_snackbar = 2131361829;

			public const int design_layout_snackbar_include = 2131361830;

			public const int design_layout_tab_icon = 2131361831;

			public const int design_layout_tab_text = 2131361832;

			public const int design_menu_item_action_area = 2131361833;

			public const int design_navigation_item = 2131361834;

			public const int design_navigation_item_header = 2131361835;

			public const int design_navigation_item_separator = 2131361836;

			public const int design_navigation_item_subheader = 2131361837;

			public const int design_navigation_menu = 2131361838;

			public const int design_navigation_menu_item = 2131361839;

			public const int design_text_input_password_icon = 2131361840;

			public const int digitalgauge_layout = 2131361841;

			public const int drawerlayout = 2131361842;

			public const int drawerlayout_sensorlist = 2131361843;

			public const int EmptyDialogLayout = 2131361844;

			public const int FileBrowserScreen = 2131361846;

			public const int FileExportDialog = 2131361847;

			public const int FilePackagingDialog = 2131361848;

			public const int file_picker_list_item = 2131361845;

			public const int HomePageLayout = 2131361849;

			public const int MVCListItem = 2131361850;

			public const int nav_header_main = 2131361851;

			public const int notification_action = 2131361852;

			public const int notification_action_tombstone = 2131361853;

			public const int notification_media_action = 2131361854;

			public const int notification_media_cancel_action = 2131361855;

			public const int notification_template_big_media = 2131361856;

			public const int notification_template_big_media_custom = 2131361857;

			public const int notification_template_big_media_narrow = 2131361858;

			public const int notification_template_big_media_narrow_custom = 2131361859;

			public const int notification_template_custom_big = 2131361860;

			public const int notification_template_icon_group = 2131361861;

			public const int notification_template_lines_media = 2131361862;

			public const int notification_template_media = 2131361863;

			public const int notification_template_media_custom = 2131361864;

			public const int notification_template_part_chronometer = 2131361865;

			public const int notification_template_part_time = 2131361866;

			public const int PreTrialSettingDialog = 2131361867;

			public const int RangeViewerDialog = 2131361869;

			public const int range_navigator_layout = 2131361868;

			public const int select_dialog_item_material = 2131361870;

			public const int select_dialog_multichoice_material = 2131361871;

			public const int select_dialog_singlechoice_material = 2131361872;

			public const int SensorDetailDrawer = 2131361873;

			public const int SensorDetailExpandableView = 2131361874;

			public const int SensorListRow = 2131361875;

			public const int SensorObjectCustomView = 2131361876;

			public const int SensorPlacementCustomizedWorkflow = 2131361877;

			public const int SensorScanningDialog = 2131361878;

			public const int SensorToDragLayout = 2131361879;

			public const int spinner_text_layout = 2131361880;

			public const int SummaryActivityLayout = 2131361881;

			public const int SummaryActivityLayout2 = 2131361882;

			public const int support_simple_spinner_dropdown_item = 2131361883;

			public const int TempTestLayout = 2131361884;

			public const int ThirdPartyScanLayout = 2131361885;

			public const int tooltip = 2131361886;

			public const int TrignoBTIdentifyDialog = 2131361887;

			public const int TrignoMVCListDialog = 2131361888;

			public const int UnstructuredBarPlotLayout = 2131361889;

			public const int user_input_dialog_box = 2131361890;

			public const int activity_range_viewer = 2131361891;
			public const int app_setting_activity = 2131361892;
			public const int BarPlotFragment = 2131361893;
			public const int ExpandableListChildLayout = 2131361894;
			public const int ExpandableListGroupLayout = 2131361895;
			public const int file_exporting_popup = 2131361896;
			public const int file_list_item = 2131361897;
			public const int file_packaging_popup = 2131361898;
			public const int fragment_home_page = 2131361899;
			public const int fragment_home_page2 = 2131361900;
			public const int fragment_sensor_list = 2131361901;
			public const int fragment_sensorlist2 = 2131361902;
			public const int fragment_unstructured_bar = 2131361903;
			public const int list_view_sensor = 2131361904;
			public const int main_filebrowser = 2131361905;
			public const int MVC = 2131361906;
			public const int mvc_list_dialog = 2131361907;
			public const int new_file = 2131361908;
			public const int pre_trial_settings_popup = 2131361909;
			public const int rename_file_dialog = 2131361910;
			public const int searching_sensor_dialog_layout = 2131361911;
			public const int sensor_channel_object_layout = 2131361912;
			public const int sensorplacementcustomized_workflow_layout = 2131361913;
			public const int timepicker = 2131361914;
			public const int trigno_sensor_Identify_dialog_layout = 2131361915;
		}

		public class Menu
		{
			static Menu()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Menu()
			{
			}

			public const int action_menu = 2131427328;

			public const int directory_popup_menu = 2131427329;

			public const int file_popup_menu = 2131427330;

			public const int file_browser_folder = 2131427331;
			public const int shpffile_browser_file = 2131427332;
		}
		
		public class Mipmap
		{
			static Mipmap()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Mipmap()
			{
			}

			public const int ic_launcher = 2131492864;

			public const int ic_launcher_foreground = 2131492865;

			public const int ic_launcher_round = 2131492866;
		}

		public class Raw
		{
			static Raw()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Raw()
			{
			}

			public const int SensorScanning = 2131558400;

			public const int emg_sensor_onoff_demo = 2131558401;
		}

		public class Style
		{
			public const int style_for_tableLayout_text = 2131689472;
			public const int TableTextStyle = 2131689473;
		}
	}
}
#pragma warning restore 1591
