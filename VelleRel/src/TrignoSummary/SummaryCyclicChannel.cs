/*
 * Base for channels that cut a source signal into cycles against a reference signal and summarize
 * them. Subclasses supply ReadData, which receives source and reference points for a date range,
 * and ProcessData, which handles one cycle. Both share the cycle list _PlotQueue, the running
 * _AverageData with its _RepeatIndex counter, the point buffer and the reference sign state.
 * DeviationData turns the stored cycles into a mean and a one-deviation band per point, and Reset
 * clears the per-session state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelleRel.Util;
using MathNet.Numerics.Statistics;

namespace VelleRel.TrignoSummary
{
    public abstract class SummaryCyclicChannel
    {
        /// <summary>
        /// One list of points per processed cycle; TotalCount reports how many there are.
        /// </summary>
        public List<List<SummaryDataPoint>> _PlotQueue;
        public List<OnCycleRange> _CycleRangeList;
        protected List<SummaryDataPoint> _AverageData;

        public int SourceIndex;
        public int RefIndex;
        protected int _RepeatIndex;

        protected float _NormalMin;
        protected float _NormalMax;

        protected Guid _ID;
        protected int _SourceID;
        protected int _RefID;
        protected float _Min;
        protected float _Max;
        protected string _Name;
        protected float _Gain;

        protected double _SourceFrequency;
        protected double _RefFrequency;

        protected string _AxisLabel;

        protected List<SummaryDataPoint> _DataList;
        protected List<SummaryDataPoint> _DownSampleList;

        protected List<SummaryDataPoint> _DataBuffer = new List<SummaryDataPoint>();
        public List<SummaryDeviationPoint> StandardDeviationList;
        /// <summary>
        /// Sentinels: any real time is earlier than MaxValue and later than MinValue, so the first
        /// comparison against them always replaces them.
        /// </summary>
        protected DateTime _Start = DateTime.MaxValue;
        protected DateTime _Stop = DateTime.MinValue;
        /// <summary>
        /// 0 means no reference sign seen yet.
        /// </summary>
        protected int _Sign = 0;

        public SummaryCyclicChannel(Guid id, int sourceid, int refid, double sourcefreq, double reffreq, string modelName,
            float min, float max, float normalMin, float normalMax, float gain, string axislabel)
        {
            _ID = id;
            _RefID = refid;
            _SourceID = sourceid;
            _Name = modelName;
            _Min = min;
            _Max = max;
            _Gain = gain;

            _SourceFrequency = sourcefreq;
            _RefFrequency = reffreq;

            _AverageData = new List<SummaryDataPoint>();
            _NormalMin = normalMin;
            _NormalMax = normalMax;

            _AxisLabel = axislabel;
            _PlotQueue = new List<List<SummaryDataPoint>>();
            _DataList = new List<SummaryDataPoint>();
            _DownSampleList = new List<SummaryDataPoint>();
            _CycleRangeList = new List<OnCycleRange>();

            _RepeatIndex = 0;
            SourceIndex = 0;
            RefIndex = 0;
        }

        public string AxisLabel
        {
            get { return _AxisLabel; }
        }

        public double SourceFrequency
        {
            get { return _SourceFrequency; }
        }

        public double RefFrequency
        {
            get { return _RefFrequency; }
        }


        public string ModelName
        {
            get { return _Name; }
        }

        public Guid ID
        {
            get { return _ID; }
        }

        public int RefID
        {
            get { return _RefID; }
        }
        public int SourceID
        {
            get { return _SourceID; }
        }
        /// <summary>
        /// Min and Max are stored raw and returned scaled by the gain.
        /// </summary>
        public float Min
        {
            get { return _Min * _Gain; }
        }
        public float Max
        {
            get { return _Max * _Gain; }
        }

        public float NormalMin
        {
            get { return _NormalMin; }
        }
        public float NormalMax
        {
            get { return _NormalMax; }
        }

        public float Gain
        {
            get { return _Gain; }
        }

        public int TotalCount
        {
            get { return _PlotQueue.Count; }
        }
        public List<SummaryDataPoint> SourceData
        {
            get { return _DataList; }
        }

        public List<SummaryDataPoint> DownSampleData
        {
            get { return _DownSampleList; }
        }

        public abstract void ReadData(List<SummaryDataPoint> sourcelist, List<SummaryDataPoint> reflist, DateTime startdate, DateTime enddate);
        protected abstract void ProcessData(List<SummaryDataPoint> list);

        /// <summary>
        /// Calculates the mean and the one standard deviation band for each point of the averaged cycle.
        /// </summary>
        protected virtual void DeviationData()
        {
            // Rebuilt from scratch on each call, replacing the previous list.
            StandardDeviationList = new List<SummaryDeviationPoint>();

            for (int i = 0; i < _AverageData.Count; i++)
            {
                // Takes point i from every cycle, so each cycle in _PlotQueue must hold at least
                // as many points as _AverageData, or indexing throws. MathNet's
                // MeanStandardDeviation gives the sample mean and the sample (N−1) deviation; e.g.
                // values 2, 4, 6 give mean 4 and deviation 2, so a band from 2 to 6.
                var col = _PlotQueue.Select(t => t[i]).ToList();

                // Get the Converted double list //
                var ydata = col.Select(t => t.YValue).ToList();

                // Get the MathNet.Numerics Tuples with Mean and STD calculated //
                var res = Statistics.MeanStandardDeviation(ydata);

                // Add the mean and deviation band to the list //
                StandardDeviationList.Add(new SummaryDeviationPoint(col[0].XValue, res.Item1, res.Item1 + res.Item2, ((res.Item1 - res.Item2))));
            }
        }

        public override string ToString()
        {
            return _Name;
        }

        /// <summary>
        /// Reset
        /// </summary>
        public virtual void Reset()
        {
            // Fresh instances rather than Clear, so lists already handed out keep their old
            // contents.
            _AverageData = new List<SummaryDataPoint>();
            _PlotQueue = new List<List<SummaryDataPoint>>();
            _RepeatIndex = 0;
            _CycleRangeList = new List<OnCycleRange>();

            _DataBuffer = new List<SummaryDataPoint>();
            _Start = DateTime.MaxValue;
            _Stop = DateTime.MinValue;
            // SourceIndex, RefIndex and the loaded data lists are left unchanged.
            _Sign = 0;
        }

       
    }
}
