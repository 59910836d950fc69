// Stands in for the sensor SDK's event arguments.
using System;
using System.Collections.Generic;
using DelsysAPI.Components.TrignoBT;
using DelsysAPI.Transforms;

namespace DelsysAPI.Events
{
    public class ComponentAddedEventArgs : EventArgs
    {
        public ComponentAddedEventArgs(SensorTrignoBt component)
        {
            Component = component;
        }

        public SensorTrignoBt Component { get; }
    }

    public class ComponentLostEventArgs : EventArgs
    {
        public ComponentLostEventArgs(SensorTrignoBt component)
        {
            Component = component;
        }

        public SensorTrignoBt Component { get; }
    }

    public class ComponentScanCompleteEventArgs : EventArgs
    {
        public ComponentScanCompleteEventArgs(List<SensorTrignoBt> components)
        {
            Components = components;
        }

        public List<SensorTrignoBt> Components { get; }
    }

    public class TransformDataReadyEventArgs : EventArgs
    {
        public TransformDataReadyEventArgs(TransformData[] data)
        {
            Data = data;
        }

        public TransformData[] Data { get; }
    }
}
