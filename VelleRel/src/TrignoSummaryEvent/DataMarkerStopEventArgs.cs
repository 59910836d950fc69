/*
 * Carries a finished data marker: its IDs, its start and end positions and the averaged points.
 * All are set once in the constructor, and the list is stored as passed, not copied.
 */
using System;
using System.Collections.Generic;
using VelleRel.TrignoSummary;

namespace VelleRel.TrignoSummaryEvent
{
    public class DataMarkerStopEventArgs : EventArgs
    {
        public double StartPoint { get; private set; }
        public double EndPoint { get; private set; }
        public List<SummaryDataPoint> AverageData { get; private set; }
        public Guid ID { get; private set; }
        public Guid SensorID { get; private set; }

        public DataMarkerStopEventArgs(Guid id, Guid sensorid, double start, double end, List<SummaryDataPoint> list)
        {
            ID = id;
            SensorID = sensorid;
            StartPoint = start;
            EndPoint = end;
            AverageData = list;
        }
    }
}
