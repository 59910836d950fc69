/*
 * Loads one raw channel's samples for a time range, keeps a 1000-point downsampled copy for
 * plotting, and computes its peak and mean for a two-bar chart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelleRel.Util;

namespace VelleRel.TrignoSummary
{
    public class RawChannel
    {
        public int ChannelIndex { get; }
        public String ChannelName { get; }

        public double RangeMax { get; }

        public double RangeMin { get;  }

        private List<SummaryDataPoint> _DataList;
        public List<SummaryDataPoint> DataList
        {
            get { return _DataList; }
        }

        private List<SummaryDataPoint> _DownSampleList;
        public List<SummaryDataPoint> DownSampleList
        {
            get { return _DownSampleList; }
        }

        private double _PeakValue;

        public double PeakValue
        {
            get { return _PeakValue; }
        }

        private double _MeanValue;

        public double MeanValue
        {
            get { return _MeanValue; }
        }

        private string _Unit;

        public string Unit
        {
            get { return _Unit; }
        }


        public RawChannel(int index, string name, double rangemin, double rangemax, string unit)
        {
            _DataList = new List<SummaryDataPoint>();
            _DownSampleList = new List<SummaryDataPoint>();

            ChannelIndex = index;
            ChannelName = name;

            RangeMin = rangemin;
            RangeMax = rangemax;
            _Unit = unit;
        }

        /// <summary>
        /// Absolute filters by DateTime X values within the inclusive start and end. Relative takes
        /// the list as given, storing the same list reference and ignoring both dates. Any other
        /// type changes nothing.
        /// </summary>
        public void LoadData(List<SummaryDataPoint> data, DateTime startdate, DateTime enddate, TimeRangeType type)
        {
            if (type == TimeRangeType.Absolute)
            {
                // Every X value must be a DateTime in this mode, or the cast throws.
                _DataList = data.Where(t => (DateTime)t.XValue >= startdate && (DateTime)t.XValue <= enddate).ToList();
                _DownSampleList = FileUtils.DownSampleList(_DataList, 1000);
                // Max and Average throw if no point falls in the range.
                _PeakValue = _DataList.Select(t => t.YValue).Max();
                _MeanValue = _DataList.Select(t => t.YValue).Average();
            }
            else if (type == TimeRangeType.Relative)
            {
                _DataList = data;
                _DownSampleList = FileUtils.DownSampleList(_DataList, 1000);
                _PeakValue = _DataList.Select(t => t.YValue).Max();
                _MeanValue = _DataList.Select(t => t.YValue).Average();
            }
        }

        /// <summary>
        /// Bar order is fixed, peak first and mean second, using values from the last LoadData (0
        /// before any load).
        /// </summary>
        public List<SummaryDataPoint> GetBarData()
        {
            List<SummaryDataPoint> list = new List<SummaryDataPoint>();
            list.Add(new SummaryDataPoint("Peak EMG RMS", _PeakValue));
            list.Add(new SummaryDataPoint("MEAN EMG RMS", _MeanValue));
            return list;
        }
    }
}
