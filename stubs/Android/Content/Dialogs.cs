// Stand-in for android.content.DialogInterface and android.content.pm enums (Mono.Android).
using System;

namespace Android.Content
{
    public interface IDialogInterface : Android.Runtime.IJavaObject
    {
    }

    public enum DialogButtonType
    {
        Positive = -1,
        Negative = -2
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }
}

namespace Android.Content.PM
{
    /// <summary>
    /// Empty here, whereas Mono.Android's Permission has Granted and Denied.
    /// </summary>
    public enum Permission
    {
    }
}
