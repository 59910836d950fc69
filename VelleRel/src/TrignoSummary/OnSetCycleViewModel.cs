/*
 * Splits a continuous source signal into cycles at the points where a reference signal turns
 * positive, then normalizes each cycle for plotting and averaging. ReadData buffers source points
 * and scans the reference for rising crossings. The first crossing only marks a cycle start. Each
 * later crossing cuts the buffered span since the previous one, resamples it to the window size
 * and hands it to ProcessData. ProcessData records the cycle's peak, builds its normalized curve,
 * folds it into the running average and raises DataMarkerStop. Reset makes the next crossing count
 * as a first one again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelleRel.TrignoSummaryEvent;
using VelleRel.Util;

namespace VelleRel.TrignoSummary
{
    public class OnSetCycleViewModel : CycleViewModel
    {
        /// <summary>
        /// Number of samples each cycle is resampled to; only cycles of exactly this length update
        /// the average and the plot queue.
        /// </summary>
        private int _NormWindowSize;
        private double _CurrentTimeStamp;
        private int _Offset = 0;
        /// <summary>
        /// MaxValue means no cycle start yet, so the first rising crossing always wins the
        /// comparison in ReadData.
        /// </summary>
        double _LastTimeStamp = Double.MaxValue;

        public OnSetCycleViewModel(Guid id, Guid sourceid, Guid refid,double sourcefreq, double reffreq, string modelName, int normsize, float min, float max, int capacity ,float normalMin, float normalMax, float gain, string color, bool istarget, float target)
            : base(id,sourceid,refid,sourcefreq,reffreq, modelName, min, max, capacity, normalMin,normalMax,gain,color, istarget, target)
        {
            _NormWindowSize = normsize;
        }

        public override event EventHandler<DataMarkerStartEventArgs> DataMarkerStart;

        public override event EventHandler<DataMarkerStopEventArgs> DataMarkerStop;
        
        public override void ProcessData(List<SummaryDataPoint> list)
        {
            //Process data for Time Series //
            double max = list.Select(t => t.YValue).Max();
            _RepeatIndex++;
            // Keeps one gain-scaled peak per cycle, indexed by the repeat counter, and trims the
            // list to the last 10.
            _PeakData.Add(new SummaryDataPoint(_RepeatIndex,max * _Gain));

            // X positions start at 0 and step evenly across the normal span, e.g. a span of 0..100
            // with 100 points gives step 1, so x runs 0..99.
            float step = (_NormalMax - _NormalMin) / (list.Count);
            if (_PeakData.Count > 10)
            {
                _PeakData.RemoveAt(0);
            }

            List<SummaryDataPoint> Points = new List<SummaryDataPoint>();
            for (int i = 0; i < list.Count; i++)
            {
                Points.Add(new SummaryDataPoint(i * step, (list[i].YValue * _Gain)));
            }

            //Process data to make average curve //
            if (list.Count == _NormWindowSize)
            {
                // The first full-length cycle seeds the average and resets the counter to 0, so
                // the next cycle, after its increment, is weighted 1:1 against it.
                if (_AverageData.Count == 0)
                {
                    _RepeatIndex = 0;
                    _AverageData.Clear();
                    for (int i = 0; i < list.Count; i++)
                    {
                        _AverageData.Add(new SummaryDataPoint(i * step,(list[i].YValue) * _Gain));
                    }
                }
                else
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        // Running mean: avg * n plus the new scaled value, over n + 1; e.g. avg 2
                        // after one cycle and a new value of 4 gives (2*1+4)/2 = 3.
                        _AverageData[i] = new SummaryDataPoint(i * step, (((_AverageData[i].YValue) * _RepeatIndex) + (list[i].YValue * _Gain)) / (_RepeatIndex + 1));
                    }
                }
                _PlotQueue.Enqueue(Points);
                // Fires before ReadData advances _LastTimeStamp, so the event carries this cycle's
                // start and end times.
                DataMarkerStop?.Invoke(this, new DataMarkerStopEventArgs(_ID, _SourceID, _LastTimeStamp, _CurrentTimeStamp, _AverageData));
            }
        }
        
        public override void Reset()
        {
            base.Reset();
            _LastTimeStamp = Double.MaxValue;
        }

        private static Object locker = new Object();
        public override void ReadData(List<SummaryDataPoint> list, List<SummaryDataPoint> reflist)
        {
            _ObservableDataSeries.ReadFastData(list);
            _DataBuffer.AddRange(list);
            
            for (int i = 0; i < reflist.Count; i++)
            {
                // The first reference value fixes the starting sign; a zero leaves it at 0, so the
                // next value is tried again.
                if (_Sign == 0)
                {
                    _Sign = Math.Sign(reflist[i].YValue);
                }
                else
                {
                    // Zero counts as negative here, so only a move to a strictly positive value is
                    // a rising crossing.
                    int sign = reflist[i].YValue > 0 ? 1 : -1;
                    if (_Sign != sign)
                    {
                        if (sign > 0)
                        {
                            _CurrentTimeStamp = (double)reflist[i].XValue;
                            DataMarkerStart?.Invoke(this, new DataMarkerStartEventArgs(_ID, _SourceID, _CurrentTimeStamp));
                            if (_LastTimeStamp > _CurrentTimeStamp)
                            {
                                _LastTimeStamp = _CurrentTimeStamp;
                                _Offset = 0;
                                _DataBuffer.RemoveAll(t => (double)t.XValue < _CurrentTimeStamp);
                            }
                            else
                            {
                                // Takes the inclusive span between the previous and the current
                                // crossing and resamples it to a fixed length, so all cycles line
                                // up point for point.
                                List<SummaryDataPoint> buffer = _DataBuffer.Where(t => (double)t.XValue >= _LastTimeStamp && (double)t.XValue <= _CurrentTimeStamp).ToList();
                                List<SummaryDataPoint> downsamplelist = FileUtils.DownSampleListFixedSize(buffer, _NormWindowSize);
                                ProcessData(downsamplelist);
                                _DataBuffer.RemoveAll(t => (double)t.XValue < _CurrentTimeStamp);
                                _LastTimeStamp = _CurrentTimeStamp;
                            }
                        }
                    }
                    _Offset++;
                    _Sign = sign;
                }
            }
        }
    }
}
