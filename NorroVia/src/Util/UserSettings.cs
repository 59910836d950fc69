/*
 * Application settings: data locations, per-sensor settings keyed by Guid, file records keyed by
 * session path, and display and saving flags. A new instance points every location at the app's
 * default session paths, turns on the flags, leaves language null and registers one FileRecord for
 * the default session. Reset restores only part of that state.
 */
using NorroVia.TrignoSensor;
using System;
using System.Collections.Generic;

namespace NorroVia.Util
{
    public class UserSettings
    {
        /// <summary>
        /// Getter-only, so it can be assigned only in the constructor.
        /// </summary>
        public string _DefaultDataLocation { get; }
        public string _FavouriteDataLocation { set; get; }
        public string _TrialDataLocation { set; get; }
        public Dictionary<Guid, SensorSetting> _SensorItemDictionary { set; get; }

        public DateTime LastUpdateTime { get; set; }
        public FileRecord CurrentFileRecord { get; set; }
        public Dictionary<string, FileRecord> _FileRecordDictionary { get; set; }
        public bool IsSaveData { get; set; }
        public bool IsPitchRollYawDisplay { get; set; } 
        public bool IsNormalizeEMGGraph { get; set; }
        public bool IsShowData { get; set; } 
        public bool IsLightTheme { get; set; }
        public bool IsRenameEnable { get; set; }
        public string language { get; set; }

        public UserSettings() {
            LastUpdateTime = new DateTime();
            // Overwrites the line above; the value kept is the current local time.
            LastUpdateTime = System.DateTime.Now;
            _FavouriteDataLocation = AppGlobal.APP_DEFAULT_SESSION;
            _DefaultDataLocation = AppGlobal.APP_DEFAULT_SESSION;
            _TrialDataLocation = AppGlobal.APP_DEFAULT_SESSION_DEFAULT_TRIAL;
            IsSaveData = true;
            IsRenameEnable = true;
            IsPitchRollYawDisplay = true;
            IsShowData = true;
            IsLightTheme = true;
            language = null;
            IsNormalizeEMGGraph = true;
            _SensorItemDictionary = new Dictionary<Guid, SensorSetting>();
            _FileRecordDictionary = new Dictionary<string, FileRecord>();
            var record = new FileRecord(AppGlobal.APP_DEFAULT_SESSION);
            // Keyed by SessionName, the same path-string key that FileUtils.UpdateFileRecordTable
            // checks with ContainsKey.
            _FileRecordDictionary.Add(record.SessionName, record);
        }

        /// <summary>
        /// Resets the timestamp, the favourite location, four flags and the sensor settings. The
        /// trial location, file records, current record, IsShowData, IsLightTheme and language keep
        /// their values.
        /// </summary>
        public void Reset() {
            LastUpdateTime = new DateTime();
            LastUpdateTime = DateTime.Now;
            _FavouriteDataLocation = AppGlobal.APP_DEFAULT_SESSION;
            IsSaveData = true;
            IsRenameEnable = true;
            IsPitchRollYawDisplay = true;
            _SensorItemDictionary = new Dictionary<Guid, SensorSetting>();
            IsNormalizeEMGGraph = true;
        }
    }

    /// <summary>
    /// Pairs a session path with a run counter that starts at 1; both are public, writable fields.
    /// </summary>
    public class FileRecord
    {
        public string SessionName; 
        public int RunIndex = 1;

        public FileRecord(string name) {
            SessionName = name;
            // Repeats the field initializer's value of 1.
            RunIndex = 1;
        }
    }
}
