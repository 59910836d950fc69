/*
 * Holds one channel's samples for a chosen range and derives its peak, the time of that peak, its
 * mean and its standard deviation, plus a bar-chart pair of peak and mean. The two LoadData
 * overloads differ in that only the ranged one refreshes the downsampled copy; the other leaves
 * DownSampleList as it was.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelleRel.Util;

namespace VelleRel.TrignoSummary
{
    public class SummaryChannel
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
      
        public String PeakValueTimeStamp { get; private set; }

        /// <summary>
        /// Indicates whether a given channel is a third party channel or not.
        /// </summary>
        public bool IsThirdPartyChannel { get; set; }

        /// <summary>
        /// Contains channel units.
        /// </summary>
        public string Units { get; set; }

        /// <summary>
        /// Contains value of standard deviation.
        /// </summary>
        public double StandardDeviation { get; private set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="name"></param>
        /// <param name="rangemin"></param>
        /// <param name="rangemax"></param>
        public SummaryChannel(int index, string name, double rangemin, double rangemax, bool isThirdPartyChannel = false, string units = null)
        {
            // Lists start empty, so DataList and DownSampleList are never null before a load.
            _DataList = new List<SummaryDataPoint>();
            _DownSampleList = new List<SummaryDataPoint>();
   
            ChannelIndex = index;
            ChannelName = name;
           
            RangeMin = rangemin;
            RangeMax = rangemax;
            IsThirdPartyChannel = isThirdPartyChannel;
            Units = units;
        }

        /// <summary>
        /// Loads data based on DateRange.
        /// </summary>
        /// <param name="data">Data</param>
        /// <param name="startdate">Start Date</param>
        /// <param name="enddate">End Data</param>
        /// <param name="type">DateRange Type Absolute / Relative</param>
        public void LoadData(List<SummaryDataPoint> data, DateTime startdate, DateTime enddate, TimeRangeType type)
        {
            if (type == TimeRangeType.Absolute)
            {
                // Inclusive DateTime filter; every X value must be a DateTime, or the cast throws.
                _DataList = data.Where(t => (DateTime)t.XValue >= startdate && (DateTime)t.XValue <= enddate).ToList();
                _DownSampleList = FileUtils.DownSampleList(_DataList, 1000);
                // Max throws on an empty range, so the later steps never run without data.
                _PeakValue = _DataList.Select(t => t.YValue).Max();
                // When several points share the peak value, the earliest in list order gives the
                // timestamp, stored as the string form of its X value.
                PeakValueTimeStamp = _DataList.First(x => x.YValue == _PeakValue).XValue.ToString();
                _MeanValue = _DataList.Select(t => t.YValue).Average();

                this.StandardDeviation = GetStandardDeviation(_DataList, this._MeanValue);
            }
            else if (type == TimeRangeType.Relative)
            {
                // Dates are ignored, and the same list reference is stored.
                _DataList = data;
                _DownSampleList = FileUtils.DownSampleList(_DataList, 1000);
                _PeakValue = _DataList.Select(t => t.YValue).Max();
                var peakRow = _DataList.Where(x => x.YValue == _PeakValue).ToList();
                PeakValueTimeStamp = peakRow[0].XValue.ToString();
                _MeanValue = _DataList.Select(t => t.YValue).Average();

                this.StandardDeviation = GetStandardDeviation(_DataList, this._MeanValue);
            }
        }

        /// <summary>
        /// Loads the provided data as a whole.
        /// </summary>
        /// <param name="data">Data</param>
        public void LoadData(List<SummaryDataPoint> data)
        {
            // No downsampling here, so DownSampleList still holds whatever the last ranged load
            // produced.
            _DataList = data;
            _PeakValue = _DataList.Select(t => t.YValue).Max();
            var peakRow = _DataList.Where(x => x.YValue == _PeakValue).ToList();
            PeakValueTimeStamp = peakRow[0].XValue.ToString();
            _MeanValue = _DataList.Select(t => t.YValue).Average();

            this.StandardDeviation = GetStandardDeviation(_DataList, this._MeanValue);
        }

        /// <summary>
        /// Population standard deviation, the square root of the average squared distance from the
        /// mean; e.g. values 1 and 3 with mean 2 give sqrt((1+1)/2) = 1.
        /// </summary>
        private double GetStandardDeviation(List<SummaryDataPoint> dataList, double meanValue)
        {
            try
            {
                double sum = dataList.Average(item => Math.Pow(item.YValue - meanValue, 2));
                return Math.Sqrt(sum);
            }
            catch
            {
                // Average throws on an empty list, and that case yields 0 instead.
                return 0;
            }
        }

        /// <summary>
        /// Gets bar chart data.
        /// </summary>
        /// <returns>List of SummaryDataPoints</returns>
        public List<SummaryDataPoint> GetBarData()
        {
            // Same two-entry layout as the raw channel's bars: peak first, then mean.
            List<SummaryDataPoint> list = new List<SummaryDataPoint>();
            list.Add(new SummaryDataPoint("Peak EMG RMS", _PeakValue));
            list.Add(new SummaryDataPoint("MEAN EMG RMS", _MeanValue));
            return list;
        }
    }
}
