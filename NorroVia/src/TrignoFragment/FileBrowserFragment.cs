/*
 * Lists one folder of the app's data tree, lets the user select entries by long-press, and runs
 * the actions picked from each row's more button: open, delete, share as a zip, export to a
 * spreadsheet, rename, summary and favourite. RefreshFilesList is the hub. It lists the folder
 * through the current extension filter, sets _CurrentPath and starts a new empty selection in
 * _Uris, and many actions end by calling it again. _Uris, keyed by full path, is the selection
 * that delete and share act on; long-press adds to it, and the more-button handler adds the row it
 * acts on, so a single-item action works without a long-press. Zip packaging and spreadsheet
 * export run on worker threads started from dialog events, each with a new CancellationTokenSource
 * stored in _Cts that only the dialog's cancel event cancels, and each reports progress and
 * completion back through its dialog object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.IO;
using System.Resources;
using System.Text;

using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Hardware;
using Android.Net;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

using Java;
using Java.Nio;
using Java.Util.Zip;

using Newtonsoft.Json;

using Syncfusion.XlsIO;

using DelsysAPI.AnalogData;
using DelsysAPI.Channels;
using DelsysAPI.Devices;
using DelsysAPI.Pipelines;
using DelsysAPI.Streams;
using DelsysAPI.Transforms;
using VelleRel;

using Shpf;

using NorroVia.TrignoActivity;
using NorroVia.TrignoFileBrowser;
using NorroVia.TrignoGlobal;
using NorroVia.TrignoInterface;
using NorroVia.TrignoLayout;
using NorroVia.TrignoEvent;
using NorroVia.Util;

namespace NorroVia.TrignoFragment
{
    public class FileBrowserFragment : Fragment, IMajorFragment
    {
        /// <summary>
        /// Gives code that holds this fragment as an IMajorFragment the fragment's own tag, the one
        /// it was added to the fragment manager with.
        /// </summary>
        public string MajorFragmentTag
        {
            get
            {
                return Tag;
            }
        }

        /// <summary>
        /// Request code handed to StartActivityForResult when the share chooser is opened after
        /// packaging.
        /// </summary>
        private readonly int SEND_REQUEST_CODE = 1;
        private readonly int SUMMARY_ACTIVITY_CODE = 2;

        /// <summary>
        /// Set in OnAttach by a cast, so the hosting activity must be a TopActivity or attaching
        /// throws InvalidCastException.
        /// </summary>
        private TopActivity mActivity;
        private readonly object DataTransmitLock = new object();

        //for exporting
        private static string PACKAGE_NAME;
        /// <summary>
        /// Shared by packaging and exporting: each start replaces it with a new source, and each
        /// cancel handler cancels whichever source is current.
        /// </summary>
        private CancellationTokenSource _Cts;
        private Thread _FilePackageThread;

        private Button mHomeButton;
        private ListView _listview;
        private FileListAdapter _adapter;

        // the parent RelativeLayout
        private RelativeLayout _RootLayout;

        // the favourite button in the file browser layout
        private ImageButton mFavouriteButton;

        // the create folder button in the file browser layout
        private ImageButton mCreateFolderButton;

        // the current folder name in the file browser layout
        private TextView mCurrentFileName;

        private ProgressDialog _ZipProgressDialog;

        /// <summary>
        /// Full path of the zip that PackageFile writes in the public Downloads folder; the upload
        /// handler later renames it to the name the user chose.
        /// </summary>
        private string _JointPath;
        /// <summary>
        /// Set to the app root folder on every resume; RefreshFilesList compares its last path
        /// segment with the listed folder's to choose the header label.
        /// </summary>
        public string _RootPath;
        /// <summary>
        /// Full path of the folder on screen; updated only after a listing succeeds, and used as
        /// the parent for new folders and renamed entries.
        /// </summary>
        public string _CurrentPath;
        private string mFavouritePath = "";
        /// <summary>
        /// The setter writes the new value through to the shared AppSetting only when it differs
        /// from the stored one; the getter reads only the local field, which starts empty.
        /// </summary>
        private string _FavouritePath
        {
            get { return mFavouritePath; }
            set
            {
                mFavouritePath = value;
                if (!value.Equals(TrignoGlobal.Singleton.Instance.AppSetting._FavouriteDataLocation))
                    TrignoGlobal.Singleton.Instance.AppSetting._FavouriteDataLocation = value;
            }
        }
        public int CurrentTrialNumber { get; set; }

        /// <summary>
        /// Current selection. Keys are full paths (used for packaging and counting), values are
        /// Android.Net.Uri objects parsed from the same paths (used by DeleteFile).
        /// RefreshFilesList replaces it with a new dictionary, so navigating or refreshing drops
        /// the selection.
        /// </summary>
        private Dictionary<string, IParcelable> _Uris;

        private bool fileBrowserShowPDF;
        /// <summary>
        /// Suffix filter for listed files; seeded from the global setting, re-read each time the
        /// fragment is shown, and changed by the spinner.
        /// </summary>
        private string currentFileFilter = TrignoGlobal.Singleton.Instance.CurrentFileFilter;
        /// <summary>
        /// Display density, used to turn 10 dp of list padding into pixels.
        /// </summary>
        private float density;
        private Spinner mFileFilterSpinner;
        /// <summary>
        /// Path of the file most recently opened or picked for export from a row; the open and
        /// export branches both overwrite it.
        /// </summary>
        private string datafile;

        //file packaging dialog
        private int _TotalSelectedFiles;
        /// <summary>
        /// Written on the packaging worker thread and shown in the dialog as "processed/total", for
        /// example "3/7".
        /// </summary>
        private int _ProcessedFiles;
        private FilePackagingDialog _FilePackagingDialog;

        //file exporting dialog
        private FileExportingDialog _FileExportingDialog;
        /// <summary>
        /// Worker thread for spreadsheet export; started from the exporting dialog's
        /// OnFileExporting event.
        /// </summary>
        private Thread _FileExportThread;

        //Fragment Hidden Change
        public override void OnHiddenChanged(bool hidden)
        {
            // On hide it sets the summary title and raises HideFragment. On show it re-reads the
            // global filter, sets the browser title, raises ShowFragment and lists the app root
            // folder, so showing the fragment always returns to the root rather than the last
            // folder.
            base.OnHiddenChanged(hidden);
            if (hidden)
            {
                System.Console.WriteLine("hidden detect*************************");
                mActivity.SupportActionBar.SetTitle(Resource.String.SUMMARY_TIPS);
                HideFragment?.Invoke(this, new OnHideFragmentEventArgs(this));
            }
            else
            {
                currentFileFilter = TrignoGlobal.Singleton.Instance.CurrentFileFilter;
                mActivity.SupportActionBar.SetTitle(Resource.String.BROWSER_TIP);
                System.Console.WriteLine("Visible detect*************************");
                ShowFragment?.Invoke(this, new OnShowFragmentEventArgs(this));
                RefreshFilesList(AppGlobal.APP_ROOT_FOLDER);
            }
        }

        #region Event Handler

        public event EventHandler<OnSwitchFragmentEventArgs> SwitchFragment;
        /// <summary>
        /// ShowFragment and HideFragment are raised from OnHiddenChanged with this fragment as the
        /// payload.
        /// </summary>
        public event EventHandler<OnShowFragmentEventArgs> ShowFragment;
        public event EventHandler<OnHideFragmentEventArgs> HideFragment;

        #endregion

        #region implementation of interfaces

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// The density read here is the one later used to scale the list padding in OnCreateView.
        /// </summary>
        public override void OnAttach(Context activity)
        {
            base.OnAttach(activity);
            mActivity = (TopActivity)activity;

            //initial density for view scaling
            density = Context.Resources.DisplayMetrics.Density;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View viewLayout = inflater.Inflate(Resource.Layout.main_filebrowser, container, false);
            // Created here so that handlers firing before the first refresh find an empty
            // selection instead of null.
            _Uris = new Dictionary<string, IParcelable>();

            _RootLayout = viewLayout.FindViewById<RelativeLayout>(Resource.Id.root_layout);
            mFavouriteButton = viewLayout.FindViewById<ImageButton>(Resource.Id.favourite_button);
            mCreateFolderButton = viewLayout.FindViewById<ImageButton>(Resource.Id.filebrowse_newfolder);
            mCurrentFileName = viewLayout.FindViewById<TextView>(Resource.Id.current_folder_tx);

            mCreateFolderButton.Click += MCreateFolderButton_Click;
            //file filter
            mFileFilterSpinner = viewLayout.FindViewById<Spinner>(Resource.Id.filter_spinner);

            // The spinner offers the strings in Helpers.FileFilters_extension; whichever one is
            // selected becomes the filter string that RefreshFilesList matches by suffix.
            var spinnerAdapter = new ArrayAdapter<String>(mActivity, Android.Resource.Layout.SimpleSpinnerItem,Helpers.FileFilters_extension);
            spinnerAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            mFileFilterSpinner.Adapter = spinnerAdapter;
            mFileFilterSpinner.ItemSelected += MFileFilterSpinner_ItemSelected;
            mFileFilterSpinner.Prompt = TrignoGlobal.Singleton.Instance.CurrentFileFilter;

            //file list 
            _adapter = new FileListAdapter(mActivity, new System.IO.FileSystemInfo[0]);
            _adapter.MoreButtonPressedEventHandler += _adapter_MoreButtonPressedEventHandler;
            _listview = viewLayout.FindViewById<ListView>(Resource.Id.files_listview);
            _listview.Adapter = _adapter;
            _listview.ItemClick += _listview_ItemClick;
            _listview.ItemLongClick += _listview_ItemLongClick;

            // The divider height is in pixels and the divider drawable is made fully transparent,
            // so it acts only as a 16 px gap between rows.
            _listview.DividerHeight = 16;
            _listview.Divider.Alpha = 0;
            _listview.SetBackgroundColor(Color.ParseColor("#e8e8e8"));
            // Padding of 10 dp on left, top and right; at density 2.0 that is 20 px each, with no
            // bottom padding.
            _listview.SetPadding((int) (10 * density), (int)(10 * density), (int)(10 * density), 0);

            return viewLayout;
        }

        /* Method that triggers when the app is resumed*/
        public override void OnResume()
        {
            base.OnResume();
            _RootPath = AppGlobal.APP_ROOT_FOLDER;
            // Only the last path element is created by Mkdir, so the default session folder's
            // parent must already exist.
            Java.IO.File file = new Java.IO.File(AppGlobal.APP_DEFAULT_SESSION);
            if (!file.Exists())
            {
                file.Mkdir();
            }

            //if there is any error on refreshing
            try
            {
                // On the first resume _CurrentPath is still null, so Split inside RefreshFilesList
                // throws and the catch lists the root folder instead. Errors while enumerating are
                // caught inside RefreshFilesList itself and never reach this catch.
                RefreshFilesList(_CurrentPath);
            }
            catch
            {
                RefreshFilesList(AppGlobal.APP_ROOT_FOLDER);
            }
        }


        #endregion

        /* Function that triggers when the more button has been pressed*/
        private void _adapter_MoreButtonPressedEventHandler(object sender, moreButtonEventArgs e)
        {
            // e.Directory is a full path string for both files and folders, and the action is the
            // localized label of the chosen menu item.
            var filesysteminfo = e.Directory;
            // Keeps the last path segment, for example "/data/S1/trial.shpf" gives "trial.shpf".
            string displayName = filesysteminfo.Split('/')[filesysteminfo.Split('/').Count() - 1];
            var action = e.action;
            Android.Net.Uri uri = Android.Net.Uri.Parse(filesysteminfo);
            // Adding before the action runs is what makes the _Uris checks below true for a
            // single-item action; an action that is refused, cancelled or does not use it takes
            // it out again, so it is not deleted or shared later with another selection.
            bool added = !_Uris.ContainsKey(filesysteminfo);
            if (added)
            {
                _Uris.Add(filesysteminfo, uri);
                _listview.RefreshDrawableState();
            }

            // Actions are matched case-insensitively against localized string resources; any
            // action that matches none of them falls through to the final branch and sets a
            // favourite.
            if (String.Equals(action, GetString(Resource.String.open), StringComparison.OrdinalIgnoreCase))
            {
                if (e.isFile)
                {
                    datafile = filesysteminfo.ToString();
                    // Types are chosen by plain suffix, without the dot. A FileProvider content
                    // URI with a read grant is used, since the viewer app gets no access to the
                    // raw file path.
                    if (datafile.EndsWith("pdf"))
                    {
                        Java.IO.File file = new Java.IO.File(datafile);
                        file.SetReadable(true);
                        var fileUri = Android.Support.V4.Content.FileProvider.GetUriForFile(mActivity, "com.delsys.emggrip.fileprovider", file);
                        var pdfIntent = new Intent(Intent.ActionView);
                        pdfIntent.AddFlags(ActivityFlags.ClearTop);
                        pdfIntent.AddFlags(ActivityFlags.GrantReadUriPermission);
                        pdfIntent.SetDataAndType(fileUri, "application/pdf");
                        try
                        {
                            // Android throws ActivityNotFoundException when no installed app
                            // handles the MIME type; that case becomes a toast.
                            StartActivity(pdfIntent);
                        }
                        catch (ActivityNotFoundException)
                        {
                            Toast.MakeText(Android.App.Application.Context, GetString(Resource.String.no_valid_app), ToastLength.Long).Show();
                        }
                    }
                    else if (datafile.EndsWith("csv")|| datafile.EndsWith("xlsx") || datafile.EndsWith("xls"))
                    {
                        Java.IO.File file = new Java.IO.File(datafile);
                        file.SetReadable(true);
                        var fileUri = Android.Support.V4.Content.FileProvider.GetUriForFile(mActivity, "com.delsys.emggrip.fileprovider", file);
                        var csvIntent = new Intent(Intent.ActionView);
                        csvIntent.AddFlags(ActivityFlags.ClearTop);
                        csvIntent.AddFlags(ActivityFlags.GrantReadUriPermission);
                        csvIntent.SetDataAndType(fileUri, datafile.EndsWith("csv") ? "text/csv" : datafile.EndsWith("xlsx")
                            ? "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" : "application/vnd.ms-excel");
                        try
                        {
                            StartActivity(csvIntent);
                        }
                        catch (ActivityNotFoundException)
                        {
                            Toast.MakeText(Android.App.Application.Context, GetString(Resource.String.no_valid_app), ToastLength.Long).Show();
                        }
                    }
                    else
                    {
                        // Every other file, including .shpf recordings, opens in
                        // RangeViewerDialog; an exception while building or showing the dialog
                        // becomes a "Read error" toast.
                        try
                        {
                            var rangeViewer = new RangeViewerDialog(mActivity, filesysteminfo.ToString());
                            rangeViewer.Cancelable = true;
                            rangeViewer.Show(mActivity.FragmentManager, "Range Viewer Dialog");
                        }
                        catch (System.Exception)
                        {
                            Toast.MakeText(mActivity, "Read error", ToastLength.Long).Show();
                            System.Console.WriteLine("Read shpf file fail");
                        }

                    }
                    // Opening does not use the selection, so the row is taken out again if this
                    // handler put it there.
                    if (added)
                        _Uris.Remove(filesysteminfo);
                }
                else
                {
                    // Opening a folder navigates into it; the refresh also drops any selection
                    // made in the previous folder.
                    RefreshFilesList(filesysteminfo);
                }
            }
            //delete
            else if (String.Equals(action, GetString(Resource.String.delete), StringComparison.OrdinalIgnoreCase))
            {
                // The row is in _Uris at this point whether or not it was just added, so the
                // confirmation is always shown. The title names only this row, but DeleteFile
                // removes every selected entry.
                if (_Uris.Any())
                {
                    AlertDialog.Builder builder = new AlertDialog.Builder(mActivity);
                    string[] tokens = filesysteminfo.Split('/');
                    builder.SetTitle(tokens[tokens.Length - 1]);
                    builder.SetMessage(GetString(Resource.String.confirm_to_delete));
                    builder.SetPositiveButton(GetString(Resource.String.delete), delegate (Object senderAlert, DialogClickEventArgs args)
                    {
                        // Deletes, relists the folder (which also empties the selection), updates
                        // the record table, and finally reloads the favourite from settings into
                        // the field.
                        DeleteFile();
                        RefreshFilesList(_CurrentPath);
                        FileUtils.UpdateFileRecordTable(null);
                        _listview.RefreshDrawableState();
                        _FavouritePath = TrignoGlobal.Singleton.Instance.AppSetting._FavouriteDataLocation;
                    });
                    // Cancelling removes only the row this handler added; entries selected earlier
                    // by long-press stay selected.
                    builder.SetNegativeButton(GetString(Resource.String.cancel), delegate (Object senderAlert, DialogClickEventArgs args) { if (added) _Uris.Remove(filesysteminfo); });
                    Dialog dialog = builder.Create();
                    dialog.Show();
                }
            }
            //export selected
            else if (String.Equals(action, GetString(Resource.String.share), StringComparison.OrdinalIgnoreCase))
            {
                // Counts regular files recursively; a total of zero means the selection holds only
                // empty folders, so nothing would be zipped.
                if (_Uris.Count != 0)
                {
                    _TotalSelectedFiles = getFileNum(_Uris.Keys.ToList());
                    if (_TotalSelectedFiles == 0)
                    {
                        Toast.MakeText(Android.App.Application.Context, GetString(Resource.String.file_packaging_choose_estimate_tip), ToastLength.Long).Show();
                        if (added)
                            _Uris.Remove(filesysteminfo);
                    }
                    else
                    {
                        // The zip is always written as data.zip first; the name typed in the
                        // dialog is applied when the user chooses to upload.
                        string inputfilename = "data.zip";

                        _FilePackagingDialog = new FilePackagingDialog(mActivity, inputfilename);
                        _FilePackagingDialog.Cancelable = false;
                        // These handlers are detached again in the cancel handler.
                        _FilePackagingDialog.OnFilePackaingCancel += _FilePackagingDialog_OnFilePackaingCancel;
                        _FilePackagingDialog.OnFilePackaingUpload += _FilePackagingDialog_OnFilePackaingUpload;
                        _FilePackagingDialog.Show(mActivity.SupportFragmentManager, "Trigno file packaging dialog");

                        //Begin to Package Files; only the dialog's cancel stops it
                        _Cts = new CancellationTokenSource();

                        // The worker reads _Cts when it runs; _Cts is assigned before Start, so it
                        // gets the new source.
                        _FilePackageThread = new Thread(new ThreadStart(
                            delegate
                            {
                                PackageFile(_Cts.Token, inputfilename);
                            }));
                        _FilePackageThread.Priority = System.Threading.ThreadPriority.Highest;
                        _FilePackageThread.Start();
                    }
                }
            }
            //export csv
            else if (String.Equals(action, GetString(Resource.String.label_export_csv), StringComparison.OrdinalIgnoreCase))
            {
                // Export is offered only for files whose path ends in "shpf"; for anything else
                // the row is taken out of the selection and nothing runs.
                if (_Uris.Count != 0)
                {
                        datafile = filesysteminfo.ToString();
                        if (!datafile.EndsWith("shpf"))
                        {
                            Toast.MakeText(mActivity, Resource.String.not_available_file_to_export, ToastLength.Long).Show();
                            if (added)
                                _Uris.Remove(filesysteminfo);
                            return;
                        }
                        string path = datafile.Substring(0, datafile.LastIndexOf("/"));
                        string name = datafile.Substring(datafile.LastIndexOf("/") + 1);
                        // Drops the five characters ".shpf" to make the default output name, so
                        // "trial.shpf" gives "trial".
                        string inputname = name.Substring(0, name.Length - 5);

                        FragmentManager fm = mActivity.FragmentManager;
                        FragmentTransaction transaction = fm.BeginTransaction();
                        _FileExportingDialog = new FileExportingDialog(mActivity, inputname,datafile);
                        _FileExportingDialog.Cancelable = false;
                        _FileExportingDialog.OnFileExportingCancel -= _FileExportingDialog_OnFileExportingCancel;
                        _FileExportingDialog.OnFileExportingCancel += _FileExportingDialog_OnFileExportingCancel;
                        _FileExportingDialog.OnFileExporting -= _FileExportingDialog_OnFileExporting;
                        _FileExportingDialog.OnFileExporting += _FileExportingDialog_OnFileExporting;
                        // The export does not take the row back out of the selection; the refresh
                        // run on dismissal starts a new empty selection instead.
                        _FileExportingDialog.OnDismissed += _FileExportingDialog_OnDismissed;
                        _FileExportingDialog.Show(transaction, "File Exporting");

                }
            }
            //rename 
            else if (String.Equals(action, Resources.GetString(Resource.String.rename) , StringComparison.OrdinalIgnoreCase))
            {
                if (_Uris.Count != 0)
                {
                    LayoutInflater inflater = LayoutInflater.From(mActivity);
                    // The hint is the name up to its first dot, so "trial.v2.shpf" shows "trial".
                    View view = inflater.Inflate(Resource.Layout.rename_file_dialog, null);
                    TextView tx = view.FindViewById<TextView>(Resource.Id.rename_file_tx);
                    EditText filename = view.FindViewById<EditText>(Resource.Id.filename_ed);
                    filename.Hint = displayName.Split('.')[0];
                    Android.Support.V7.App.AlertDialog.Builder alertbuilder = new Android.Support.V7.App.AlertDialog.Builder(mActivity);
                    alertbuilder.SetView(view);
                    var fsi = new Java.IO.File(filesysteminfo);
                    if (fsi.IsDirectory)
                    {
                        alertbuilder.SetTitle(GetString(Resource.String.rename_folder));
                    }
                    else
                    {
                        alertbuilder.SetTitle(GetString(Resource.String.rename_data_file));
                    }
                    alertbuilder.SetCancelable(false)
                        .SetPositiveButton(GetString(Resource.String.ok),
                        delegate (Object c, DialogClickEventArgs mp)
                        {
                            // Read before renaming, because after a successful rename nothing
                            // exists at the old path any more.
                            bool isDirectory = new Java.IO.File(filesysteminfo).IsDirectory;
                            // RenameFile places the new entry in _CurrentPath and, for files, adds
                            // an extension chosen by type; see RenameFile.
                            var renamed = RenameFile(filename.Text, filesysteminfo);
                            if (!renamed)
                            {
                                alertbuilder.Dispose();
                                if (isDirectory)
                                {
                                    Toast.MakeText(mActivity, GetString(Resource.String.folder_rename_fail), ToastLength.Long).Show();
                                }
                                else
                                {
                                    Toast.MakeText(mActivity, GetString(Resource.String.file_rename_fail), ToastLength.Long).Show();
                                }

                            }
                            else
                            {
                                if (isDirectory)
                                {
                                    Toast.MakeText(mActivity, GetString(Resource.String.folder_rename_succ), ToastLength.Long).Show();
                                }
                                else
                                {
                                    Toast.MakeText(mActivity, GetString(Resource.String.file_rename_succ), ToastLength.Long).Show();
                                }
                            }
                            // The record table is updated with the path as typed, which for files
                            // lacks the extension RenameFile added.
                            RefreshFilesList(_CurrentPath);
                            FileUtils.UpdateFileRecordTable(_CurrentPath + "/" + filename.Text);
                            _listview.RefreshDrawableState();
                        })
                        .SetNegativeButton(GetString(Resource.String.cancel),
                        delegate (Object c, DialogClickEventArgs ud)
                        {
                            // Only the row added by this handler is removed; the builder is
                            // disposed on both OK failure and cancel.
                            alertbuilder.Dispose();
                            if (added)
                                _Uris.Remove(filesysteminfo);
                        });
                    var alert = alertbuilder.Create();
                    alert.Show();
                }
            }
            //summary
            else if (String.Equals(action, GetString(Resource.String.label_summary_report), StringComparison.OrdinalIgnoreCase))
            {
                // The summary opens only when the folder directly contains a file ending in
                // "shpf"; subfolders are not searched. Any exception from starting the activity is
                // swallowed.
                System.IO.DirectoryInfo dirInfo = new System.IO.DirectoryInfo(filesysteminfo);
                var files = dirInfo.GetFileSystemInfos();
                var containShpf = files.Any(x => x.FullName.EndsWith("shpf"));

                if (containShpf)
                {
                    try
                    {
                        var intent = new Intent(mActivity, typeof(SummaryActivity));
                        // SummaryActivity receives the folder path under the "directory" extra.
                        intent.PutExtra("directory", dirInfo.ToString());
                        StartActivity(intent);
                    }
                    catch
                    {
                    }
                }
                if (added)
                    _Uris.Remove(filesysteminfo);
            }
            //favorite
            else
            {
                // The refresh that follows compares the new favourite with _CurrentPath, so the
                // star ends up lit only when the favourite is the folder on screen.
                CheckFavPath(filesysteminfo.ToString());
                RefreshFilesList(_CurrentPath);
                FileUtils.UpdateFileRecordTable(null);
            }
        }

        #region Common Event
        /// <summary>
        /// Tapping a file opens it by the same suffix rules as the Open action; tapping a folder
        /// navigates into it.
        /// </summary>
        private void _listview_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var listview = sender as ListView;
            var filesysteminfo = _adapter.GetItem(e.Position);
            if (Helpers.IsFile(filesysteminfo))
            {
                datafile = filesysteminfo.ToString();
                if (datafile.EndsWith("pdf"))
                {
                    Java.IO.File file = new Java.IO.File(datafile);
                    file.SetReadable(true);
                    var fileUri = Android.Support.V4.Content.FileProvider.GetUriForFile(mActivity, "com.delsys.emggrip.fileprovider", file);
                    var pdfIntent = new Intent(Intent.ActionView);
                    pdfIntent.AddFlags(ActivityFlags.ClearTop);
                    pdfIntent.AddFlags(ActivityFlags.GrantReadUriPermission);
                    pdfIntent.SetDataAndType(fileUri, "application/pdf");
                    try
                    {
                        StartActivity(pdfIntent);
                    }
                    catch (ActivityNotFoundException)
                    {
                        Toast.MakeText(Android.App.Application.Context, GetString(Resource.String.no_valid_app), ToastLength.Long).Show();
                    }
                }
                else if (datafile.EndsWith("csv") || datafile.EndsWith("xlsx") || datafile.EndsWith("xls"))
                {
                    Java.IO.File file = new Java.IO.File(datafile);
                    file.SetReadable(true);
                    var fileUri = Android.Support.V4.Content.FileProvider.GetUriForFile(mActivity, "com.delsys.emggrip.fileprovider", file);
                    var csvIntent = new Intent(Intent.ActionView);
                    csvIntent.AddFlags(ActivityFlags.ClearTop);
                    csvIntent.AddFlags(ActivityFlags.GrantReadUriPermission);
                    csvIntent.SetDataAndType(fileUri, datafile.EndsWith("csv") ? "text/csv" : datafile.EndsWith("xlsx")
                        ? "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" : "application/vnd.ms-excel");
                    try
                    {
                        StartActivity(csvIntent);
                    }
                    catch (ActivityNotFoundException)
                    {
                        Toast.MakeText(Android.App.Application.Context, GetString(Resource.String.no_valid_app), ToastLength.Long).Show();
                    }
                }
                else
                {
                    try
                    {
                        var rangeViewer = new RangeViewerDialog(mActivity, filesysteminfo.ToString());
                        rangeViewer.Cancelable = true;
                        rangeViewer.Show(mActivity.FragmentManager, "Range Viewer Dialog");
                    }
                    catch (System.Exception)
                    {
                        Toast.MakeText(mActivity, "Read error", ToastLength.Long).Show();
                        System.Console.WriteLine("Read shpf file fail");
                    }

                }
                var uri = Android.Net.Uri.Parse(filesysteminfo.FullName);
                // Tapping a selected file also deselects it, both in _Uris and in the adapter's
                // highlight.
                if (_Uris.ContainsKey(filesysteminfo.FullName))
                {
                    _Uris.Remove(filesysteminfo.FullName);
                    _adapter.SelectItem(e.Position, false);
                    _listview.RefreshDrawableState();
                }
            }
            else
            {
                RefreshFilesList(filesysteminfo.FullName);
            }
        }

        /// <summary>
        /// Adds ".zip" when missing, so "session1" becomes "session1.zip". The shared URI points at
        /// that name in Downloads, so it depends on RenameFileName having given the zip at
        /// _JointPath that name.
        /// </summary>
        private void _FilePackagingDialog_OnFilePackaingUpload(object sender, OnFilePackaingUploadEventArgs e)
        {
            Java.IO.File downloadsDir = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads);
            string finalName = e.OutputFileName;
            if (!e.OutputFileName.EndsWith(".zip"))
                finalName = finalName + ".zip";
            string shareString = System.IO.Path.Combine(downloadsDir.AbsolutePath, finalName);

            FileUtils.RenameFileName(_JointPath, finalName);
            Intent intent = new Intent(Intent.ActionSend);
            Java.IO.File file = new Java.IO.File(shareString);
            var fileUri = Android.Support.V4.Content.FileProvider.GetUriForFile(mActivity, "com.delsys.emggrip.fileprovider", file);
            intent.AddFlags(ActivityFlags.GrantReadUriPermission);
            intent.PutExtra(Intent.ExtraStream, fileUri);
            intent.SetType("*/*");
            StartActivityForResult(Intent.CreateChooser(intent, "Share file"), SEND_REQUEST_CODE);
        }

        /// <summary>
        /// Detaches both handlers so this dialog can no longer start an upload, then cancels the
        /// token; the worker sees it at its next buffer read.
        /// </summary>
        private void _FilePackagingDialog_OnFilePackaingCancel(object sender, OnFilePackaingCancelEventArgs e)
        {
            _FilePackagingDialog.OnFilePackaingCancel -= _FilePackagingDialog_OnFilePackaingCancel;
            _FilePackagingDialog.OnFilePackaingUpload -= _FilePackagingDialog_OnFilePackaingUpload;
            System.Console.WriteLine("cancel file sharing!");
            _Cts.Cancel();
        }

        /// <summary>
        /// Storing the filter globally is what lets OnHiddenChanged restore it; the current folder
        /// is then relisted with the new filter.
        /// </summary>
        private void MFileFilterSpinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            var spinner = (Spinner)sender;
            string selectedFilter = spinner.GetItemAtPosition(e.Position).ToString();
            currentFileFilter = selectedFilter;
            TrignoGlobal.Singleton.Instance.CurrentFileFilter = currentFileFilter;
            RefreshFilesList(_CurrentPath);
        }

        /// <summary>
        /// An empty name is refused with a toast; any other text, including spaces, becomes a new
        /// folder under the current one.
        /// </summary>
        private void MCreateFolderButton_Click(object sender, EventArgs e)
        {
            EditText input = new EditText(mActivity);
            AlertDialog.Builder builder = new AlertDialog.Builder(mActivity);
            builder.SetTitle(GetString(Resource.String.create_folder));
            builder.SetView(input);
            builder.SetPositiveButton(GetString(Resource.String.ok), delegate (Object senderAlert, DialogClickEventArgs args)
            {
                if (input.Text.ToString().Length == 0)
                {
                    Toast.MakeText(Android.App.Application.Context, GetString(Resource.String.folder_name_exception), ToastLength.Long).Show();
                    return;
                }
                string filename = input.Text.ToString();
                CreateFolder(filename);
                RefreshFilesList(_CurrentPath);
            });
            builder.SetNegativeButton(GetString(Resource.String.cancel), delegate (Object senderAlert, DialogClickEventArgs args) { });
            Dialog dialog = builder.Create();
            dialog.Show();
        }
        #endregion

        #region Private Function
        /* Function that create the new folder*/
        private void CreateFolder(string filename)
        {
            // Directory.CreateDirectory raises no error when the folder already exists, so a
            // duplicate name has no effect.
            string path = _CurrentPath + "/" + filename;
            Directory.CreateDirectory(path);
        }

        /* Function that delete the files*/
        private void DeleteFile()
        {
            try
            {
                // Uses each value's Path, not its key. The first exception ends the loop, leaves
                // any remaining entries undeleted and is only logged.
                foreach (IParcelable uri in _Uris.Values)
                {
                    var devUri = uri as Android.Net.Uri;
                    Java.IO.File file = new Java.IO.File(devUri.Path);
                    DeleteRecursive(file);
                }
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e.Message);
            }
        }

        /* Function that delete the files recursively*/
        void DeleteRecursive(Java.IO.File fileOrDirectory)
        {
            // Java's File.Delete fails on a non-empty folder, so children are removed depth-first
            // before the folder itself.
            if (fileOrDirectory.IsDirectory)
                foreach (Java.IO.File child in fileOrDirectory.ListFiles())
                    DeleteRecursive(child);
            fileOrDirectory.Delete();
        }

        /* Function that rename the files*/
        private bool RenameFile(string newFilename, string filesysteminfo)
        {
            // Folders keep the typed name exactly. Files get an extension forced by type: a pdf
            // gets ".pdf", a csv, xlsx or xls gets ".xlsx" (so "a.csv" renamed to "b" becomes
            // "b.xlsx"), and anything else gets ".shpf". The result is the value returned by
            // RenameTo.
            Java.IO.File fsi = new Java.IO.File(filesysteminfo);
            Java.IO.File newName = new Java.IO.File(_CurrentPath + "/" + newFilename);
            //rename folder
            if (fsi.IsDirectory)
            {
                if (fsi.RenameTo(newName))
                {
                    return true;
                }
                return false;
            }
            else //rename file
            {
                if (filesysteminfo.EndsWith("pdf"))
                {
                    var newFile = newFilename + ".pdf";
                    Java.IO.File newFile_J = new Java.IO.File(_CurrentPath + "/" + newFile);
                    if (fsi.RenameTo(newFile_J))
                    {
                        return true;
                    }
                    return false;
                }
                else if (filesysteminfo.EndsWith("csv") || filesysteminfo.EndsWith("xlsx") || filesysteminfo.EndsWith("xls"))
                {
                    var newFile = newFilename + ".xlsx";
                    Java.IO.File newFile_J = new Java.IO.File(_CurrentPath + "/" + newFile);
                    if (fsi.RenameTo(newFile_J))
                    {
                        return true;
                    }
                    return false;
                }
                var newFile_shpf = newFilename + ".shpf";
                Java.IO.File newFile_J_shpf = new Java.IO.File(_CurrentPath + "/" + newFile_shpf);
                if (fsi.RenameTo(newFile_J_shpf))
                {
                    return true;
                }
                return false;
            }
        }

        /* Function that refresh the files list in this fragment*/
        public void RefreshFilesList(string directory)
        {
            // The header label compares only last segments. With root "/x/Sessions", listing
            // "/x/Sessions" shows the sessions_folder string, and so would any subfolder also
            // named "Sessions".
            var currentPathtokens = directory.Split('/');
            string filename = currentPathtokens[currentPathtokens.Count() - 1];
            var rootPathtokens = _RootPath.Split('/');
            string rootname = rootPathtokens[rootPathtokens.Count() - 1];
            if (filename == rootname)
            {
                mCurrentFileName.SetText(Resource.String.sessions_folder, TextView.BufferType.Normal);
            }
            else
            {
                mCurrentFileName.SetText(filename, TextView.BufferType.Normal);
            }

            // A missing folder is created as a single level before listing.
            Java.IO.File file = new Java.IO.File(directory);
            if (!file.Exists())
            {
                file.Mkdir();
            }

            var files = new List<FileSystemInfo>();
            DirectoryInfo dirInfo = new DirectoryInfo(directory);
            // The selection is emptied and replaced before listing, so it is gone even if
            // enumeration then fails.
            _Uris.Clear();
            _Uris = new Dictionary<string, IParcelable>();
            try
            {

                // Hidden entries are skipped. Files must match the filter's suffix: ".shpf" and
                // ".pdf" each match only that suffix, any spreadsheet suffix matches all three
                // spreadsheet types, and any other filter string lets every file through. Folders
                // are always listed.
                foreach (var item in dirInfo.GetFileSystemInfos().Where(item => Helpers.IsVisible(item)))
                {
                    //file name filter
                    if (Helpers.IsFile(item))
                    {
                        if (currentFileFilter.EndsWith(".shpf"))
                        {
                            if (item.FullName.EndsWith(".shpf"))
                            {
                                files.Add(item);
                            }
                        }
                        else if (currentFileFilter.EndsWith(".pdf"))
                        {
                            if (item.FullName.EndsWith(".pdf"))
                            {
                                files.Add(item);
                            }
                        }
                        else if (currentFileFilter.EndsWith(".csv") || currentFileFilter.EndsWith(".xlsx") || currentFileFilter.EndsWith(".xls"))
                        {
                            if ((item.FullName.EndsWith(".csv")) || (item.FullName.EndsWith(".xlsx"))  || (item.FullName.EndsWith(".xls")))
                            {
                                files.Add(item);
                            }
                        }
                        else
                        {
                            files.Add(item);
                        }
                    }
                    else if (Helpers.IsDirectory(item))
                    {
                        files.Add(item);
                        //record foldername in memory
                        var foldername = item.FullName;
                        // Each listed folder gets a FileRecord in the shared dictionary the first
                        // time it is seen; later listings leave its existing record alone.
                        if (!String.IsNullOrEmpty(foldername) && !TrignoGlobal.Singleton.Instance.AppSetting._FileRecordDictionary.ContainsKey(foldername))
                        {
                            TrignoGlobal.Singleton.Instance.AppSetting._FileRecordDictionary.Add(foldername, new FileRecord(foldername));
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                // On an enumeration error, _CurrentPath, the header's former folder and the
                // adapter contents all stay as they were, though the header label has already
                // changed.
                return;
            }

             // DirectoryInfo.FullName is the normalized full path, and it is what the favourite
             // comparison below checks against.
             _CurrentPath = dirInfo.FullName;

           // The star is lit only when the favourite exactly equals the current folder's full
           // path.
           if (String.IsNullOrEmpty(_FavouritePath))
                mFavouriteButton.SetBackgroundResource(Resource.Drawable.Favourite);
            else if (_FavouritePath.Equals(_CurrentPath))
                mFavouriteButton.SetBackgroundResource(Resource.Drawable.FavouriteNow);
            else
                mFavouriteButton.SetBackgroundResource(Resource.Drawable.Favourite);

            _adapter.AddDirectoryContents(files);
            _listview.RefreshDrawableState();
        }
        #endregion

        #region AdapterView Event
        /// <summary>
        /// Long-press only adds: pressing a selected row again does nothing, and a file is
        /// deselected only by tapping it.
        /// </summary>
        private void _listview_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            var listview = sender as ListView;
            var filesysteminfo = _adapter.GetItem(e.Position);
            List<string> deleteList = new List<string>();
            var uri = Android.Net.Uri.Parse(filesysteminfo.FullName);
            if (!_Uris.ContainsKey(filesysteminfo.FullName))
            {
                _Uris.Add(filesysteminfo.FullName, uri);
                _adapter.SelectItem(e.Position, true);
                _listview.RefreshDrawableState();
            }
            System.Console.WriteLine("file :{0} added", filesysteminfo.FullName);


        }

        #endregion

        #region Package and Export File
        /* Function that check the favourite path, set the favourite path to this @path */
        private void CheckFavPath(string path)
        {
            // The path is set as favourite and the star lit in every case; repeating the current
            // favourite only adds a toast first. The star is lit even for a folder other than the
            // one shown, until the caller's refresh recomputes it.
            if (path == _FavouritePath)
            {
                Toast.MakeText(mActivity, "Already a favorite path", ToastLength.Short).Show();
            }

            if (String.IsNullOrEmpty(_FavouritePath))
            {
                _FavouritePath = path;
                mFavouriteButton.SetBackgroundResource(Resource.Drawable.FavouriteNow);
            }
            else
            {
                _FavouritePath = path;
                mFavouriteButton.SetBackgroundResource(Resource.Drawable.FavouriteNow);
            }
        }

        /* Function that count the amount of files need to be package*/
        private int getFileNum(List<string> fileList)
        {
            // Counts regular files, expanding folders recursively; an empty folder adds zero. A
            // folder with two files and a subfolder holding one, plus a lone file, gives 4.
            int totalNum = 0;
            foreach (string file in fileList)
            {
                Java.IO.File newFile = new Java.IO.File(file);
                if (newFile.IsDirectory)
                {
                    List<string> sublist = new List<string>();
                    foreach (var item in newFile.ListFiles())
                    {
                        sublist.Add(item.AbsolutePath);
                    }
                    totalNum += getFileNum(sublist);
                }
                else
                {
                    totalNum++;
                }
            }
            return totalNum;
        }
        #endregion

        #region File Package
        /* Function that package files and save as file */
        private void PackageFile(CancellationToken ct, string inputFileNmae)
        {
            // Runs on the worker thread. FileMode.Create truncates any earlier data.zip in
            // Downloads.
            Java.IO.File downloadsDir = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads);
            _JointPath = System.IO.Path.Combine(downloadsDir.AbsolutePath, inputFileNmae);
            FileStream fs = new FileStream(_JointPath, FileMode.Create, FileAccess.ReadWrite);
            ZipOutputStream zipstream = new ZipOutputStream(fs);

            _TotalSelectedFiles = 0;
            _ProcessedFiles = 0;
            // Recounts the selection here so the first progress text, for example "0/4", matches
            // what will be zipped.
            _TotalSelectedFiles = getFileNum(_Uris.Keys.ToList());
            _FilePackagingDialog.UpdateProgress(String.Format(_ProcessedFiles.ToString() + "/" + _TotalSelectedFiles.ToString()));

            //Package data file
            try
            {
                // Entry names drop the root folder and its slash, so with root "/r" the file
                // "/r/S1/a.shpf" is stored as "S1/a.shpf"; this assumes every selected path starts
                // with the root.
                ZipFileRecursively(zipstream,
                    _Uris.Keys.ToList(),
                    AppGlobal.APP_ROOT_FOLDER.Length + 1,
                    ct);//remove rootpath

                //close packaging
                zipstream.Close();
                fs.Close();

                System.Console.WriteLine("Zip file finished");
                // Reaching this line means every selected file was written to the zip without
                // cancellation.
                _FilePackagingDialog.FinishPackage();
            }
            catch (System.Exception e)
            {
                // A cancelled run closes the streams and removes the partial zip without touching
                // the dialog's text.
                if (e is OperationCanceledException)
                {
                    zipstream.Close();
                    fs.Close();
                    Java.IO.File file = new Java.IO.File(_JointPath);
                    DeleteRecursive(file);
                }
                // On any other error, a zip error or a file that cannot be read, the zip is closed
                // and removed as well, and the dialog shows the error in place of the progress.
                else
                {
                    zipstream.Close();
                    fs.Close();
                    Java.IO.File file = new Java.IO.File(_JointPath);
                    DeleteRecursive(file);
                    _FilePackagingDialog.UpdateProgress(e.Message);

                }
            }
        }

        /* Function that zip files by recurssion*/
        private void ZipFileRecursively(Java.Util.Zip.ZipOutputStream outzip, List<string> fileList, int basePathLength, CancellationToken ct)
        {
            // Folders are expanded into their children, so empty folders produce no zip entries.
            // Files are copied in 2048-byte chunks.
            int BUFFSIZE = 2048;
            foreach (string file in fileList)
            {
                Java.IO.File newFile = new Java.IO.File(file);
                if (newFile.IsDirectory)
                {
                    List<string> sublist = new List<string>();
                    foreach (var item in newFile.ListFiles())
                    {
                        sublist.Add(item.AbsolutePath);
                    }
                    ZipFileRecursively(outzip, sublist, basePathLength, ct);
                }
                else
                {
                    byte[] buffer = new byte[BUFFSIZE];
                    Java.IO.BufferedInputStream bufferIn = null;
                    FileStream fileStream = System.IO.File.OpenRead(file);
                    bufferIn = new Java.IO.BufferedInputStream(fileStream, BUFFSIZE);
                    var filename = file.Substring(file.LastIndexOf('/') + 1);

                    var entryName = file.Substring(basePathLength);

                    // The entry name is the file's path with the first basePathLength characters
                    // removed.
                    ZipEntry entry = new ZipEntry(file.Substring(basePathLength));
                    outzip.PutNextEntry(entry);
                    int count;
                    try
                    {
                        // Read returns -1 at end of file. Cancellation is checked after each read
                        // and before the chunk is written, so at most one chunk is read after the
                        // token is cancelled.
                        while ((count = bufferIn.Read(buffer, 0, BUFFSIZE)) != -1)
                        {
                            if (ct.IsCancellationRequested)
                            {
                                throw new OperationCanceledException();
                            }
                            outzip.Write(buffer, 0, count);
                            outzip.Flush();
                        }
                        outzip.CloseEntry();
                        // Progress advances once per finished file, not per chunk.
                        _ProcessedFiles++;
                        _FilePackagingDialog.UpdateProgress(String.Format(_ProcessedFiles.ToString() + "/" + _TotalSelectedFiles.ToString()));
                    }
                    catch (OperationCanceledException)
                    {
                        // Closes the current entry before re-throwing, so PackageFile can close
                        // the stream and delete the zip.
                        outzip.CloseEntry();
                        throw new OperationCanceledException();
                    }
                    finally
                    {
                        // The input stream is closed on success, cancellation and any other error.
                        bufferIn.Close();
                    }
                }
            }
        }


        #endregion

        #region File Export

        private void _FileExportingDialog_OnFileExportingCancel(object sender, OnFileExportingCancelEventArgs e)
        {
            System.Console.WriteLine("cancel file exporting!");
            // Cancelling the token stops the export before it writes its file.
            _Cts.Cancel();
        }

        /// <summary>
        /// The spreadsheet goes into the same folder as the source file. Cancellation and other
        /// failures on the worker are only logged; FinishPackage is reached only on success inside
        /// ExportFile.
        /// </summary>
        private void _FileExportingDialog_OnFileExporting(object sender, OnFileExportingEventArgs e)
        {
            // As for the packaging, only the dialog's cancel cancels the token.
            _Cts = new CancellationTokenSource();
            string filepath = e.DataFilePath;
            string path = filepath.Substring(0, filepath.LastIndexOf("/"));
            string outputname = e.OutputFileName;
            _FileExportThread = new Thread(new ThreadStart(
                delegate
                {
                    try
                    {
                        ExportFile(_Cts.Token, path + "/", outputname,filepath);
                    }
                    catch (OperationCanceledException)
                    {
                        System.Console.WriteLine("file exporting cancelled");
                    }
                    catch (System.Exception ex)
                    {
                        System.Console.WriteLine("file exporting failed: " + ex.Message);
                    }
                }));
            _FileExportThread.Priority = System.Threading.ThreadPriority.Highest;
            _FileExportThread.Start();
        }
        /// <summary>
        /// Runs on a worker thread. It reads every frame of the .shpf file into memory and then
        /// writes one worksheet with a time/value column pair per channel. A cancelled token stops
        /// it with OperationCanceledException before the output file is created.
        /// </summary>
        private void ExportFile(CancellationToken ct, string path, string outputname,string shpfFileName)
        {
            double sampleRate;
            List<Double> dataIntervalList = new List<Double>();
            List<List<float>> dataList = new List<List<float>>();
         
            List<string> channelNameList = new List<string>();
            List<string> channelUnitList = new List<string>();

            using FileStream fileStream = new FileStream(shpfFileName, FileMode.Open, FileAccess.Read);
            ShpfFile shpf = new ShpfFile();
            shpf.LoadShpfFile(fileStream);
            ShpfHeader shpfheader = shpf.ReadHeader();
            List<ShpfChannelParameter> parameterList = shpf.ReadParameterList();

            // Maps each value position within a frame to its channel index; a channel of width w
            // takes w consecutive slots, so widths 1 and 3 give [0,1,1,1]. The widths must add up
            // to SampleNumPerFrame for every slot to be filled within bounds.
            int[] channelTable = new int[shpfheader.SampleNumPerFrame];
            int[] dataNumTable = new int[shpfheader.ChannelNum];
            int tb_idx = 0;

            int cnum = parameterList.Count();
            for (int index = 0; index < cnum; index++)
            {
                sampleRate = parameterList[index].PerChannelSampleRate;

                // The time step per sample, for example 2000 Hz gives 0.0005 s.
                double interal = 1 / sampleRate;
                dataIntervalList.Add(interal);
                channelNameList.Add(parameterList[index].Name);

                List<float> d_list = new List<float>();
                dataList.Add(d_list);

                for (int cd_index = 0; cd_index < parameterList[index].ChannelWidth; cd_index++)
                {
                    channelTable[tb_idx] = index;
                    tb_idx++;
                }
            }


            // Every frame is read in order and all values are kept in memory before any cell is
            // written.
            for (int l_index = 0; l_index < shpf.TotalFrames; l_index++)
            {
                // Each value in a frame is appended to the list of the channel its slot maps to.
                float[] startArr = shpf.ReadDataFrame();
                for (int a_index = 0; a_index < startArr.Length; a_index++)
                {
                    dataList[channelTable[a_index]].Add(startArr[a_index]);
                    dataNumTable[channelTable[a_index]]++;
                }

            }
            fileStream.Close();

            ExcelEngine excelEngine = new ExcelEngine();
            IApplication application = excelEngine.Excel;
            // Excel 2013 format means the saved bytes are an .xlsx workbook.
            application.DefaultVersion = ExcelVersion.Excel2013;
            IWorkbook workbook = application.Workbooks.Create(1);
            IWorksheet sheet = workbook.Worksheets[0];

            char letter = 'A';
            char num = 'A';
            //write first row
            int first_row = 1;
            // The header row gives each channel two columns, "X[s]" then the channel name: channel
            // 0 gets A and B, channel 1 gets C and D.
            for (int index = 0; index < dataList.Count(); index++)
            {
                sheet.Range[GetColNameFromIndex(first_row) + (1).ToString()].Text = "X[s]";
                first_row++;
                sheet.Range[GetColNameFromIndex(first_row) + 1.ToString()].Text = channelNameList[index];
                first_row++;
            }
            first_row = 1;
            num = 'A';
            //write data
            for (int index = 0; index < dataList.Count(); index++)
            {
                // Data starts on row 2. Time is accumulated per sample, so at 1000 Hz channel 1
                // writes C2=0, D2=first value, C3=0.001 and so on.
                double base_time = 0;
                List<float> data_List = dataList[index];
                for (int d_index = 0; d_index < data_List.Count; d_index++)
                {
                    // Cancellation is checked before every sample, so a long export stops within
                    // one cell pair.
                    ct.ThrowIfCancellationRequested();

                    sheet.Range[GetColNameFromIndex(first_row) + (d_index + 2).ToString()].Value2 = base_time;
                    base_time += dataIntervalList[index];
                    // first_row steps to the value column and back, then moves forward by two once
                    // the channel's samples are done.
                    first_row++;
                    sheet.Range[GetColNameFromIndex(first_row) + (d_index + 2).ToString()].Value2 = data_List[d_index];
                    first_row--;
                }
                first_row++;
                first_row++;

            }
            // The workbook is saved to memory first, and the output file is created only after a
            // final cancellation check, so a cancelled export leaves no file behind.
            MemoryStream stream = new MemoryStream();
            workbook.SaveAs(stream);
            workbook.Close();
            excelEngine.Dispose();
            stream.Position = 0;
            ct.ThrowIfCancellationRequested();

            FileStream fs;
            // The bytes are an Excel 2013 workbook, so a name gets .xlsx unless it ends in it.
            if (outputname.EndsWith(".xlsx"))
                fs = System.IO.File.Create(path + outputname);
            else
                fs = System.IO.File.Create(path + outputname + ".xlsx");
            stream.WriteTo(fs);
            fs.Close();
            // Called on the worker thread to tell the dialog the file is written.
            _FileExportingDialog.FinishPackage();


        }

       
        /// <summary>
        /// Turns a 1-based column number into its Excel letters: 1 gives "A", 26 gives "Z", 28
        /// gives "AB". Zero or a negative number gives an empty string.
        /// </summary>
        private string GetColNameFromIndex(int columnNumber)
        {
            var dividend = columnNumber;
            var columnName = string.Empty;
            while (dividend > 0)
            {
                // Subtracting 1 first makes the digits run 1..26 instead of 0..25. For 28 the
                // remainder is 1, giving 'B', and dividend becomes (28-1)/26 = 1, giving 'A', so the
                // result is "AB".
                var reminder = (dividend - 1) % 26;
                columnName = Convert.ToChar(65 + reminder).ToString() + columnName;
                // Subtracting the remainder first makes the division exact. For 26 the remainder
                // is 25 and dividend becomes (26-25)/26 = 0, so the loop stops at "Z".
                dividend = (dividend - reminder) / 26;
            }
            return columnName;
        }

        private void _FileExportingDialog_OnDismissed(object sender, System.EventArgs e)
        {
            // Relisting after the export dialog closes shows any new spreadsheet and also empties
            // the selection.
            RefreshFilesList(_CurrentPath);
        }
        #endregion






        /// <summary>
        /// IMajorFragment members with empty bodies; calling them on this fragment has no effect.
        /// </summary>
        public void InvalidateFragment(TransformData[] data)
        {

        }

        public void UpdateDynamometerData(double data)
        {

        }

        public void SelfCheck()
        {

        }

        public void ShowPicker()
        {
        }
    }
}
