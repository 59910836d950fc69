/*
 * Extension method that writes a crash report for an exception to
 * Exception/HandPerformanceAppCrash.txt under external storage. FilePath creates the folder when
 * it is missing. WriteAllText replaces the file each time, so only the latest report remains. Any
 * failure while building the path, formatting or writing is swallowed.
 */
using Android.OS;
using System;
using System.IO;

namespace NorroVia.Util
{
    public static class ExceptionFileWriter
    {
        private static string FilePath {
            get {
                string fileName = "HandPerformanceAppCrash.txt";
                string path = Path.Combine(Android.OS.Environment.ExternalStorageDirectory.ToString(), "Exception");
                if (Directory.Exists(path)) {
                    return Path.Combine(path, fileName);
                }
                //otherwise path don't exist, should create first.
                return Path.Combine(Directory.CreateDirectory(path).FullName, fileName);
            }
        }


        public static void ToLogUnhandledException(this Exception exception) {
            try {
                // Uses the stack trace when present; otherwise it uses the exception's full
                // ToString text.
                string log = string.Format(
                    "Time: {0}\r\nModel: {1}\r\nManufacturer: {2}\r\nSDK: {3}\r\nBrand: {4}\r\nError: Unhandled Exception\r\n{5}\n\n",
                    DateTime.Now, Build.Model, Build.Manufacturer, Build.VERSION.Sdk, Build.Brand,
                    string.IsNullOrEmpty(exception.StackTrace) ? exception.ToString() : exception.StackTrace);
                System.IO.File.WriteAllText(FilePath, log);
            }
            catch (Exception) {
            }
        }
    }
}
