#pragma warning disable 1591

namespace NorroVia {
	
	
	public partial class Resource {
		public class String {
			public const int abc_action_bar_home_description = 2131624036;
			
			public const int abc_action_bar_up_description = 2131624037;
			
			public const int abc_action_menu_overflow_description = 2131624038;
			
			public const int abc_action_mode_done = 2131624039;
			
			public const int abc_activitychooserview_choose_application = 2131624041;
			
			public const int abc_activity_chooser_view_see_all = 2131624040;
			
			public const int abc_capital_off = 2131624042;
			
			public const int abc_capital_on = 2131624043;
			
			public const int abc_font_family_body_1_material = 2131624044;
			
			public const int abc_font_family_body_2_material = 2131624045;
			
			public const int abc_font_family_button_material = 2131624046;
			
			public const int abc_font_family_caption_material = 2131624047;
			
			public const int abc_font_family_display_1_material = 2131624048;
			
			public const int abc_font_family_display_2_material = 2131624049;
			
			public const int abc_font_family_display_3_material = 2131624050;
			
			public const int abc_font_family_display_4_material = 2131624051;
			
			public const int abc_font_family_headline_material = 2131624052;
			
			public const int abc_font_family_menu_material = 2131624053;
			
			public const int abc_font_family_subhead_material = 2131624054;
			
			public const int abc_font_family_title_material = 2131624055;
			
			public const int abc_search_hint = 2131624056;
			
			public const int abc_searchview_description_clear = 2131624057;
			
			public const int abc_searchview_description_query = 2131624058;
			
			public const int abc_searchview_description_search = 2131624059;
			
			public const int abc_searchview_description_submit = 2131624060;
			
			public const int abc_searchview_description_voice = 2131624061;
			
			public const int abc_shareactionprovider_share_with = 2131624062;
			
			public const int abc_shareactionprovider_share_with_application = 2131624063;
			
			public const int abc_toolbar_collapse_description = 2131624064;
			
			public const int about = 2131624065;
			
			public const int action_settings = 2131624066;
			
			public const int Age = 2131623936;
			
			public const int Alternate = 2131623937;
			
			public const int Anterior = 2131623938;
			
			public const int appbar_scrolling_view_behavior = 2131624068;
			
			public const int ApplicationName = 2131623939;
			
			public const int app_name = 2131624067;
			
			public const int BarPlotScreen = 2131623940;
			
			public const int Bluetooth_unsupported = 2131623941;
			
			public const int Bodymap = 2131623942;
			
			public const int bottom_sheet_behavior = 2131624069;
			
			public const int cache = 2131624070;
			
			public const int Cancel = 2131623943;
			
			public const int Channels = 2131623944;
			
			public const int character_counter_pattern = 2131624071;
			
			public const int clear_all_data = 2131624072;
			
			public const int clear_cache = 2131624073;
			
			public const int confirm_delete = 2131624074;
			
			public const int Connected = 2131623945;
			
			public const int Create = 2131623946;
			
			public const int CurrentTrial = 2131623947;
			
			public const int current_session = 2131624075;
			
			public const int data_storage = 2131624076;
			
			public const int Date = 2131623948;
			
			public const int Delete = 2131623949;
			
			public const int delete_message = 2131624077;
			
			public const int delete_message2 = 2131624078;
			
			public const int delete_message_file = 2131624079;
			
			public const int DeviceConnected = 2131623950;
			
			public const int DeviceDisconnected = 2131623951;
			
			public const int Disabled = 2131623952;
			
			public const int Discard = 2131623953;
			
			public const int Dismiss = 2131623954;
			
			public const int DismissDialog = 2131623955;
			
			public const int done = 2131624080;
			
			public const int Enabled = 2131623958;
			
			public const int Enable_ble = 2131623957;
			
			public const int EnterRunTime = 2131623959;
			
			public const int ErrorConnecting = 2131623960;
			
			public const int error_sensorinfo = 2131624081;
			
			public const int EW4_Axis_Background_Grey = 2131623956;
			
			public const int Export = 2131623961;
			
			public const int export_to_excel = 2131624082;
			
			public const int Favorite = 2131623962;
			
			public const int File_browser = 2131623963;
			
			public const int File_discarded = 2131623964;
			
			public const int File_empty = 2131623965;
			
			public const int File_rename_failed = 2131623966;
			
			public const int File_rename_success = 2131623967;
			
			public const int File_unsupported = 2131623968;
			
			public const int FirmwareVersion = 2131623969;
			
			public const int ForceGripSensors = 2131623970;
			
			public const int GeneratingReport = 2131623971;
			
			public const int Go = 2131623972;
			
			public const int got_it = 2131624083;
			
			public const int Hand = 2131623973;
			
			public const int Hello = 2131623974;
			
			public const int hide_pdf = 2131624084;
			
			public const int Homepage_first = 2131623975;
			
			public const int Hours = 2131623976;
			
			public const int IMU_Mode_Missing = 2131623977;
			
			public const int invalidFile = 2131624085;
			
			public const int Invalidname = 2131623978;
			
			public const int EvrorexDataNotAvailable = 2131623979;
			
			public const int Evrorex_lost_connection = 2131623980;
			
			public const int Left = 2131623981;
			
			public const int library_name = 2131624086;
			
			public const int LoadingSummary = 2131623982;
			
			public const int MakeReport = 2131623984;
			
			public const int ManuName = 2131623985;
			
			public const int minimumTrial = 2131624087;
			
			public const int Minutes = 2131623986;
			
			public const int ModelName = 2131623987;
			
			public const int Muscles = 2131623988;
			
			public const int MVC_Finish = 2131623983;
			
			public const int mvc_equals = 2131624088;
			
			public const int mvc_settings = 2131624089;
			
			public const int Newfolder = 2131623989;
			
			public const int NoConnectionEvrorex = 2131623990;
			
			public const int No_sensor_connected = 2131623991;
			
			public const int navigation_drawer_close = 2131624090;
			
			public const int navigation_drawer_open = 2131624091;
			
			public const int NormalizeData = 2131623992;
			
			public const int NotConnected = 2131623993;
			
			public const int no_application_found = 2131624092;
			
			public const int orientation_type = 2131624093;
			
			public const int packaging = 2131624094;
			
			public const int Pair = 2131623994;
			
			public const int password_toggle_content_description = 2131624095;
			
			public const int path_password_eye = 2131624096;
			
			public const int path_password_eye_mask_strike_through = 2131624097;
			
			public const int path_password_eye_mask_visible = 2131624098;
			
			public const int path_password_strike_through = 2131624099;
			
			public const int pdf_fail = 2131624100;
			
			public const int percentage_symbol = 2131624101;
			
			public const int ping = 2131624102;
			
			public const int Position = 2131623995;
			
			public const int Posterior = 2131623996;
			
			public const int PowerOnCount = 2131623997;
			
			public const int PowerOnTimeSeconds = 2131623998;
			
			public const int Press_again = 2131623999;
			
			public const int Problem_retrieving = 2131624000;
			
			public const int pull_down_to_refresh = 2131624103;
			
			public const int q = 2131624104;
			
			public const int quarter = 2131624105;
			
			public const int RMS_Mode_Missing = 2131624001;
			
			public const int ReadingFile = 2131624002;
			
			public const int ratio = 2131624106;
			
			public const int Rename = 2131624003;
			
			public const int rename_file = 2131624107;
			
			public const int rename_session = 2131624108;
			
			public const int Right = 2131624004;
			
			public const int RuntimeCannot0 = 2131624005;
			
			public const int Save = 2131624006;
			
			public const int Savedfile = 2131624007;
			
			public const int Savefile = 2131624008;
			
			public const int save_as = 2131624109;
			
			public const int Scan = 2131624009;
			
			public const int ScanComplete = 2131624010;
			
			public const int scanning_sensors = 2131624110;
			
			public const int search_menu_title = 2131624111;
			
			public const int Seconds = 2131624011;
			
			public const int SelectTime = 2131624012;
			
			public const int Select_sensor = 2131624013;
			
			public const int SensorPlacementScreen = 2131624014;
			
			public const int Sensors = 2131624018;
			
			public const int SensorType = 2131624015;
			
			public const int sensor_id = 2131624112;
			
			public const int Sensor_Info = 2131624016;
			
			public const int Sensor_lost_connection = 2131624017;
			
			public const int SerialNumber = 2131624019;
			
			public const int Sessions = 2131624022;
			
			public const int Session_rename_failed = 2131624020;
			
			public const int Session_rename_success = 2131624021;
			
			public const int Settings = 2131624023;
			
			public const int sfchart_close_label = 2131624113;
			
			public const int sfchart_decrease_label = 2131624114;
			
			public const int sfchart_high_label = 2131624115;
			
			public const int sfchart_increase_label = 2131624116;
			
			public const int sfchart_low_label = 2131624117;
			
			public const int sfchart_open_label = 2131624118;
			
			public const int sfchart_others_label = 2131624119;
			
			public const int sfchart_total_label = 2131624120;
			
			public const int show_files = 2131624121;
			
			public const int show_pdf = 2131624122;
			
			public const int shpf_extension = 2131624123;
			
			public const int Source = 2131624024;
			
			public const int Start_datastreaming = 2131624025;
			
			public const int status_bar_notification_info_overflow = 2131624124;
			
			public const int Stop_task = 2131624026;
			
			public const int SubjectID = 2131624027;
			
			public const int SubjectInfo = 2131624028;
			
			public const int Submit = 2131624029;
			
			public const int TrialSettings = 2131624030;
			
			public const int Trials = 2131624031;
			
			public const int TrialsSaved = 2131624032;
			
			public const int TrignoSensors = 2131624033;
			
			public const int upload = 2131624125;
			
			public const int Vbatt = 2131624034;
			
			public const int View = 2131624035;
			
			public const int w = 2131624126;
			
			public const int week = 2131624127;
			
			public const int app_dynapad_title = 2131624128;
			public const int app_setting = 2131624129;
			public const int BROWSER_TIP = 2131624130;
			public const int button_cancel_translate = 2131624131;
			public const int button_ok_translate = 2131624132;
			public const int cancel = 2131624133;
			public const int ChangeSettingNotAllowed = 2131624134;
			public const int confirm_to_delete = 2131624135;
			public const int create_folder = 2131624136;
			public const int delete = 2131624137;
			public const int delete_app_alert = 2131624138;
			public const int delete_config_alert = 2131624139;
			public const int disconnect_warning = 2131624140;
			public const int dynamometer_placeholder1 = 2131624141;
			public const int file_packaging_choose_estimate_tip = 2131624142;
			public const int file_packaging_popup_title = 2131624143;
			public const int file_packaging_upload = 2131624144;
			public const int file_rename_fail = 2131624145;
			public const int file_rename_succ = 2131624146;
			public const int Firmware = 2131624147;
			public const int folder_name_exception = 2131624148;
			public const int folder_rename_fail = 2131624149;
			public const int folder_rename_succ = 2131624150;
			public const int force_plot_placeholder = 2131624151;
			public const int hand_position_array = 2131624152;
			public const int Info_Not_Avalible = 2131624153;
			public const int Information = 2131624154;
			public const int Is_Change_Setting_Allowed_Tips = 2131624155;
			public const int label_export_csv = 2131624156;
			public const int label_summary_report = 2131624157;
			public const int LostConnection = 2131624158;
			public const int NA_button_dismiss_alert = 2131624159;
			public const int no_valid_app = 2131624160;
			public const int normalize_EMG = 2131624161;
			public const int not_available_file_to_export = 2131624162;
			public const int notAllowedSensor = 2131624163;
			public const int Ok = 2131624164;
			public const int ok = 2131624165;
			public const int open = 2131624166;
			public const int plot_error_sensor_notready = 2131624167;
			public const int plot_error_sensor_screen = 2131624168;
			public const int pre_trial_settings_error = 2131624169;
			public const int pretrial_incorrecttrialnumber = 2131624170;
			public const int prompt_SaveAsPDF = 2131624171;
			public const int pull_to_refresh = 2131624172;
			public const int rename = 2131624173;
			public const int rename_data_file = 2131624174;
			public const int rename_folder = 2131624175;
			public const int save = 2131624176;
			public const int Scanning = 2131624177;
			public const int select_sensor_mvcset = 2131624178;
			public const int sensor_detecting_process = 2131624179;
			public const int Sensor_Information = 2131624180;
			public const int Sensor_Type = 2131624181;
			public const int Serial_Number = 2131624182;
			public const int sessions_folder = 2131624183;
			public const int share = 2131624184;
			public const int spinner_default_text_SummaryModule = 2131624185;
			public const int stop_trial_mvcset = 2131624186;
			public const int SUMMARY_TIPS = 2131624187;
			public const int summary_no_recordings = 2131624237;
			public const int sure = 2131624188;
			public const int Task_Is_Running = 2131624189;
			public const int TaskRunning = 2131624190;
			public const int taskrunning = 2131624191;
			public const int ThirdPartyLostConnection = 2131624192;
			public const int title_name = 2131624193;
			public const int toast_FailSavePDF = 2131624194;
			public const int toast_SuccessSavePDF = 2131624195;
			public const int trial_complete = 2131624196;
			public const int trial_number_err = 2131624197;
			public const int trignodisconnectedwarning = 2131624198;
			public const int TrignoToast_File_NA = 2131624199;
			public const int unnormalize_EMG = 2131624200;
			
			static String() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
	}
}
#pragma warning restore 1591
