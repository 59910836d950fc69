/*
 * Turns a stream of samples into per-cycle summaries, using a second reference stream to find
 * where each cycle starts and stops. CycleViewModel holds the shared state, settings and plot
 * collections, and its constructor ends by calling Reset, which creates the sample buffer that
 * ReadData later fills. In OnOffCycleViewModel, ReadData passes each batch to the observable
 * series, appends it to the buffer and walks the reference samples: a rise above zero marks a
 * start and raises DataMarkerStart, and a fall marks a stop. A stop that comes after a start cuts
 * that window out of the buffer and hands it to ProcessData, which records the peak, the scaled
 * trace and the running average, then raises DataMarkerStop.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VelleRel.TrignoInterface;
using VelleRel.TrignoSummaryEvent;


namespace VelleRel.TrignoSummary
{
    public abstract class CycleViewModel : ICycleViewDataMarker
    {
        public Queue<List<SummaryDataPoint>> _PlotQueue;
        /// <summary>
        /// One point per ProcessData call, with x as the cycle count at that time and y as the
        /// scaled maximum, trimmed to the ten newest.
        /// </summary>
        public ObservableCollection<SummaryDataPoint> _PeakData;
        /// <summary>
        /// Point-by-point running mean of the cycles since the last Reset, with y already
        /// multiplied by gain.
        /// </summary>
        public List<SummaryDataPoint> _AverageData;

        protected ObservableSummarySeries _ObservableDataSeries;

        public int SourceIndex;
        public int RefIndex;
        /// <summary>
        /// Number of cycles folded into _AverageData; 0 means the next cycle replaces the average
        /// outright.
        /// </summary>
        protected int _RepeatIndex;
        protected float _NormalMin;
        protected float _NormalMax;
        protected int _MaxCapacity;

        protected Guid _ID;
        protected Guid _SourceID;
        protected Guid _RefID;
        protected float _Min;
        protected float _Max;
        protected string _Name;
        protected float _Gain;
        /// <summary>
        /// Last seen sign of the reference signal; 0 means no nonzero reference sample has arrived
        /// yet.
        /// </summary>
        protected int _Sign = 0;

        protected double _SourceFrequency;
        protected double _RefFrequency;

        protected bool _IsTarget;
        protected float _Target;

        /// <summary>
        /// Raw samples kept until a finished cycle trims everything up to its stop time.
        /// </summary>
        protected List<SummaryDataPoint> _DataBuffer;
        protected double _Start;
        protected double _Stop;

        public abstract event EventHandler<DataMarkerStopEventArgs> DataMarkerStop;

        public abstract event EventHandler<DataMarkerStartEventArgs> DataMarkerStart;

        public bool IsTarget => _IsTarget;
        public float Target => _Target;

        public ObservableSummarySeries ObservableDataSeries
        {
            get => _ObservableDataSeries;
            set => _ObservableDataSeries = value;
        }


        public double SourceFrequency => _SourceFrequency;
        public double RefFrequency => _RefFrequency;


        public string ModelName => _Name;
        public string ModelColor { get; protected set; }
        public Guid ID => _ID;
        public Guid RefID => _RefID;
        public Guid SourceID => _SourceID;
        /// <summary>
        /// Min and Max are reported scaled by gain, while NormalMin and NormalMax are returned as
        /// given.
        /// </summary>
        public float Min => _Min * _Gain;
        public float Max => _Max * _Gain;
        public float NormalMin => _NormalMin;
        public float NormalMax => _NormalMax;
        public float Gain => _Gain;
        public int Capacity => _MaxCapacity;

        public string SecondAxisName { get; set; }

        public abstract void ReadData(List<SummaryDataPoint> list, List<SummaryDataPoint> reflist);
        public abstract void ProcessData(List<SummaryDataPoint> list);

        public CycleViewModel(Guid id, Guid sourceid, Guid refid, double sourcefreq, double reffreq, string modelName, float min,
            float max, int capacity, float normalMin, float normalMax, float gain, string color, bool isTarget, float target)
        {
            _ID = id;
            _RefID = refid;
            _SourceID = sourceid;
            _Name = modelName;
            _Min = min;
            _Max = max;
            ModelColor = color;

            _Gain = gain;

            _SourceFrequency = sourcefreq;
            _RefFrequency = reffreq;

      
            _AverageData = new List<SummaryDataPoint>();
            

            _NormalMin = normalMin;
            _NormalMax = normalMax;

            _MaxCapacity = capacity;

            _PlotQueue = new Queue<List<SummaryDataPoint>>();
            _PeakData = new ObservableCollection<SummaryDataPoint>();

            _RepeatIndex = 0;

            SourceIndex = 0;
            RefIndex = 0;

            _ObservableDataSeries = new ObservableSummarySeries(id, modelName, "parent name", (float)sourcefreq,
                false, 0.0f, 1.0f, gain);

            _IsTarget = isTarget;
            _Target = target;

            // Reset has to run here because it creates _DataBuffer, which ReadData appends to; an
            // override of Reset runs before a derived constructor body.
            Reset();
        }

        public override string ToString()
        {
            return _Name;
        }

        public virtual void Reset()
        {
            _ObservableDataSeries.Reset();

            _AverageData = new List<SummaryDataPoint>();

            _PlotQueue = new Queue<List<SummaryDataPoint>>();
            _RepeatIndex = 0;

            _DataBuffer = new List<SummaryDataPoint>();
            _Start = Double.MaxValue;
            _Stop = 0d;

            _Sign = 0;
        }
    }

    public class OnOffCycleViewModel : CycleViewModel
    {
        public OnOffCycleViewModel(Guid id, Guid sourceid, Guid refid, double sourcefreq, double reffreq, string modelName, float min, float max,
            int capacity, float normalMin, float normalMax, float gain, string color, bool istarget, float target)
            : base(id, sourceid, refid, sourcefreq, reffreq, modelName, min, max, capacity, normalMin, normalMax, gain, color, istarget, target)
        { }

        public override event EventHandler<DataMarkerStartEventArgs> DataMarkerStart;
        public override event EventHandler<DataMarkerStopEventArgs> DataMarkerStop;

        public override void ProcessData(List<SummaryDataPoint> list)
        {
            // The peak takes the raw maximum and then scales it, so with gain 2 and samples 1, 3,
            // 2 the point is (cycle count, 6).
            double tempMax = list.Select(t => t.YValue).Max();
            _PeakData.Add(new SummaryDataPoint(_RepeatIndex, tempMax * _Gain));

            // Spreads the samples over the width of the normal range, starting at x = 0: a range
            // of 0 to 100 with 50 samples gives step 2 and x values 0, 2, ..., 98.
            float step = (_NormalMax - _NormalMin) / list.Count;
            if (_PeakData.Count > 10)
            {
                _PeakData.RemoveAt(0);
            }

            List<SummaryDataPoint> dataList = new List<SummaryDataPoint>();
            //create current data trace
            for (int i = 0; i < list.Count; i++)
            {
                dataList.Add(new SummaryDataPoint(i * step, list[i].YValue * _Gain));
            }

            //Average data
            if (_RepeatIndex == 0)
            {
                _AverageData.Clear();
                for (int i = 0; i < list.Count; i++)
                {
                    _AverageData.Add(new SummaryDataPoint(i * step, list[i].YValue * _Gain));
                }

            }
            else
            {
                // A cycle of a different length cannot be averaged point by point, so it is
                // dropped here; its peak is already added, but _RepeatIndex, the plot queue and
                // DataMarkerStop are left untouched.
                if (_AverageData.Count != list.Count)
                    return;

                for (int i = 0; i < list.Count; i++)
                {
                    // The stored value carries _RepeatIndex cycles, so a stored 2 after one cycle
                    // and a new scaled 4 give (2*1 + 4)/2 = 3.
                    _AverageData[i] = new SummaryDataPoint(i * step, (_AverageData[i].YValue * _RepeatIndex + list[i].YValue * _Gain) / (_RepeatIndex + 1));
                }
            }

            _RepeatIndex++;
            _PlotQueue.Enqueue(dataList);

            DataMarkerStop?.Invoke(this, new DataMarkerStopEventArgs(_ID, _SourceID, _Start, _Stop, _AverageData));
        }

        public override void ReadData(List<SummaryDataPoint> list, List<SummaryDataPoint> reflist)
        {
            _ObservableDataSeries.ReadFastData(list);
            _DataBuffer.AddRange(list);
            for (int i = 0; i < reflist.Count; i++)
            {
                // The first reference sample only seeds the sign; Math.Sign of 0 leaves _Sign at
                // 0, so zeros keep waiting for a nonzero sample.
                if (_Sign == 0)
                {
                    _Sign = Math.Sign(reflist[i].YValue);
                    continue;
                }

                // Zero counts as negative, so a reference that touches 0 ends a cycle.
                int nextSign = reflist[i].YValue > 0 ? 1 : -1;

                // Reference values -0.2, 0.5, 0.4, -0.1 seed -1, start at the second sample's x
                // and stop at the fourth's.
                if (_Sign != nextSign) //something has changed!
                {
                    if (nextSign > 0) //Data UP
                    {
                        _Start = (double)reflist[i].XValue;
                        DataMarkerStart?.Invoke(this, new DataMarkerStartEventArgs(_ID, _SourceID, _Start));
                    }
                    else //Data Down
                    {
                        _Stop = (double)reflist[i].XValue;
                        // After Reset, _Start is Double.MaxValue, so a fall seen before any rise
                        // is ignored.
                        if (_Start < _Stop) //sanity check for dates
                        {
                            //itterate from the buffer
                            List<SummaryDataPoint> tempData = _DataBuffer
                                .Where(t => (double)t.XValue >= _Start && (double)t.XValue <= _Stop).ToList();

                            // Bounds are inclusive, and AddRange above has already put the current
                            // batch into the buffer, so a cycle that ends in this batch is
                            // complete.
                            ProcessData(tempData);

                            // drop the finished cycle; later samples of the batch stay
                            _DataBuffer.RemoveAll(t => (double)t.XValue <= _Stop);

                        }
                    }
                }

                // Every sample after the seed updates _Sign, so each crossing is reported once.
                _Sign = nextSign;
            }
        }


    }

}
