namespace VelleRel.TrignoInterface
{
    using System;
    using VelleRel.TrignoSummary;
    using VelleRel.TrignoSummaryEvent;


    /// <summary>
    /// Interface for cycle view, by which the data marker can pass cycles distribution to the viewmodel.
    /// </summary>
    internal interface ICycleViewDataMarker
    {
        /// <summary>
        /// Carries the finished marker span and its averaged data to the listener.
        /// </summary>
        event EventHandler<DataMarkerStopEventArgs> DataMarkerStop;
        /// <summary>
        /// Fired first, when a marker starts on a sensor.
        /// </summary>
        event EventHandler<DataMarkerStartEventArgs> DataMarkerStart;
    }

}
