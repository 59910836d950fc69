/*
 * Builds the app's folder paths once, when the type is first used, each nested in the one before:
 * public Downloads, the app folder, DefaultSession, then Run0.
 */
using System;

using Android.OS;
using System.IO;
using static Android.OS.Environment;

namespace NorroVia.Util
{
    public class AppGlobal
    {

        public AppGlobal()
        {

        }

        public static readonly string EXTERNAL_DOWNLOAD_PATH = Android.OS.Environment.GetExternalStoragePublicDirectory(
                    Android.OS.Environment.DirectoryDownloads).AbsolutePath;
        /// <summary>
        /// Static initializers run in textual order, and each path reads the one declared above it,
        /// so reordering these lines would combine with null.
        /// </summary>
        public static readonly string APP_ROOT_FOLDER = Path.Combine(EXTERNAL_DOWNLOAD_PATH, "Trigno Hand Performance Monitor");
        public static readonly string APP_DEFAULT_SESSION = Path.Combine(APP_ROOT_FOLDER, "DefaultSession");
        public static readonly string APP_DEFAULT_SESSION_DEFAULT_TRIAL = Path.Combine(APP_DEFAULT_SESSION, "Run0");


    }
}
