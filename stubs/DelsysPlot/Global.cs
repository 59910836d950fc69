// Stand-in for DelsysPlot.AndroidPlot.Global and .Data of the Delsys plotting library: plot enums, data types and timeline defaults.
namespace DelsysPlot.AndroidPlot.Global
{
    public enum ChartType
    {
        None,
        BarChart
    }

    public enum DataFormat
    {
        Float,
        Continuous,
        ContinuousTargeted,
        ContinuousUntargeted,
        Normalized,
        EmgRmsV,
        EmgRmsmV,
        EmgMillimetersVoltage
    }

    public enum PlotterTheme
    {
        Light,
        Dark
    }

    // One kind of plotted signal with its axis limits; the normalized limits are shared by every plot of that kind.
    public class SensorDataType
    {
        public static readonly SensorDataType EMG_mV = new SensorDataType("EMG", "mV", -5.5f, 5.5f);

        public SensorDataType(string name, string unit, float yMin, float yMax)
        {
            Name = name;
            Unit = unit;
            Y_Min = yMin;
            Y_Max = yMax;
            Normalized_Y_Min = 0;
            Normalized_Y_Max = 100;
        }

        public string Name { get; }
        public string Unit { get; }
        public float Y_Min { get; set; }
        public float Y_Max { get; set; }
        public float Normalized_Y_Min { get; set; }
        public float Normalized_Y_Max { get; set; }
    }
}

namespace DelsysPlot.AndroidPlot.Data
{
    // The time axis (seconds) a new plot starts with.
    public class GlobalPlotDataBase
    {
        public static GlobalPlotDataBase Instance { get; } = new GlobalPlotDataBase();

        public float X_TimeLine_Min { get; set; } = 0;
        public float X_TimeLine_Max { get; set; } = 10;
        public float X_TimeLine_Range { get; set; } = 10;
        public float X_TimeLine_Current { get; set; } = 0;
    }
}
