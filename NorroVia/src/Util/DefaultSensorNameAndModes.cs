/*
 * Holds default display names and mode strings for each supported sensor or adapter kind, as pairs
 * of public static fields. The fields are neither readonly nor const, so any code can reassign
 * them at run time, and every later reader sees the change.
 */
namespace NorroVia.Util
{   

    public static class DefaultSensorNameAndModes
    {
        public static string DefaultAvantiName = "Avanti Sensor";
        public static string DefaultAvantiMode = "EMG RMS";
        
        public static string DefaultQuattroName = "Quattro Sensor";
        /// <summary>
        /// Multi-channel kinds use mode strings ending in x4 or x2; single-channel kinds use the
        /// bare EMG RMS text.
        /// </summary>
        public static string DefaultQuattroMode = "EMG RMS x4";

        public static string DefaultGalileoName = "Galileo Sensor";
        public static string DefaultGalileoMode = "EMG RMS x4";

        public static string DefaultSnapLeadName = "Snap-Lead Sensor";
        public static string DefaultSnapLeadMode = "EMG RMS";

        public static string DefaultSpringName = "Spring Contact Sensor";
        public static string DefaultSpringMode = "EMG RMS";

        public static string DefaultFSRName = "FSR Adapter";
        /// <summary>
        /// The FSR adapter has its own FSR RMS x4 mode rather than an EMG one.
        /// </summary>
        public static string DefaultFSRMode = "FSR RMS x4";
        
        public static string DefaultEKGName = "EKG Sensor";
        public static string DefaultEKGMode = "EKG RMS";

        public static string DefaultLoadCellName = "Load Cell Adapter";
        /// <summary>
        /// The load cell adapter defaults to the same EMG RMS string as the single-channel EMG
        /// sensors.
        /// </summary>
        public static string DefaultLoadCellMode = "EMG RMS";

        public static string DefaultGoniName = "Goniometer Adapter";
        /// <summary>
        /// The goniometer and trigger modes name a 400Hz rate in their text instead of an RMS mode.
        /// </summary>
        public static string DefaultGoniMode = "Goni x2 (400Hz)";

        public static string DefaultSingleMiniHeadName = "Single Mini Head Sensor";
        public static string DefaultSingleMiniHeadMode = "EMG RMS";

        public static string DefaultAnalogInputName = "Analog Input Adapter";
        public static string DefaultAnalogInputMode = "Analog RMS x4";

        public static string DefaultTriggerName = "Trigger Adapter";
        public static string DefaultTriggerMode = "Trigger Input (400Hz)";
        
        public static string DefaultDoubleMiniName = "Avanti Duo Sensor";
        /// <summary>
        /// Both two-channel entries share the EMG RMS x2 mode string.
        /// </summary>
        public static string DefaultDoubleMiniMode = "EMG RMS x2";

        public static string DefaultDoubleSnapName = "Dual Snap-Lead Sensor";
        public static string DefaultDoubleSnapMode = "EMG RMS x2";
    }
}
