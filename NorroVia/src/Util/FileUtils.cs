/*
 * Provides file and list helpers. They rename a file within its folder and reconcile the global
 * file-record table in the singleton's app settings with what exists on disk. They also thin a
 * list to at most n items and format byte and megabyte sizes as text.
 */
using Com.Syncfusion.Charts;
using DelsysAPI.Channels;
using DelsysAPI.Components.TrignoBT;
using Java.IO;
using NorroVia.TrignoGlobal;
using NorroVia.TrignoSensor;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorroVia.Util
{
    public static class FileUtils
    {
        /// <summary>
        /// Builds the new path from src's folder (the text before its last '/') and dst; if src has
        /// no '/', Substring throws. The method returns newFilePath whatever RenameTo reports.
        /// </summary>
        public static string RenameFileName(string src, string dst) {
            var pathHead = src.Substring(0, src.LastIndexOf("/"));
            var newFilePath = System.IO.Path.Combine(pathHead, dst);

            Java.IO.File oldFileName = new Java.IO.File(src);
            Java.IO.File newFileName = new Java.IO.File(newFilePath);
            oldFileName.RenameTo(newFileName);
            return newFilePath;
        }

        public static void UpdateFileRecordTable(string newFileNamePath) {
            // Iterates over a ToList copy so entries can be removed from the dictionary inside the
            // loop. A record is dropped when the path in its SessionName no longer exists.
            var toRemoveList = TrignoGlobal.Singleton.Instance.AppSetting._FileRecordDictionary.ToList();

            foreach (var record in toRemoveList) {
                var removeFile = new Java.IO.File(record.Value.SessionName);

                if (!removeFile.Exists())
                    TrignoGlobal.Singleton.Instance.AppSetting._FileRecordDictionary.Remove(record.Key);
            }
            // default
            var defaultpath = TrignoGlobal.Singleton.Instance.AppSetting._DefaultDataLocation;
            var defaultFile = new Java.IO.File(defaultpath);
            // The default folder is recreated if missing and re-registered if absent, so the table
            // always ends with an entry for it.
            if (!defaultFile.Exists()) {
                defaultFile.Mkdirs();
            }
            if (!TrignoGlobal.Singleton.Instance.AppSetting._FileRecordDictionary.ContainsKey(defaultpath)) {
                TrignoGlobal.Singleton.Instance.AppSetting._FileRecordDictionary.Add(defaultpath, new FileRecord(defaultpath));
            }

            var favpath = TrignoGlobal.Singleton.Instance.AppSetting._FavouriteDataLocation;
            var favDefaultFile = new Java.IO.File(favpath);
            // A vanished favourite falls back to newFileNamePath when one is given, otherwise to
            // the default location. The fallback path is registered but not created on disk.
            if (!favDefaultFile.Exists()) {
                if (newFileNamePath != null) {
                    TrignoGlobal.Singleton.Instance.AppSetting._FavouriteDataLocation = newFileNamePath;
                    favpath = TrignoGlobal.Singleton.Instance.AppSetting._FavouriteDataLocation;
                }
                else {
                    TrignoGlobal.Singleton.Instance.AppSetting._FavouriteDataLocation = TrignoGlobal.Singleton.Instance.AppSetting._DefaultDataLocation;
                    favpath = TrignoGlobal.Singleton.Instance.AppSetting._FavouriteDataLocation;
                }
            }
            if (!TrignoGlobal.Singleton.Instance.AppSetting._FileRecordDictionary.ContainsKey(favpath)) {
                TrignoGlobal.Singleton.Instance.AppSetting._FileRecordDictionary.Add(favpath, new FileRecord(favpath));
            }
        }

        public static List<T> DownSampleList<T>(this List<T> list, int n) {
            List<T> result = new List<T>();

            // Returns the same list instance, not a copy, when it already has n or fewer items. An
            // n of 0 with a non-empty list divides by zero below.
            if (list.Count <= n) {
                return list;
            }
            // Integer step rounded up, so at most n items spread over the whole list; e.g. 250
            // items with n 100 gives step 3, keeping 84 items from index 0 and stepping by 3.
            var interval = (list.Count + n - 1) / n;

            for (int i = 0; i < list.Count; i++) {
                // Item i is kept when result holds exactly i/interval items, which happens at the
                // first index of each block. With interval 3, that keeps indices 0, 3, 6 and so
                // on.
                if (result.Count == (i / interval)) {
                    result.Add(list[i]);
                }
            }
            return result;
        }

        /// <summary>
        /// Divides by 1024 until the value is under 1024 or the unit reaches TB. For example, 1536
        /// gives "1.5 KB"; the format keeps up to two decimals.
        /// </summary>
        public static String FileSizeString(double len) {
            String[] units = new String[] { "B", "KB", "MB", "GB", "TB" };
            int unitIndex = 0;
            while (len >= 1024 && unitIndex < units.Length - 1) {
                unitIndex++;
                len /= 1024;
            }
            return String.Format("{0:0.##} {1}", len, units[unitIndex]);
        }

        /// <summary>
        /// The input is already in megabytes. Long division truncates, so 1536 MB shows as "1 GB
        /// Available".
        /// </summary>
        public static string SystemStorage(long len) {
            string[] units = new string[] { "MB", "GB", "TB" };
            int unitIndex = 0;
            while (len >= 1024 && unitIndex < units.Length - 1) {
                unitIndex++;
                len /= 1024;
            }
            return String.Format("{0:0.##} {1} Available", len, units[unitIndex]);
        }

    }
}
