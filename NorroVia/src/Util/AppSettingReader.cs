/*
 * Reads user settings from a JSON file by scanning to the first JSON object and deserializing only
 * that object into UserSettings. If no object is found, the call returns what an earlier call on
 * this instance stored, or null on the first call. FileMode.Open makes a missing file throw
 * instead of creating one.
 */
using System.IO;
using Newtonsoft.Json;
using DelsysAPI.Sensors;
using DelsysAPI.Configurations.Sensor;

namespace NorroVia.Util
{
    public class AppSettingReader
    {
        private string _filePath;
        private FileStream _fs;
        private StreamReader _sr;

        UserSettings _Setting;

        public AppSettingReader(string path)
        {
            _filePath = path;
        }

        public UserSettings ReadSetting()
        {
            using (_fs = new FileStream(_filePath, FileMode.Open, FileAccess.Read))
            using (_sr = new StreamReader(_fs))
            using (JsonReader rd = new JsonTextReader(_sr))
            {
                // Lets the reader keep going after one top-level value ends, so a file holding
                // several concatenated values can still be scanned.
                rd.SupportMultipleContent = true;
                JsonSerializer serializer = new JsonSerializer();

                while(rd.Read())
                {
                    // Tokens before the first object are skipped. For example, with an array of
                    // objects, StartArray is passed over and the first element is deserialized.
                    if(rd.TokenType == JsonToken.StartObject)
                    {
                        _Setting = serializer.Deserialize<UserSettings>(rd);
                        rd.Close();
                        _sr.Close();
                        _fs.Close();
                        break;
                        
                    }
                }
            }
            return _Setting;
        }

    }
}
