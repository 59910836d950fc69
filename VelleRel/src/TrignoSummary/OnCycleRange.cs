/*
 * Holds the start and end times of one cycle; only the constructor or a subclass sets them.
 */
using System;

namespace VelleRel.TrignoSummary
{
    public class OnCycleRange
    {
        public DateTime Start { get; protected set; }
        public DateTime End { get; protected set; }
        public OnCycleRange(DateTime start, DateTime end)
        {
            Start = start;
            End = end;
        }
    }
}
