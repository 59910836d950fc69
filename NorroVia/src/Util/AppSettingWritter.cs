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
                if (setting != null) {
                    //Serialize the Object to Json
                    var json = JsonConvert.SerializeObject(setting);
                    // FileMode.Create truncates any existing file, so it is opened only once the
                    // JSON is ready: a null setting or a failed serialization leaves it as it was.
                    _fs = new FileStream(_filePath, FileMode.Create, FileAccess.ReadWrite);
                    _sw = new StreamWriter(_fs);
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
        /// Does nothing for streams that SaveSetting never opened.
        /// </summary>
        public void Close() {
            _sw?.Close();
            _fs?.Close();
        }

    }
}
