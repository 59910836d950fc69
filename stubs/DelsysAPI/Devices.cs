// Stands in for the sensor SDK's base station: a simulated one whose sensors come from a JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using DelsysAPI.Configurations.Sensor;

namespace DelsysAPI.Devices
{
    /// <summary>
    /// Supplies the base station's sensor list by reading a JSON file, unlike the SDK's base
    /// station, which gets its sensors from the connected hardware. The file is the path in the
    /// TRIGNO_SENSORS variable, or else sensors.json beside the app or beside this assembly. Load
    /// keeps what it read in Settings, where the pipeline later takes its packet timing.
    /// </summary>
    public class TrignoBaseStation
    {
        public const string SensorsSetting = "TRIGNO_SENSORS";
        public const string DefaultFileName = "sensors.json";

        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
            AllowTrailingCommas = true
        };

        public TrignoBaseStation() : this(null)
        {
        }

        public TrignoBaseStation(string sensorFile)
        {
            SensorFile = sensorFile ?? DefaultSensorFile();
        }

        public string SensorFile { get; set; }

        // What the last scan read; packet timing is taken from here.
        public SensorListFile Settings { get; private set; } = new SensorListFile();

        public SensorListFile Load()
        {
            SensorListFile file = JsonSerializer.Deserialize<SensorListFile>(File.ReadAllText(SensorFile), Options) ?? new SensorListFile();
            file.Sensors ??= new List<SensorDefinition>();
            Settings = file;
            return file;
        }

        public static string DefaultSensorFile()
        {
            string setting = Environment.GetEnvironmentVariable(SensorsSetting);
            if (!string.IsNullOrWhiteSpace(setting))
            {
                return Path.GetFullPath(setting);
            }
            string path = Path.Combine(AppContext.BaseDirectory, DefaultFileName);
            if (!File.Exists(path))
            {
                string own = Path.GetDirectoryName(typeof(TrignoBaseStation).Assembly.Location);
                if (!string.IsNullOrEmpty(own) && File.Exists(Path.Combine(own, DefaultFileName)))
                {
                    path = Path.Combine(own, DefaultFileName);
                }
            }
            return path;
        }
    }
}

namespace DelsysAPI.Configurations.Sensor
{
    // The JSON sensor list (property names are matched case-insensitively).
    public class SensorListFile
    {
        public double ScanSeconds { get; set; } = 1.5;
        public int PacketMilliseconds { get; set; } = 50;
        public List<SensorDefinition> Sensors { get; set; } = new List<SensorDefinition>();
    }

    public class SensorDefinition
    {
        public string Name { get; set; } = "Trigno Sensor";
        public string SerialNumber { get; set; } = "0";
        public string Firmware { get; set; } = "";
        public string SensorType { get; set; } = "14";
        public double Battery { get; set; } = 1.0;
        // 0 = never lost; otherwise lost this many seconds after LostFrom ("select" or "scan").
        public double LostAfterSeconds { get; set; }
        public string LostFrom { get; set; } = "select";
        public SignalDefinition Signal { get; set; } = new SignalDefinition();
        public List<ModeDefinition> Modes { get; set; } = new List<ModeDefinition>();
    }

    public class ModeDefinition
    {
        public string Name { get; set; } = "EMG RMS";
        public int Operation { get; set; } = 2;
        public int Emg { get; set; } = 1;
        public double EmgRate { get; set; } = 1259.259;
        public double Range { get; set; } = 0.011;
        public bool Acc { get; set; }
        public bool Gyro { get; set; }
        public bool Mag { get; set; }
        public double ImuRate { get; set; } = 148.148;
    }

    public class SignalDefinition
    {
        // RMS of the EMG at full activation, in volts.
        public double Amplitude { get; set; } = 0.0005;
        public double[] Frequencies { get; set; } = { 47, 83, 131, 197 };
        public double Noise { get; set; } = 0.00003;
        // Period of the simulated contraction envelope.
        public double BurstSeconds { get; set; } = 4;
    }
}
