// Stands in for the sensor SDK's configurations: the pipeline's input (data source) and output (transforms) and a sensor's component configuration.
using System.Collections.Generic;
using System.Linq;
using DelsysAPI.Components.TrignoBT;
using DelsysAPI.Sensors;
using DelsysAPI.Transforms;
using DelsysAPI.Utils;

namespace DelsysAPI.Configurations
{
    public class OutputConfig
    {
        public List<Transform> Transforms { get; } = new List<Transform>();
    }
}

namespace DelsysAPI.Configurations.DataSource
{
    public class BTDsConfig
    {
        public int NumberOfSensors { get; set; }
    }
}

namespace DelsysAPI.Configurations.Component
{
    public class BTCompConfig
    {
        public enum OperationType
        {
            Emg = 2,
            EMG = 2
        }

        private readonly SensorTrignoBt mOwner;

        internal BTCompConfig(SensorTrignoBt owner, List<SampleMode> modes)
        {
            mOwner = owner;
            SampleModes = modes;
            SampleMode = modes.FirstOrDefault();
        }

        public List<SampleMode> SampleModes { get; }
        public SampleMode SampleMode { get; private set; }
        public int GPIO { get; private set; }

        // False (mode unchanged) when the sensor has no mode of that name.
        public bool SelectSampleMode(string name)
        {
            SampleMode mode = SampleModes.FirstOrDefault(m => m.Name == name);
            if (mode == null)
            {
                return false;
            }
            SampleMode = mode;
            return true;
        }

        public void SetGPIO(int gpio)
        {
            GPIO = gpio;
        }

        public bool IsComponentAvailable()
        {
            return SampleMode != null
                && (mOwner.State == SelectionState.Available || mOwner.State == SelectionState.Selected);
        }

        // The EMG channels of the selected mode, one signal each.
        public int NumChannels
        {
            get { return SampleMode?.BtChannels.Count ?? 0; }
        }

        public bool IsChannelAvailable(int channel)
        {
            return channel >= 0 && channel < NumChannels;
        }

        public int GetChanOperationType(int channel)
        {
            return IsChannelAvailable(channel) ? SampleMode.OperationType : -1;
        }

        public OperationType GetChanOperationTypeEnum(int channel)
        {
            return (OperationType)GetChanOperationType(channel);
        }

        public int GetChanMultiplex(int channel)
        {
            return IsChannelAvailable(channel) ? 1 : 0;
        }

        public bool IsAccEnabled
        {
            get { return SampleMode?.IsAccEnabled ?? false; }
        }

        public bool IsGyroEnabled
        {
            get { return SampleMode?.IsGyroEnabled ?? false; }
        }

        public bool IsMagEnabled
        {
            get { return SampleMode?.IsMagEnabled ?? false; }
        }

        // The simulated sensors have no orientation output.
        public bool IsOrientationEnabled
        {
            get { return false; }
        }
    }
}
