using NorroVia.TrignoGlobal;
using Newtonsoft.Json;
using System;
using System.IO;

namespace NorroVia.Util
{
    /// <summary>
    /// Writes UserSettings as JSON to one file path; call Close after SaveSetting to release the
    /// streams.
    /// </summary>
    public class AppSettingWritter
    {
        private string _filePath;
        private FileStream _fs;
        private StreamWriter _sw;

        public AppSettingWritter(string path) {
            _filePath = path;
        }

        public void SaveSetting(UserSettings setting)
        {
            try {
                // FileMode.Create truncates any existing file, so a failed write leaves it empty.
                _fs = new FileStream(_filePath, FileMode.Create, FileAccess.ReadWrite);
                _sw = new StreamWriter(_fs);
                if (setting != null) {
                    var list = setting;
                    //Serialize the Object to Json
                    var json = JsonConvert.SerializeObject(list);
                    //Write to storage
                    _sw.Write(json);
                    _sw.Flush();
                }
                else {
                    // Caught just below, so a null setting only prints to the console.
                    throw new System.Exception("Invalid Setting");
                }
            }
            catch (Exception e) {
                Console.WriteLine("An error occurred: '{0}'", e);
            }
        }

        /// <summary>
        /// Throws if SaveSetting was never called, since both streams are still null.
        /// </summary>
        public void Close() {
            _sw.Close();
            _fs.Close();
        }

    }
}
