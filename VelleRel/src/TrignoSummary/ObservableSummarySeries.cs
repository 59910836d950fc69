/*
 * Holds one channel's fixed identity and display settings together with an observable list of
 * points. ReadFastData appends scaled copies of incoming points, and Reset clears the list, so
 * anything bound to Points sees each add and each clear as its own change.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace VelleRel.TrignoSummary
{
    /// <summary>
    /// The live trace of a cycle view: the streamed source samples, scaled by the gain, that a chart
    /// binds to. Reset empties it.
    /// </summary>
    public class ObservableSummarySeries
    {
        public ObservableSummarySeries(Guid id, string name, string parentName, float frequency, bool isThirdPartyChannel, float min, float max, float gain)
        {
            ID = id;
            Name = name;
            ParentName = parentName;
            Frequency = frequency;
            IsThirdPartyChannel = isThirdPartyChannel;
            Min = min;
            Max = max;
            Gain = gain;
            Points = new ObservableCollection<SummaryDataPoint>();
        }

        public Guid ID { get; }
        public string Name { get; }
        public string ParentName { get; }
        public float Frequency { get; }
        public bool IsThirdPartyChannel { get; }
        public float Min { get; }
        public float Max { get; }
        public float Gain { get; }
        public ObservableCollection<SummaryDataPoint> Points { get; }

        public void Reset()
        {
            Points.Clear();
        }

        public void ReadFastData(List<SummaryDataPoint> list)
        {
            foreach (SummaryDataPoint point in list)
            {
                // Points are only ever appended, never replaced. For example, a point (0.5, 2)
                // with Gain 1000 is stored as (0.5, 2000). The caller's list is left as it was,
                // and each Add raises its own collection-changed event.
                Points.Add(new SummaryDataPoint(point.XValue, point.YValue * Gain));
            }
        }
    }
}
