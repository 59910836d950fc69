/*
 * Tracks peak and mean EMG values per channel and exposes them as pie and bar chart points. Each
 * PeakMeanChannel keeps an all-time peak and a running mean for its pie points, and a sliding
 * window of recent samples for its bar values. PeakMeanViewModel maps keys to channels and
 * rebuilds its pie collections when a channel is added. After every ReadData it copies each
 * channel's current pie values into the entries whose label matches that channel's name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VelleRel.Util;

namespace VelleRel.TrignoSummary
{
    public class PeakMeanChannel
    {
        public Guid ChannelID { get;}
        public Guid ParentID { get; }
        public string ChannelName { get;}
        public int Index { get; private set; }
        public float GainFactor { get; }
        public double Frequency { get; }
        private double _Mean;
        public double MeanValue
        {
            get { return _Mean; }
        }
        private double _Peak;
        public double PeakValue
        {
            get { return _Peak; }
        }

        public string ChannelColor { get; set; }
        public PieDataPoint MeanValuePoint { get; protected set; }
        public PieDataPoint PeakValuePoint { get; protected set; }

        private double _LatestMean;
        private double _LatestPeak;

        public double LatestMean
        {
            get { return _LatestMean; }
        }
        public double LatestPeak
        {
            get { return _LatestPeak; }
        }

        public ObservableCollection<PieDataPoint> BarData;
        /// <summary>
        /// Sliding window of the most recent samples, capped at _QueueSize.
        /// </summary>
        private Queue<double> _DataQueue;
        
        private float _WindowSec;
        public float WindowSec
        {
            get { return _WindowSec; }
        }
        private float _Offset;
        private int _QueueSize;

        public PeakMeanChannel(Guid id, Guid parentid, string name, double frequency, float gain, float windowsec)
        {
            Index = 0;
            ChannelID = id;
            ParentID = parentid;
            ChannelName = name;
            Frequency = frequency;
            GainFactor = gain;
            _WindowSec = windowsec;
            _DataQueue = new Queue<double>();
            // Window length in samples, e.g. 2000 Hz * 0.5 s = 1000.
            _QueueSize = (int)(Frequency * _WindowSec);
            _Mean = 0;
            _Peak = 0;
            _LatestMean = 0;
            _LatestPeak = 0;
            _Offset = 0;
            // Pie points start at 1 here, but at 0 after Reset.
            PeakValuePoint = new PieDataPoint(ChannelName, 1);
            MeanValuePoint = new PieDataPoint(ChannelName, 1);
            BarData = new ObservableCollection<PieDataPoint>();
            BarData.Add(new PieDataPoint("Peak EMG RMS", 0));
            BarData.Add(new PieDataPoint("MEAN EMG RMS", 0));
        }

        public void Reset()
        {
            Index = 0;
            _DataQueue = new Queue<double>();
            _LatestMean = 0;
            _LatestPeak = 0;
            _Mean = 0;
            _Peak = 0;
            _Offset = 0;
            _QueueSize = (int)(Frequency * _WindowSec);
            // New point objects replace the old ones; the view model only reads their values when
            // it copies them into its own entries.
            PeakValuePoint = new PieDataPoint(ChannelName, 0);
            MeanValuePoint = new PieDataPoint(ChannelName, 0);
            BarData[0].YValue = 0;
            BarData[1].YValue = 0;
        }

        public void ReadData(List<double> data)
        {
            double tempMean = 0;
            for (int i = 0; i < data.Count; i++)
            {
                _Peak = _Peak > data[i] ? _Peak : data[i];
                tempMean += data[i];
                _DataQueue.Enqueue(data[i]);
            }
            // Drops the oldest samples so LatestMean and LatestPeak cover only the last window.
            while (_DataQueue.Count > _QueueSize)
            {
                _DataQueue.Dequeue();
            }

            // Average and Max throw on an empty queue, so the first call needs at least one
            // sample.
            _LatestMean = _DataQueue.Average();
            _LatestPeak = _DataQueue.Max();
            // Weighted running mean over all samples ever read; e.g. a mean of 2 over 4 samples
            // plus a batch summing 12 over 2 samples gives (8 + 12) / 6 ≈ 3.33.
            _Mean =  ((_Mean * Index) + tempMean) / (Index + data.Count);
            Index += data.Count;

            // The added 0.001 keeps a channel whose data is all zero from producing a zero-sized
            // slice.
            PeakValuePoint = new PieDataPoint(ChannelName, ( _Peak * GainFactor) + 0.001);
            MeanValuePoint = new PieDataPoint(ChannelName, ( _Mean * GainFactor) + 0.001);

            // Bar entry 0 is the windowed peak and entry 1 the windowed mean, both scaled by the
            // gain.
            BarData[0].YValue = _LatestPeak * GainFactor;
            BarData[1].YValue = _LatestMean * GainFactor;
        }
    }

    public class PeakMeanViewModel
    {
        /// <summary>
        /// Keyed channels; Dictionary.Add in AddSeries throws on a key that is already present.
        /// </summary>
        public Dictionary<Guid,PeakMeanChannel> _ChannelDict;

        public ObservableCollection<PieDataPoint> _PeakValue;
        public ObservableCollection<PieDataPoint> _MeanValue;

        private Guid _ID;
        private Guid _SensorID;
        private Guid _RefID;
        private float _Min;
        private float _Max;
        private string _Name;
        private float _Gain;
        private bool _IsMVC;
        
        public readonly string _Peak_EMG_Ratio_Pie_Title = "Peak EMG Ratio";
        public readonly string _Mean_EMG_Ratio_Pie_Title = "Mean EMG Ratio";

        public string ModelName
        {
            get { return _Name; }
        }
        public Guid ID
        {
            get { return _ID; }
        }
        public float Min
        {
            // Min and Max are stored raw and returned scaled by the gain.
            get { return _Min * _Gain; }
        }
        public float Max
        {
            get { return _Max * _Gain; }
        }

        public void SetMin(float min)
        {
            _Min = min;
        }

        public void SetMax(float max)
        {
            _Max = max;
        }
        public float Gain
        {
            get { return _Gain; }
        }

        public string _Bar_Title
        {
            get { return _IsMVC ? "EMG RMS(%MVC)" : "EMG RMS(mV)"; }
        }
        
        public string _Line_Title
        {
            get { return _IsMVC ? "EMG RMS(%MVC)" : "EMG RMS(mV)"; }
        }

        public PeakMeanViewModel(Guid id, string modelName, float min, float max, float gain, bool ismvc)
        {
            _ID = id;
            _Name = modelName;
            _Min = min;
            _Max = max;
            _Gain = gain;
            _IsMVC = ismvc;

            _ChannelDict = new Dictionary<Guid, PeakMeanChannel>();
            
            _PeakValue = new ObservableCollection<PieDataPoint>();
            _MeanValue = new ObservableCollection<PieDataPoint>();
        }
        
        public void AddSeries(Guid key,PeakMeanChannel pmc)
        {
            // Refresh rebuilds both pie collections from every channel, in the dictionary's order.
            _ChannelDict.Add(key, pmc);
            Refresh();
        }

        public void Reset()
        {
            // Replaces the collections with new instances, so anyone still holding the old ones
            // sees no later change; ReadData ignores every key until channels are added again.
            _ChannelDict = new Dictionary<Guid, PeakMeanChannel>();
            _ChannelDict.Clear();
            
            _PeakValue = new ObservableCollection<PieDataPoint>();
            _PeakValue.Clear();
            _MeanValue = new ObservableCollection<PieDataPoint>();
            _MeanValue.Clear();
        }

        public void ReadData(Guid key, List<double> data)
        {
            // Unknown keys are ignored.
            if (_ChannelDict.ContainsKey(key))
            {
                _ChannelDict[key].ReadData(data);
                Update();
            }
        }

        private void Refresh()
        {
            _PeakValue.Clear();
            _MeanValue.Clear();
            foreach (var item in _ChannelDict.Values)
            {
                _PeakValue.Add(item.PeakValuePoint);
                _MeanValue.Add(item.MeanValuePoint);
            }
        }

        private void Update()
        {
            foreach (var item in _ChannelDict.Values)
            {
                // Matches entries by label, which is the channel name. Channels that share a name
                // all write to the first match, and a name missing from the collection makes
                // FirstOrDefault return null and the assignment throw.
                _PeakValue.Where(t => t.XValue.Equals(item.PeakValuePoint.XValue)).FirstOrDefault().YValue = item.PeakValuePoint.YValue;
                _MeanValue.Where(t => t.XValue.Equals(item.MeanValuePoint.XValue)).FirstOrDefault().YValue = item.MeanValuePoint.YValue;
            }
        }
    }
}
