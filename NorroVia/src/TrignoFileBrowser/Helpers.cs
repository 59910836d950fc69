/*
 * Extension helpers used by the file browser: getting a LayoutInflater from a Context, and
 * classifying FileSystemInfo entries as directory, file or visible. It also holds a list of filter
 * strings. Each classifier returns false for a null or nonexistent entry, so a missing entry is
 * neither a file nor a directory.
 */
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Views;
using NorroVia.TrignoGlobal;
using System;
using System.IO;

namespace NorroVia.TrignoFileBrowser
{
    public static class Helpers
    {
        #region Convenience methods for accessing system services
        public static LayoutInflater GetLayoutInflater(this Context context)
        {
             // GetSystemService returns a Java object; JavaCast converts it to the LayoutInflater
             // wrapper type.
             return context.GetSystemService(Context.LayoutInflaterService).JavaCast<LayoutInflater>();
        }
        #endregion
        /// <summary>
        /// Three wildcard patterns followed by the plain entry "All", which is not itself a
        /// pattern.
        /// </summary>
        public static readonly string[] FileFilters_extension = new string[]
        {
            "*.shpf",
            "*.pdf",
            "*.xlsx",
            "All",
        };
        // Extension methods to help us determine what
        // type of file system information we are dealing with.
        public static Boolean IsDirectory(this FileSystemInfo fsi)
        {
            // Reading Attributes is only attempted for an existing entry; otherwise the answer is
            // false.
            if (((fsi != null) && (fsi.Exists)))
            {
                return ((fsi.Attributes & FileAttributes.Directory) == FileAttributes.Directory);
            }
            return false;
        }

        public static Boolean IsFile(this FileSystemInfo fsi)
        {
            if (((fsi != null) && (fsi.Exists)))
            {
                // True only for an existing entry without the Directory attribute.
                return (!(fsi.IsDirectory()));
            }
            return false;
        }

        public static Boolean IsVisible(this FileSystemInfo fsi)
        {
            if (((fsi != null) && (fsi.Exists)))
            {
                // The method returns the negation of isHidden, so only non-hidden existing entries
                // count as visible.
                Boolean isHidden = ((fsi.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden);
                return (!(isHidden));
            }
            return false;
        }
        
    }
}
