/*
 * Carries the IDs and start position of a data marker that has begun; private setters fix the
 * values at construction.
 */
using System;

namespace VelleRel.TrignoSummaryEvent
{
    public class DataMarkerStartEventArgs : EventArgs
    {
        public double StartPoint { get; private set; }      
        public Guid ID { get; private set; }
        public Guid SensorID { get; private set; }

        public DataMarkerStartEventArgs(Guid id, Guid sensorid, double start)
        {
            ID = id;
            SensorID = sensorid;
            StartPoint = start;
        }
    }
}
