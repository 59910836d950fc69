/*
 * Holds per-sensor state for the Trigno sensor list. SensorItem carries display resources,
 * selection flags, identity, MVC targets, hardware details and the connected SDK sensor object.
 * SensorSetting is the reduced form kept in UserSettings, keyed by Guid. Its copy constructor
 * takes identity, mode, target and selection fields from a SensorItem, while the parameterless
 * constructor leaves every field at its default.
 */
using DelsysAPI.Channels;
using DelsysAPI.Components.TrignoBT;
using System;
using System.Collections.Generic;


namespace NorroVia.TrignoSensor {
    public class SensorItem {
        public string ButtonText { get; set; } = "Trigno Avanti";
        public int SensorImageResourceId { get; set; }
        public int BatteryImageResourceId { get; set; }
        public int SignalImageResourceId { get; set; }
        public int SensorIndex { get; set; }
        public bool IsSelected { get; set; }
        public string SensorTitle { get; set; }
        public string SensorDetail { get; set; }
        public string SensorName { get; set; }
        public string AliasName { get; set; }
        public string SensorUUID { get; set; }
        public SensorTrignoBt Sensor { get; set; }
        public int SensorGPIO { get; set; }
        public string SensorMode { get; set; } = string.Empty;
        public Guid SensorID { get; set; }
        public double TargetMVC { get; set; }
        public bool IsTarget { get; set; }
        public bool IsAudioOutputOn { get; set; }
        /// <summary>
        /// MVCRatio starts at 1 and MVCRatioMilliVolts at 12; only MVCRatio is carried into
        /// SensorSetting.
        /// </summary>
        public float MVCRatio { get; set; }= 1;
        public double MVCRatioMilliVolts { get; set; } = 12;
        public bool IsPreviousSelected { get; set; } 
        public string ManuName { get; set; } 
        public string ModelName { get; set; } 
        public string SerialNumber { get; set; } 
        public string SensorType { get; set; } 
        public string FirmwareVersion { get; set; } 
        public float Vbatt { get; set; } 
        public int PowerOnCount { get; set; } 
        public int PowerOnTimeSeconds { get; set; }
        /// <summary>
        /// Keyed by string here, whereas SensorSetting holds a plain string array; the copy
        /// constructor transfers neither.
        /// </summary>
        public Dictionary<string, string> ChannelAliasName { get; set; }
    }

    public class SensorSetting 
    {
        public Guid ID { get; set; }
        public double TargetMVC { get; set; }
        public bool IsTarget { get; set; }
        public int SensorGPIO { get; set; }
        public string SensorMode { get; set; }
        public float MVCRatio { get; set; }
        public string SensorName { get; set; }
        public string AliasName { get; set; }
        public string[] ChannelAliasName { get; set; }

        public SensorSetting() {
        }

        public bool IsSelected { get; set; }
        public string SensorType { get; set; }


        /// <summary>
        /// Copies ten fields. Sensor, the image resources, the MVC millivolt ratio and the hardware
        /// details are left behind, and ChannelAliasName stays null.
        /// </summary>
        public SensorSetting(SensorItem item) { 
          
            ID = item.SensorID;
            TargetMVC = item.TargetMVC;
            IsTarget = item.IsTarget;
            SensorMode = item.SensorMode;
            MVCRatio = item.MVCRatio;
            SensorName = item.SensorName;
            AliasName = item.AliasName;
            IsSelected = item.IsSelected;
            SensorGPIO = item.SensorGPIO;
            SensorType = item.SensorType;
        }
    }
  
}
