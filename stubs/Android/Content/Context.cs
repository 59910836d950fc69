// Stand-in for android.content.Context / ContextWrapper (Mono.Android): resources, storage folders,
// system services and starting activities.
using System;
using Android.App;
using Android.Content.Res;
using Android.Views;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string ActivityService = "activity";
        public const string LayoutInflaterService = "layout_inflater";

        public virtual Resources Resources => Resources.Shared;

        public virtual string PackageName => Application.AppPackageName;

        public virtual Java.IO.File FilesDir => Android.OS.Environment.Folder("data", PackageName, "files");

        public string GetString(int resId)
        {
            return Resources.GetString(resId);
        }

        public virtual Android.Graphics.Drawables.Drawable GetDrawable(int id)
        {
            return Resources.GetDrawable(id);
        }

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case LayoutInflaterService:
                    return LayoutInflater.From(this);
                case ActivityService:
                    return new ActivityManager();
                default:
                    return SystemServiceFactory?.Invoke(this, name);
            }
        }

        // Host hook for services this stand-in does not build itself.
        public static Func<Context, string, Java.Lang.Object> SystemServiceFactory { get; set; }

        // Host hook: every StartActivity of any context goes here (app activities and outgoing intents).
        // A handler may throw ActivityNotFoundException when nothing takes the intent.
        public static event Action<Context, Intent> ActivityStarting;

        public virtual void StartActivity(Intent intent)
        {
            ActivityStarting?.Invoke(this, intent);
        }
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper()
        {
        }
    }

    public class ActivityNotFoundException : Exception
    {
    }
}
