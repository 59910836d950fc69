// Stand-in for android.content.Intent (Mono.Android): action, data, type, flags, component and extras.
using System;
using System.Linq;
using Android.OS;

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x1,
        ClearTop = 0x04000000
    }

    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(string packageName, string className)
        {
            PackageName = packageName;
            ClassName = className;
        }

        public string PackageName { get; }
        public string ClassName { get; }

        public override string ToString() => PackageName + "/" + ClassName;
    }

    public class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        /// <summary>
        /// A null context gives a null package name here, whereas Android's Intent(Context, Class)
        /// fails on a null context.
        /// </summary>
        public Intent(Context packageContext, Type type)
        {
            ComponentType = type;
            Component = new ComponentName(packageContext?.PackageName, type.FullName);
        }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string Type { get; set; }
        public ActivityFlags Flags { get; set; }
        public ComponentName Component { get; set; }
        // The managed activity class an explicit intent names (stand-in: lets the host start it).
        public Type ComponentType { get; set; }
        /// <summary>
        /// Never null here, whereas Android's Intent.Extras is null until an extra is put.
        /// </summary>
        public Bundle Extras { get; } = new Bundle();

        /// <summary>
        /// Leaves Data as it is, whereas Android's setType clears any data set before.
        /// </summary>
        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        public Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent PutExtra(string name, string value) => Put(name, value);
        public Intent PutExtra(string name, IParcelable value) => Put(name, value);

        private Intent Put(string name, object value)
        {
            Extras.Put(name, value);
            return this;
        }
        public string GetStringExtra(string name) => Extras.GetString(name);

        public static Intent CreateChooser(Intent target, string title)
        {
            Intent chooser = new Intent(ActionChooser);
            chooser.PutExtra(ExtraIntent, target);
            chooser.PutExtra(ExtraTitle, title);
            return chooser;
        }

        // "action type uri extras", as the host prints an outgoing intent.
        public override string ToString()
        {
            string extras = string.Join(" ", Extras.KeySet().Select(k => k + "=" + Extras.Get(k)));
            return string.Join(" ", new[] { Action ?? Component?.ClassName, Type, Data?.ToString(), extras }
                .Where(s => !string.IsNullOrEmpty(s)));
        }
    }
}
