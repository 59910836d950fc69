// Stand-in for DelsysPlot.AndroidPlot.Model, .Abstraction and .Events of the Delsys plotting library: plot models and series that hold their data.
using System;
using System.Collections.Generic;
using System.Linq;
using DelsysPlot.AndroidPlot.Abstraction;
using DelsysPlot.AndroidPlot.Events;
using DelsysPlot.AndroidPlot.Global;
using DelsysPlot.AndroidPlot.Model;

namespace DelsysPlot.AndroidPlot.Abstraction
{
    public interface IPlotDataSeries
    {
        Guid SeriesKey { get; }
        string SeriesTag { get; }
        float SeriesFrequency { get; }
        float GainFactor { get; }
        int Index { get; set; }
        bool IsMaxValueSeries { get; }
        DataPoint MaxValue { get; set; }
        void ReadData(DataPoint[] points);
        void Reset();
    }
}

namespace DelsysPlot.AndroidPlot.Events
{
    public class OnAxisChangeEventArgs : EventArgs
    {
        public float Xmin { get; }
        public float Xmax { get; }
    }

    public class TargetRatioEventArgs : EventArgs
    {
        public Guid SensorID { get; }
        public float Ratio { get; }
    }
}

namespace DelsysPlot.AndroidPlot.Model
{
    public class DataPoint
    {
        public DataPoint(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; set; }
        public float Y { get; set; }
    }

    // One channel's line; the points read are kept until Reset.
    public class LineSeries : IPlotDataSeries
    {
        readonly List<DataPoint> points = new List<DataPoint>();

        public LineSeries(Guid seriesKey, Guid sensorId, string channelName, string parentName, float frequency, bool isTarget,
            float targetValue, float targetRatio, float gainFactor, bool isMaxValueSeries, bool isOverlay, int channelIndex)
        {
            SeriesKey = seriesKey;
            SensorID = sensorId;
            ChannelName = channelName;
            ParentName = parentName;
            SeriesFrequency = frequency;
            IsTarget = isTarget;
            TargetValue = targetValue;
            TargetRatio = targetRatio;
            GainFactor = gainFactor;
            IsMaxValueSeries = isMaxValueSeries;
            IsOverlay = isOverlay;
            ChannelIndex = channelIndex;
        }

        public Guid SeriesKey { get; }
        public Guid SensorID { get; }
        public string ChannelName { get; }
        public string ParentName { get; }
        public int ChannelIndex { get; }
        public string SeriesTag => $"{ChannelIndex} {ChannelName} {ParentName}";
        public float SeriesFrequency { get; }
        public float GainFactor { get; }
        public bool IsTarget { get; set; }
        public float TargetValue { get; set; }
        public float TargetRatio { get; set; }
        public bool IsMaxValueSeries { get; }
        public bool IsOverlay { get; }
        public int Index { get; set; }
        public DataPoint MaxValue { get; set; } = new DataPoint(0, 0);

        public void ReadData(DataPoint[] data)
        {
            lock (points) points.AddRange(data.Where(p => p != null));
        }

        public void Reset()
        {
            lock (points) points.Clear();
            Index = 0;
            MaxValue = new DataPoint(0, 0);
        }
    }

    // One plot: its series by key.
    public class PlotModel
    {
        public PlotModel(Guid id, Guid groupId, DataFormat format, string title, ChartType chartType, bool isEnabled)
        {
            ID = id;
            GroupID = groupId;
            Format = format;
            Title = title;
            ChartType = chartType;
            IsEnabled = isEnabled;
        }

        public event EventHandler<TargetRatioEventArgs> OnTargetRatioChange;

        public Guid ID { get; }
        public Guid GroupID { get; }
        public DataFormat Format { get; set; }
        public string Title { get; set; }
        public ChartType ChartType { get; set; }
        public bool IsEnabled { get; set; }
        public Dictionary<Guid, IPlotDataSeries> Series { get; } = new Dictionary<Guid, IPlotDataSeries>();

        public void AddSeries(Guid key, IPlotDataSeries series)
        {
            Series[key] = series;
        }

        public void Reset()
        {
            foreach (IPlotDataSeries s in Series.Values)
            {
                s.Reset();
            }
        }
    }
}
