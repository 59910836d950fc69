/*
 * Holds app-wide state in one shared object: version strings, user settings, the sensor list,
 * trial and hand-position choices, connected BLE and Activ5 devices, display size, pipeline
 * timing, channel and muscle names, and subject details. Callers reach it through Instance and
 * read or write its properties directly.
 */
using SYMELOR.Com.A5bluetoothlibrary;
using Android.Content;
using DelsysPlot.AndroidPlot.Bodymap2;
using NorroVia.TrignoFileBrowser;
using NorroVia.TrignoSensor;
using NorroVia.Util;
using Plugin.BLE.Abstractions.Contracts;
using System.Collections.Generic;

namespace NorroVia.TrignoGlobal
{
    public class Singleton
    {
        private static Singleton instance;
        public static Singleton Instance
        {
            get
            {
                // The object is created on the first read of Instance, and every later read
                // returns that same object.
                if (instance == null)
                {
                    instance = new Singleton();
                }
                return instance;
            }
        }
        public string DelsysAPIVersion { get; set; }
        public string AppVersion { get; set; }

        public UserSettings AppSetting { get; set; }
        public List<SensorItem> SensorList
        {
            get { return mSensorList; }
            set { mSensorList = value; }
        }
        /// <summary>
        /// Starts as an empty list, so SensorList is not null unless a caller assigns null.
        /// </summary>
        private List<SensorItem> mSensorList = new List<SensorItem>();
        public bool IsEvrorexSelected { get; set; } = true;
        public int NumberofTrials { get; set; } = 4;
        public EvrorexHandPosition.Position HandPosition { get; set; } = EvrorexHandPosition.Position.Right;
        /// <summary>
        /// The default filter is the entry at index 3 of Helpers.FileFilters_extension.
        /// </summary>
        public string CurrentFileFilter { get; set; } = Helpers.FileFilters_extension[3];
        public string DynamometerUnit { get; set; } 
        public IDevice ThirdPartyBLEDevice { get; set; }
        public A5Device Activ5Device { get; set; }
        public List<A5Device> Activ5Devicelist { get; set; }
        public SagittalPlane sagittalPlane { get; set; }
        public bool IsAlternateHandPositionSelected { get; set; }
        public EvrorexHandPosition.Position PreviousHandPosition { get; set; }
        public bool IsPreTrialSettingConfigured { get; set; }
        public double MaxSampleRate { get; set; }
        public double MaxSamplesPerFrame { get; set; }
        /// <summary>
        /// Internal setters mean only code in this assembly can set the display size.
        /// </summary>
        public int DisplayWidth { get; internal set; }
        public int DisplayHeight { get; internal set; }

        public float PipelineRunTime { get; set; } = 10;
        /// <summary>
        /// These dictionaries have no initializer and stay null until assigned.
        /// </summary>
        public Dictionary<string, List<string>> channelAliasNames { get; set; }
        public Dictionary<string, string> SelectedMuscleNames { get; set; }


        /// <summary>
        /// These start as empty strings rather than null.
        /// </summary>
        public string SubjectId { get; set; } = "";
        public string SubjectAge { get; set; } = "";

        public string CurrentFolderPath { get; set; }

    }
}
