/*
 * Shows a directory listing in an Android list, one row per file-system entry, with per-row
 * selection highlighting and a popup menu. AddDirectoryContents replaces the items and resets a
 * parallel list of selection flags kept index-for-index with the items. GetView builds each row,
 * choosing icon and background from the entry type, the selection flag and the favourite folder
 * path. Choosing an item in the row's popup menu raises MoreButtonPressedEventHandler with the
 * menu title, the entry path and whether it is a file.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using NorroVia.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace NorroVia.TrignoFileBrowser
{
    public class FileListAdapter : ArrayAdapter<FileSystemInfo>
    {
        /// <summary>
        /// Raised from a popup menu click with the item's title as the action, the row's path and
        /// whether the row was a file.
        /// </summary>
        public event EventHandler<moreButtonEventArgs> MoreButtonPressedEventHandler;
        /// <summary>
        /// Reassigned by every GetView call, so it refers to the button of the most recently built
        /// row.
        /// </summary>
        public ImageView moreButton;
        private readonly Context _context;
        private ImageButton more_button;
        /// <summary>
        /// One flag per adapter item, matched by position; GetView and SelectItem index it
        /// directly, so its length must match the item count.
        /// </summary>
        private List<Boolean> _IsSelect;
        public FileListAdapter(Context context, IList<FileSystemInfo> fsi) :
            base(context, Resource.Layout.file_list_item, Android.Resource.Id.Text1, fsi)
        {
            _context = context;
            _IsSelect = new List<Boolean>();
            // Every entry starts unselected.
            _IsSelect.AddRange(Enumerable.Repeat(false, fsi.Count));
        }
        public void AddDirectoryContents(IEnumerable<FileSystemInfo> directoryContents)
        {
            this.Clear();

            // When the new contents are empty, the view is invalidated and _IsSelect keeps its
            // previous flags.
            if (directoryContents.Any())
            {
                this.AddAll(directoryContents.ToArray());
                _IsSelect = new List<Boolean>();
                // Sized from the same sequence just added, so the flags line up one-to-one with
                // the new items.
                _IsSelect.AddRange(Enumerable.Repeat(false, directoryContents.ToList().Count()));
                this.NotifyDataSetChanged();
            }
            else
                this.NotifyDataSetInvalidated();
        }

        /// <summary>
        /// Inflates a fresh view on every call and ignores convertView, so each row gets a new
        /// holder and a new click handler.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            PopupMenu menu;
            var item = GetItem(position);
            View view = _context.GetLayoutInflater().Inflate(Resource.Layout.file_list_item, parent, false);

            moreButton = view.FindViewById<ImageView>(Resource.Id.more_button);
            // The entry's string form is stored on the button and later read back in the click
            // handler as the path to inspect.
            moreButton.Tag = item.ToString();
            FileListRowViewHolder holder = new FileListRowViewHolder(
                view.FindViewById<TextView>(Resource.Id.fileName),
                view.FindViewById<TextView>(Resource.Id.fileDetails),
                view.FindViewById<TextView>(Resource.Id.fileSize),
                view.FindViewById<ImageView>(Resource.Id.FileImage)
            );
            holder.MoreButton = moreButton;
            view.Tag = holder;

            // IsDirectory returns false for entries that no longer exist, so a vanished folder is
            // treated as a file here.
            bool isFile = !item.IsDirectory();

            //assign favourite folder 
            string favourite = NorroVia.TrignoGlobal.Singleton.Instance.AppSetting._FavouriteDataLocation;
            // Compared to the favourite location by exact string equality, so differing case or a
            // trailing separator means no match.
            string _FullPath = item.ToString();
            
                // Directories show no size. The favourite folder uses file_yellow and other
                // folders use folder; a selected folder uses folder4 in either case. Every
                // selected row gets a light blue background, others white.
                if (item.IsDirectory() == true) //this is directory
                {
                    if (_FullPath == favourite)
                    {
                        holder.Update(item.Name, item.LastWriteTime.ToLocalTime().ToString(), string.Empty, _IsSelect[position]?Resource.Drawable.folder4:Resource.Drawable.file_yellow);
                        view.SetBackgroundColor(_IsSelect[position]? Android.Graphics.Color.LightBlue: Android.Graphics.Color.White);
                    }
                    else
                    {
                        holder.Update(item.Name, item.LastWriteTime.ToLocalTime().ToString(), string.Empty, _IsSelect[position] ? Resource.Drawable.folder4 : Resource.Drawable.folder);
                        view.SetBackgroundColor(_IsSelect[position] ? Android.Graphics.Color.LightBlue : Android.Graphics.Color.White);
                    }
                }
                else
                {
                    // Used only for its Length, which feeds the size text.
                    FileInfo f = new FileInfo(item.FullName);
                    // Only the text after the last dot counts as the extension, so "a.b.pdf"
                    // yields "pdf" and the name shown is "a.b".
                    string[] temp = { Path.GetFileNameWithoutExtension(item.Name), Path.GetExtension(item.Name).TrimStart('.') };
                    string extension = temp[1];
                    // The comparison is case-sensitive: "report.PDF" gives "PDF", skips the pdf
                    // and spreadsheet branches and falls to the generic icon.
                    if (extension.Equals("pdf"))
                    {
                        holder.Update(temp[0], item.LastWriteTime.ToLocalTime().ToString(), FileUtils.FileSizeString(f.Length), _IsSelect[position] ? Resource.Drawable.pdf2 : Resource.Drawable.pdf);
                        view.SetBackgroundColor(_IsSelect[position] ? Android.Graphics.Color.LightBlue : Android.Graphics.Color.White);
                    }
                    else if (extension.Equals("csv")||extension.Equals("xlsx")||extension.Equals("xls"))
                    {
                        // Both selected and unselected spreadsheet rows use the same excel icon;
                        // only the background shows selection.
                        holder.Update(temp[0], item.LastWriteTime.ToLocalTime().ToString(), FileUtils.FileSizeString(f.Length), _IsSelect[position] ? Resource.Drawable.excel : Resource.Drawable.excel);
                        view.SetBackgroundColor(_IsSelect[position] ? Android.Graphics.Color.LightBlue : Android.Graphics.Color.White);
                    }
                    else
                    {
                        holder.Update(temp[0], item.LastWriteTime.ToLocalTime().ToString(), FileUtils.FileSizeString(f.Length), _IsSelect[position] ? Resource.Drawable.shpf2 : Resource.Drawable.file_blue);
                        view.SetBackgroundColor(_IsSelect[position] ? Android.Graphics.Color.LightBlue : Android.Graphics.Color.White);
                    }
                }

            // The handler is attached to this newly inflated button, so each row's button carries
            // exactly one handler.
            moreButton.Click += (s, e) =>
            {
                ImageView clickedButton = s as ImageView;
                
                menu = new PopupMenu(_context, clickedButton);
          
                // Reflection reads PopupMenu's private mPopup field and calls its
                // setForceShowIcon(true), so menu icons are shown. If the field or method is
                // absent, these calls throw and the menu is not shown.
                var field = menu.Class.GetDeclaredField("mPopup");
                field.Accessible = true;
                var popup_obj = field.Get(menu);
                var setForceIcons = popup_obj.Class.GetDeclaredMethod("setForceShowIcon", Java.Lang.Boolean.Type);
                setForceIcons.Invoke(popup_obj, true);
                // The path comes from the clicked button's tag. It is re-checked through
                // Java.IO.File to pick the folder or file menu.
                string directory = ((ImageView)s).Tag.ToString();
                Java.IO.File temp = new Java.IO.File(directory);

                if (temp.IsDirectory == true)
                {
                    menu.Inflate(Resource.Menu.file_browser_folder);
                }
                else
                {
                    menu.Inflate(Resource.Menu.shpffile_browser_file);
                }
                menu.Show();

                //trigger menu item event handle
                menu.MenuItemClick += (s1, arg1) =>
                {
                    if (this.MoreButtonPressedEventHandler != null)
                        this.MoreButtonPressedEventHandler(this, new moreButtonEventArgs(arg1.Item.TitleFormatted.ToString(), directory, isFile));
                };
                menu.DismissEvent += (s2, arg2) =>
                {
                    System.Console.WriteLine("menu dismissed");
                };
            };
            return view;
        }
        private void openDataRangeViewer()
        {

        }
        /// <summary>
        /// Position must be a valid index into _IsSelect. NotifyDataSetChanged makes the list
        /// rebuild its rows, so the new colour and icon appear.
        /// </summary>
        public void SelectItem(int position, bool select)
        {
            _IsSelect[position] = select;
            NotifyDataSetChanged();
        }

    }
    /// <summary>
    /// The constructor fills the action, path and file flag. fileSystemEntry is never set by it and
    /// stays null unless assigned later.
    /// </summary>
    public class moreButtonEventArgs : EventArgs
    {

        private FileSystemInfo mfileSystemEntry;
        private String maction;
        private string mdirectory;
        private Boolean misfile;
        public FileSystemInfo fileSystemEntry
        {
            get { return mfileSystemEntry; }
            set { mfileSystemEntry = value; }
        }
        public String action
        {
            get { return maction; }
            set { maction = value; }
        }
        public String Directory
        {
            get { return mdirectory; }
            set { mdirectory = value; }
        }
        public Boolean isFile
        {
            get { return misfile; }
            set { misfile = value; }
        }
        public moreButtonEventArgs(String action, String directory, Boolean isfile)
        {
            mdirectory = directory;
            maction = action;
            misfile = isfile;
        }
    }
    /// <summary>
    /// A read-only pairing of an entry with a selection flag, both fixed at construction.
    /// </summary>
    public class FileListAdapterItem
    {
        private FileSystemInfo _Fsi;
        private Boolean _IsSelect;
        public FileSystemInfo FSI
        {
            get { return _Fsi; }
        }
        public Boolean IsSelect
        {
            get { return _IsSelect; }
        }
        public FileListAdapterItem(FileSystemInfo fsi, Boolean select)
        {
            _Fsi = fsi;
            _IsSelect = select;
        }
    }
    public class FileListRowViewHolder : Java.Lang.Object
    {
        public FileListRowViewHolder(TextView headerView, TextView detailView, TextView sizeView, ImageView imageView)
        {
            HeaderTextView = headerView;
            ImageView = imageView;
            DetailTextView = detailView;
            SizeTextView = sizeView;
        }
        public ImageView MoreButton { get; set; }

        public ImageView ImageView { get; private set; }
        public TextView HeaderTextView { get; private set; }
        public TextView DetailTextView { get; private set; }
        public TextView SizeTextView { get; private set; }
        /// <summary>
        /// Overwrites all four row widgets at once, so a row never mixes values from two entries.
        /// </summary>
        public void Update(string fileName, string filedetail, string fileSize, int fileImageResourceId)
        {
            HeaderTextView.Text = fileName;
            DetailTextView.Text = filedetail;
            SizeTextView.Text = fileSize;
            ImageView.SetImageResource(fileImageResourceId);
        }
    }

}
