// Stand-in for the part of Android that launches an app and delivers touches: reads the manifest,
// starts the launcher activity, runs the UI loop and carries out the typed commands of the README.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using Com.Syncfusion.Charts;
using Com.Syncfusion.Rangenavigator;

namespace AndroidHost
{
    public class HostSession
    {
        private static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        /// <summary>
        /// Every window is laid out at this fixed 1080 by 1920 size, whatever the device; Android
        /// lays windows out against the real display.
        /// </summary>
        public const int ScreenWidth = 1080;
        public const int ScreenHeight = 1920;

        private readonly TextWriter _out;
        private readonly Assembly _app;
        private readonly List<Activity> _activities = new List<Activity>();
        private readonly Dictionary<Activity, HostMenu> _menus = new Dictionary<Activity, HostMenu>();
        private PopupMenu _popup;

        public HostSession(TextWriter output)
        {
            _out = output;
            string baseDir = AppContext.BaseDirectory;
            XElement manifest = XDocument.Load(Path.Combine(baseDir, "AndroidManifest.xml")).Root;
            Application.AppPackageName = (string)manifest.Attribute("package");
            // Only the LAUNCHER category is checked, not the MAIN action that Android also
            // requires, and the first such activity in the manifest is the one launched.
            XElement launcher = manifest.Descendants("activity").First(a => a.Descendants("category")
                .Any(c => (string)c.Attribute(AndroidNs + "name") == "android.intent.category.LAUNCHER"));
            string launcherName = (string)launcher.Attribute(AndroidNs + "name");
            _app = AppDomain.CurrentDomain.Load(launcherName.Substring(0, launcherName.IndexOf('.')));
            LauncherType = _app.GetType(launcherName, true);
            Resources = new AppResources(Path.Combine(baseDir, "Resources"), _app.GetTypes().First(t => t.Name == "Resource" && t.GetNestedType("Layout") != null));

            LayoutInflater.Builder = Resources.Inflate;
            MenuInflater.Builder = Resources.InflateMenu;
            Android.Content.Res.Resources.StringLookup = Resources.GetString;
            Android.Content.Res.Resources.ColorLookup = Resources.GetColor;
            Android.Content.Res.Resources.DrawableLookup = Resources.GetDrawable;
            Toast.Shown += text => Print("TOAST: " + text);
            PopupMenu.Showing += popup => _popup = popup;
            Context.ActivityStarting += OnActivityStarting;
            Activity.Finished += activity => UiLoop.Post(() => Close(activity));
            UiLoop.Error += ReportError;
            UiLoop.Attach();
        }

        public AppResources Resources { get; }
        public Type LauncherType { get; }
        public Activity Current => _activities.LastOrDefault();
        public bool Quit { get; private set; }

        /// <summary>Starts the launcher activity; an app that throws while starting has crashed and the host ends.</summary>
        public void Start()
        {
            try
            {
                Launch(LauncherType, new Intent());
            }
            catch (Exception e)
            {
                ReportError(e);
                Quit = true;
                return;
            }
            Settle();
        }

        public void Execute(string line)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                return;
            }
            try
            {
                Run(words[0].ToLowerInvariant(), words.Skip(1).ToArray());
            }
            catch (HostCommandException e)
            {
                Print("HOST: " + e.Message);
            }
            catch (Exception e)
            {
                // The error is printed and the session carries on, whereas on Android an exception
                // that escapes to the UI thread ends the app's process.
                ReportError(e);
            }
            Settle();
        }

        private void Run(string command, string[] args)
        {
            switch (command)
            {
                case "show":
                    Show();
                    break;
                case "tap":
                case "longtap":
                    Tap(FindNamed(args), command == "longtap");
                    break;
                case "type":
                    View typed = Find(args);
                    if (typed is SfDateTimeRangeNavigator navigator && navigator.Minimum != null)
                    {
                        // START END: seconds after the navigator's minimum, as dragging its two thumbs sets them.
                        long[] ends = args.Skip(1).Select(a => navigator.Minimum.Time + (long)(double.Parse(a, System.Globalization.CultureInfo.InvariantCulture) * 1000)).ToArray();
                        navigator.SetViewRange(new Java.Util.Date(ends[0]), new Java.Util.Date(ends[1]));
                        break;
                    }
                    TextView field = typed as TextView ?? throw new HostCommandException(args[0] + " takes no text");
                    field.Text = string.Join(" ", args.Skip(1));
                    break;
                case "check":
                    CompoundButton button = Find(args) as CompoundButton ?? throw new HostCommandException(args[0] + " is not a switch");
                    button.Checked = args.Length > 1 && args[1] == "on";
                    break;
                case "select":
                    Spinner spinner = Find(args) as Spinner ?? throw new HostCommandException(args[0] + " is not a spinner");
                    spinner.SetSelection(args.Length > 1 && int.TryParse(args[1], out int position) ? position : throw new HostCommandException("which position?"));
                    break;
                case "menu":
                    Menu(string.Join(" ", args));
                    break;
                case "button":
                    PressButton(string.Join(" ", args));
                    break;
                case "back":
                    Back();
                    break;
                case "drawer":
                    DrawerLayout drawer = All(Current.ContentView).OfType<DrawerLayout>().FirstOrDefault() ?? throw new HostCommandException("no drawer");
                    if (args.Length > 0 && args[0] == "close")
                    {
                        drawer.CloseDrawer(GravityCompat.Start);
                    }
                    else
                    {
                        drawer.OpenDrawer(GravityCompat.Start);
                    }
                    break;
                case "wait":
                    Wait(TimeSpan.FromSeconds(args.Length > 0 && double.TryParse(args[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double seconds)
                        ? seconds : throw new HostCommandException("how long?")));
                    break;
                case "quit":
                    // Leaving the app: the open activities are paused, stopped and destroyed, the newest first.
                    foreach (Activity activity in Enumerable.Reverse(_activities).ToList())
                    {
                        activity.PerformDestroy();
                    }
                    Quit = true;
                    break;
                default:
                    throw new HostCommandException("unknown command " + command);
            }
        }

        /// <summary>Runs what the UI loop holds and lays out every window, until nothing is left.</summary>
        public void Settle()
        {
            // There are at most ten rounds, so work that keeps posting more work is left pending
            // here; Android's looper would keep running it.
            for (int i = 0; i < 10; i++)
            {
                UiLoop.RunPending();
                foreach (View root in Windows().ToList())
                {
                    try
                    {
                        root.RunLayout(ScreenWidth, ScreenHeight);
                    }
                    catch (Exception e)
                    {
                        ReportError(e);
                    }
                }
                if (UiLoop.PendingCount == 0)
                {
                    return;
                }
            }
        }

        public void Wait(TimeSpan time)
        {
            DateTime end = DateTime.UtcNow + time;
            while (DateTime.UtcNow < end)
            {
                TimeSpan slice = end - DateTime.UtcNow;
                UiLoop.Pump(slice < TimeSpan.FromMilliseconds(100) ? slice : TimeSpan.FromMilliseconds(100));
                Settle();
            }
        }

        private void Print(string line)
        {
            lock (_out)
            {
                _out.WriteLine(line);
            }
        }

        private void ReportError(Exception e)
        {
            Android.Runtime.AndroidEnvironment.RaiseUnhandled(e);
            Print("ERROR: " + e);
        }

        private void OnActivityStarting(Context context, Intent intent)
        {
            // Only activities in the app's own assembly are started. Any other intent is just
            // printed, not resolved to another app or refused with ActivityNotFoundException as
            // Android would.
            if (intent.ComponentType != null && intent.ComponentType.Assembly == _app)
            {
                UiLoop.Post(() => Launch(intent.ComponentType, intent));
            }
            else
            {
                Print("INTENT: " + intent);
            }
        }

        private void Launch(Type type, Intent intent)
        {
            // The covered activity is only paused, whereas Android also stops it once the new
            // activity covers the screen.
            Current?.PerformPause();
            var activity = (Activity)Activator.CreateInstance(type);
            activity.Intent = intent;
            _activities.Add(activity);
            Print("ACTIVITY: " + type.Name + string.Concat(intent.Extras.KeySet().Select(k => " " + k + "=" + intent.Extras.Get(k))));
            activity.PerformCreate();
            activity.PerformStart();
            activity.PerformResume();
            OptionsMenu(activity);
        }

        private void Close(Activity activity)
        {
            if (!_activities.Remove(activity))
            {
                return;
            }
            activity.PerformPause();
            activity.PerformStop();
            activity.PerformDestroy();
            _menus.Remove(activity);
            if (Current == null)
            {
                Quit = true;
            }
            else
            {
                Print("ACTIVITY: " + Current.GetType().Name);
                // The uncovered activity is only resumed, so the onRestart and onStart calls that
                // Android makes before onResume here do not happen.
                Current.PerformResume();
            }
        }

        private HostMenu OptionsMenu(Activity activity)
        {
            if (!_menus.TryGetValue(activity, out HostMenu menu))
            {
                menu = new HostMenu();
                activity.OnCreateOptionsMenu(menu);
                _menus[activity] = menu;
            }
            activity.OnPrepareOptionsMenu(menu);
            return menu;
        }

        // The activity's content first, then the open dialogs, oldest first: the last one is on top.
        private IEnumerable<View> Windows()
        {
            if (Current?.ContentView != null)
            {
                yield return Current.ContentView;
            }
            foreach (Dialog dialog in Dialog.OpenDialogs.Where(d => d.ContentView != null))
            {
                yield return dialog.ContentView;
            }
        }

        private static IEnumerable<View> All(View root)
        {
            if (root == null)
            {
                yield break;
            }
            yield return root;
            if (root is ViewGroup group)
            {
                foreach (View child in group.Children.SelectMany(All))
                {
                    yield return child;
                }
            }
        }

        private static IEnumerable<View> Visible(View root)
        {
            if (root == null || root.Visibility != ViewStates.Visible)
            {
                yield break;
            }
            yield return root;
            if (root is ViewGroup group)
            {
                foreach (View child in group.Children.SelectMany(Visible))
                {
                    yield return child;
                }
            }
        }

        // The N-th visible view of the top window whose id name, text or class name is the target.
        private View Find(string[] args, int n = 0)
        {
            if (args.Length == 0)
            {
                throw new HostCommandException("which view?");
            }
            List<View> matches = Matches(args[0]);
            if (matches.Count <= n)
            {
                throw new HostCommandException("no view " + args[0] + (n > 0 ? " " + n : ""));
            }
            return matches[n];
        }

        // A target of several words ("GRIP SYNERGY"); a last word that is a number is the index
        // unless the whole text names a view ("EMG RMS 0").
        private View FindNamed(string[] args)
        {
            string whole = string.Join(" ", args);
            if (args.Length > 1 && int.TryParse(args[args.Length - 1], out int n) && Matches(whole).Count == 0)
            {
                return Find(new[] { string.Join(" ", args.Take(args.Length - 1)) }, n);
            }
            return Find(new[] { whole });
        }

        private List<View> Matches(string target)
        {
            View window = Dialog.OpenDialogs.LastOrDefault(d => d.ContentView != null)?.ContentView ?? Current.ContentView;
            return Visible(window).Where(v => Resources.IdName(v.Id) == target || v.GetType().Name == target
                || (v is TextView t && string.Equals(t.Text?.Trim(), target.Replace('_', ' '), StringComparison.OrdinalIgnoreCase))).ToList();
        }

        private static void Tap(View view, bool longTap)
        {
            for (View v = view; v != null; v = v.Parent as View)
            {
                if (v.Parent is AdapterView list && !(longTap ? v.HasOnLongClickListeners : v.HasOnClickListeners) && v != view)
                {
                    Enabled(list);
                    int position = list.GetPositionForView(v);
                    if (longTap)
                    {
                        list.PerformItemLongClick(position);
                    }
                    else
                    {
                        list.PerformItemClick(v, position, list.GetItemIdAtPosition(position));
                    }
                    return;
                }
                if (longTap ? v.HasOnLongClickListeners : v.HasOnClickListeners || v is CompoundButton)
                {
                    Enabled(v);
                    if (longTap)
                    {
                        v.PerformLongClick();
                    }
                    else
                    {
                        v.PerformClick();
                    }
                    return;
                }
                if (v.Parent is AdapterView)
                {
                    view = v;
                }
            }
            throw new HostCommandException("nothing answers a tap there");
        }

        // Android delivers no click to a view that is not enabled.
        private static void Enabled(View view)
        {
            if (!view.Enabled)
            {
                throw new HostCommandException("the view is disabled: nothing is clicked");
            }
        }

        private void Menu(string title)
        {
            IMenu menu = _popup != null && _popup.IsShowing ? _popup.Menu : OptionsMenu(Current);
            List<IMenuItem> items = Enumerable.Range(0, menu.Size()).Select(menu.GetItem).Where(i => i.IsVisible).ToList();
            if (title.Length == 0)
            {
                foreach (IMenuItem item in items)
                {
                    Print("  " + item.TitleFormatted);
                }
                return;
            }
            IMenuItem chosen = items.FirstOrDefault(i => string.Equals(i.TitleFormatted, title, StringComparison.OrdinalIgnoreCase))
                ?? throw new HostCommandException("no menu item " + title);
            if (menu == _popup?.Menu)
            {
                _popup.PerformItemClick(chosen);
            }
            else
            {
                Current.OnOptionsItemSelected(chosen);
            }
        }

        private void PressButton(string text)
        {
            AlertDialog dialog = Dialog.OpenDialogs.OfType<AlertDialog>().LastOrDefault() ?? throw new HostCommandException("no alert dialog");
            var button = dialog.Buttons.FirstOrDefault(b => string.Equals(b.Value, text, StringComparison.OrdinalIgnoreCase));
            if (button.Value == null)
            {
                throw new HostCommandException("no button " + text);
            }
            dialog.Press(button.Key);
        }

        private void Back()
        {
            if (_popup != null && _popup.IsShowing)
            {
                _popup.Dismiss();
            }
            else if (Dialog.OpenDialogs.Count > 0)
            {
                Dialog.OpenDialogs.Last().OnBackPressed();
            }
            else
            {
                Current.OnBackPressed();
            }
        }

        private void Show()
        {
            Activity activity = Current;
            Print("[" + activity.GetType().Name + "] " + ((activity as Android.Support.V7.App.AppCompatActivity)?.SupportActionBar?.Title ?? activity.Title));
            PrintTree(activity.ContentView, 1);
            foreach (Dialog dialog in Dialog.OpenDialogs)
            {
                Print("[dialog] " + dialog.Title + (dialog is AlertDialog alert
                    ? (string.IsNullOrEmpty(alert.Message) ? "" : " | " + alert.Message) + string.Concat(alert.Buttons.Select(b => " [" + b.Value + "]"))
                    : ""));
                PrintTree(dialog.ContentView, 1);
            }
            if (_popup != null && _popup.IsShowing)
            {
                Print("[menu]");
                Menu("");
            }
        }

        private void PrintTree(View view, int depth)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
            {
                return;
            }
            string line = new string(' ', depth * 2) + view.GetType().Name;
            string id = Resources.IdName(view.Id);
            if (id != null)
            {
                line += " #" + id;
            }
            if (view is CompoundButton compound)
            {
                line += compound.Checked ? " [on]" : " [off]";
            }
            if (view is TextView text && !string.IsNullOrEmpty(text.Text))
            {
                line += " \"" + text.Text.Replace("\n", " ") + "\"";
            }
            if (view is Spinner spinner && spinner.SelectedItem != null)
            {
                line += " <" + spinner.SelectedItem + ">";
            }
            if (view is ProgressBar progress)
            {
                line += " " + progress.Progress + "/" + progress.Max;
            }
            if (view is ImageView image && image.ImageResourceId != 0)
            {
                line += " (" + Resources.DrawableName(image.ImageResourceId) + ")";
            }
            if (view is SfChart chart)
            {
                line += " \"" + chart.Title.Text + "\" series: " + string.Join(", ", chart.Series.Select(x => x.Label + " (" + x.GetDataPoints().Count + ")"))
                    + "; x: " + string.Join(" ", chart.PrimaryAxis?.VisibleLabels.Select(l => l.LabelContent) ?? Enumerable.Empty<object>());
            }
            if (view is SfDateTimeRangeNavigator range && range.LeftTooltipText != null)
            {
                line += " " + range.LeftTooltipText + " - " + range.RightTooltipText;
            }
            else if (!(view is SfChart) && view.GetType().GetMethod("ToString", Type.EmptyTypes).DeclaringType.Assembly != typeof(View).Assembly)
            {
                line += " {" + view + "}";
            }
            if (!view.Enabled)
            {
                line += " (disabled)";
            }
            Print(line);
            if (view is ViewGroup group)
            {
                foreach (View child in group.Children)
                {
                    if (!(view is DrawerLayout drawer) || child == group.GetChildAt(0) || drawer.IsDrawerOpen(child))
                    {
                        PrintTree(child, depth + 1);
                    }
                }
            }
        }
    }

    public class HostCommandException : Exception
    {
        public HostCommandException(string message) : base(message)
        {
        }
    }
}
