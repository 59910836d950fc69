// Stands in for the sensor SDK's components (sensors), their sample modes and channels, and the Trigno BT component manager.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DelsysAPI.Channels;
using DelsysAPI.Components.TrignoBT;
using DelsysAPI.Configurations.Component;
using DelsysAPI.Configurations.Sensor;
using DelsysAPI.Contracts;
using DelsysAPI.Devices;
using DelsysAPI.Events;
using DelsysAPI.Pipelines;
using DelsysAPI.Sensors;
using DelsysAPI.Utils;
using DelsysAPI.Utils.TrignoBt;

namespace DelsysAPI.Components
{
    public abstract class Component
    {
        protected Component(Guid id, string name)
        {
            Id = id;
            Name = name;
        }

        public Guid Id { get; }
        public string Name { get; }
        public string SerialNumber { get; protected set; }
        public string FirmwareVersion { get; protected set; }
        public SelectionState State { get; internal set; } = SelectionState.Available;

        public override string ToString()
        {
            return Name + " (" + SerialNumber + ")";
        }
    }
}

namespace DelsysAPI.Components.TrignoBT
{
    public class SensorTrignoBt : DelsysAPI.Components.Component
    {
        internal SensorTrignoBt(SensorDefinition definition)
            : base(StableId.From("trigno/" + definition.SerialNumber), definition.Name)
        {
            Definition = definition;
            SerialNumber = definition.SerialNumber;
            FirmwareVersion = definition.Firmware;
            SensorType = definition.SensorType;
            BatteryLevel = definition.Battery;
            List<SampleMode> modes = (definition.Modes ?? new List<ModeDefinition>()).Select(m => new SampleMode(this, m)).ToList();
            SensorConfiguration = new BTCompConfig(this, modes);
        }

        public string SensorType { get; }
        public double BatteryLevel { get; }
        public bool IsIdentifying { get; internal set; }
        public BTCompConfig SensorConfiguration { get; }

        // EMG channels of the selected sample mode.
        public List<SensorChannel> BtChannels
        {
            get { return SensorConfiguration.SampleMode?.BtChannels ?? new List<SensorChannel>(); }
        }

        // ACC / GYRO / MAG channels of the selected sample mode.
        public List<SensorChannel> ImuChannels
        {
            get { return SensorConfiguration.SampleMode?.ImuChannels ?? new List<SensorChannel>(); }
        }

        internal SensorDefinition Definition { get; }
        internal Timer LossTimer { get; set; }
    }

    public class TrignoBtManager : ITrignoBtManager
    {
        private readonly object mLock = new object();
        private readonly List<SensorTrignoBt> mComponents = new List<SensorTrignoBt>();
        private readonly TrignoBaseStation mStation;
        private readonly Pipeline mPipeline;

        internal TrignoBtManager(TrignoBaseStation station, Pipeline pipeline)
        {
            mStation = station;
            mPipeline = pipeline;
        }

        public event EventHandler<ComponentAddedEventArgs> ComponentAdded;
        public event EventHandler<ComponentScanCompleteEventArgs> ComponentScanComplete;
        public event EventHandler<ComponentLostEventArgs> ComponentLost;

        // A snapshot: components come and go on the scan and timer threads.
        public List<SensorTrignoBt> Components
        {
            get { lock (mLock) { return mComponents.ToList(); } }
        }

        public TrignoBTConfig Configuration { get; set; } = new TrignoBTConfig();

        // Serial numbers a scan is limited to; empty finds every sensor.
        public List<string> DeviceIDFilter { get; } = new List<string>();

        public void ClearDeviceIDFilter()
        {
            DeviceIDFilter.Clear();
        }

        public Task<bool> SelectComponentAsync(DelsysAPI.Components.Component component)
        {
            return Task.FromResult(SetSelection(component as SensorTrignoBt, true));
        }

        public Task<bool> DeselectComponentAsync(DelsysAPI.Components.Component component)
        {
            return Task.FromResult(SetSelection(component as SensorTrignoBt, false));
        }

        public Task<bool> IdentifyComponentAsync(DelsysAPI.Components.Component component)
        {
            return Task.FromResult(SetIdentify(component as SensorTrignoBt, true));
        }

        public Task<bool> IdleComponentAsync(DelsysAPI.Components.Component component)
        {
            return Task.FromResult(SetIdentify(component as SensorTrignoBt, false));
        }

        public Task<bool> DisconnectComponentAsync(DelsysAPI.Components.Component component)
        {
            SensorTrignoBt sensor = component as SensorTrignoBt;
            lock (mLock)
            {
                if (sensor == null || !mComponents.Remove(sensor))
                {
                    return Task.FromResult(false);
                }
                Release(sensor, SelectionState.Disconnected);
            }
            return Task.FromResult(true);
        }

        private bool SetSelection(SensorTrignoBt sensor, bool selected)
        {
            if (sensor == null || mPipeline.CurrentState == Pipeline.ProcessState.Running)
            {
                return false;
            }
            lock (mLock)
            {
                if (!mComponents.Contains(sensor))
                {
                    return false;
                }
                sensor.State = selected ? SelectionState.Selected : SelectionState.Available;
            }
            if (selected && IsLostFrom(sensor, "select"))
            {
                ScheduleLoss(sensor);
            }
            return true;
        }

        private bool SetIdentify(SensorTrignoBt sensor, bool identify)
        {
            lock (mLock)
            {
                if (sensor == null || !mComponents.Contains(sensor))
                {
                    return false;
                }
                sensor.IsIdentifying = identify;
                return true;
            }
        }

        // Runs on a worker thread (see Pipeline.Scan); events are raised there.
        internal async Task<bool> ScanAsync()
        {
            SensorListFile file;
            try
            {
                // Sensors come from the base station's sensor list file rather than from a search
                // over the radio. A file that cannot be read ends the scan with false and raises
                // no events.
                file = mStation.Load();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("DelsysAPI: cannot read the sensor list " + mStation.SensorFile + ": " + ex.Message);
                return false;
            }
            lock (mLock)
            {
                foreach (SensorTrignoBt old in mComponents)
                {
                    Release(old, SelectionState.Disconnected);
                }
                mComponents.Clear();
            }
            List<string> filter = DeviceIDFilter.ToList();
            List<SensorDefinition> found = file.Sensors
                .Where(d => filter.Count == 0 || filter.Contains(d.SerialNumber, StringComparer.OrdinalIgnoreCase)).ToList();
            // The file's scan time is split evenly over the sensors found, each appearing after
            // its share: ScanSeconds 6 with 3 sensors gives one every 2 seconds. With none found,
            // the scan still waits the whole time once before completing.
            TimeSpan step = TimeSpan.FromSeconds(Math.Max(0, file.ScanSeconds) / Math.Max(1, found.Count));
            if (found.Count == 0)
            {
                await Task.Delay(step).ConfigureAwait(false);
            }
            foreach (SensorDefinition definition in found)
            {
                await Task.Delay(step).ConfigureAwait(false);
                SensorTrignoBt sensor = new SensorTrignoBt(definition);
                lock (mLock)
                {
                    mComponents.Add(sensor);
                }
                if (IsLostFrom(sensor, "scan"))
                {
                    ScheduleLoss(sensor);
                }
                Raise(ComponentAdded, new ComponentAddedEventArgs(sensor));
            }
            List<SensorTrignoBt> components = Components;
            mPipeline.ScanFinished(components.Count);
            Raise(ComponentScanComplete, new ComponentScanCompleteEventArgs(components));
            return true;
        }

        internal int Count
        {
            get { lock (mLock) { return mComponents.Count; } }
        }

        private static bool IsLostFrom(SensorTrignoBt sensor, string from)
        {
            return sensor.Definition.LostAfterSeconds > 0
                && string.Equals(sensor.Definition.LostFrom ?? "select", from, StringComparison.OrdinalIgnoreCase);
        }

        private void ScheduleLoss(SensorTrignoBt sensor)
        {
            lock (mLock)
            {
                if (sensor.LossTimer != null || !mComponents.Contains(sensor))
                {
                    return;
                }
                // Sensor loss is scripted rather than reported when a real sensor drops out.
                // LostAfterSeconds, counted from the scan or from selection as LostFrom says
                // (selection when unset), fires this one-shot timer.
                sensor.LossTimer = new Timer(_ => Lose(sensor), null,
                    TimeSpan.FromSeconds(sensor.Definition.LostAfterSeconds), Timeout.InfiniteTimeSpan);
            }
        }

        // Timer thread: the sensor drops out of the base station.
        private void Lose(SensorTrignoBt sensor)
        {
            lock (mLock)
            {
                if (!mComponents.Remove(sensor))
                {
                    return;
                }
                Release(sensor, SelectionState.Lost);
            }
            Raise(ComponentLost, new ComponentLostEventArgs(sensor));
        }

        private static void Release(SensorTrignoBt sensor, SelectionState state)
        {
            sensor.State = state;
            sensor.IsIdentifying = false;
            sensor.LossTimer?.Dispose();
            sensor.LossTimer = null;
        }

        private void Raise<T>(EventHandler<T> handler, T args)
        {
            try
            {
                handler?.Invoke(this, args);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("DelsysAPI: an event handler threw: " + ex);
            }
        }
    }
}

namespace DelsysAPI.Contracts
{
    public interface ITrignoBtManager
    {
        event EventHandler<ComponentAddedEventArgs> ComponentAdded;
        event EventHandler<ComponentScanCompleteEventArgs> ComponentScanComplete;
        event EventHandler<ComponentLostEventArgs> ComponentLost;

        List<SensorTrignoBt> Components { get; }
        TrignoBTConfig Configuration { get; set; }

        void ClearDeviceIDFilter();
        Task<bool> SelectComponentAsync(DelsysAPI.Components.Component component);
        Task<bool> DeselectComponentAsync(DelsysAPI.Components.Component component);
        Task<bool> IdentifyComponentAsync(DelsysAPI.Components.Component component);
        Task<bool> IdleComponentAsync(DelsysAPI.Components.Component component);
        Task<bool> DisconnectComponentAsync(DelsysAPI.Components.Component component);
    }
}

namespace DelsysAPI.Sensors
{
    public class SampleMode
    {
        internal SampleMode(SensorTrignoBt owner, ModeDefinition definition)
        {
            Name = definition.Name;
            OperationType = definition.Operation;
            IsAccEnabled = definition.Acc;
            IsGyroEnabled = definition.Gyro;
            IsMagEnabled = definition.Mag;
            for (int i = 0; i < definition.Emg; i++)
            {
                BtChannels.Add(new SensorChannel(owner, Name, "EMG " + (i + 1), i, definition.EmgRate, Units.V, definition.Range));
            }
            AddImu(owner, definition, IsAccEnabled, "ACC", Units.G, 16);
            AddImu(owner, definition, IsGyroEnabled, "GYRO", Units.dps, 2000);
            AddImu(owner, definition, IsMagEnabled, "MAG", Units.uT, 4900);
        }

        public string Name { get; }
        public int OperationType { get; }
        public bool IsAccEnabled { get; }
        public bool IsGyroEnabled { get; }
        public bool IsMagEnabled { get; }
        public List<SensorChannel> BtChannels { get; } = new List<SensorChannel>();
        public List<SensorChannel> ImuChannels { get; } = new List<SensorChannel>();

        private void AddImu(SensorTrignoBt owner, ModeDefinition definition, bool enabled, string kind, Units unit, double range)
        {
            if (!enabled)
            {
                return;
            }
            foreach (string axis in new[] { "X", "Y", "Z" })
            {
                ImuChannels.Add(new SensorChannel(owner, Name, kind + " " + axis, BtChannels.Count + ImuChannels.Count,
                    definition.ImuRate, unit, range));
            }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}

namespace DelsysAPI.Channels
{
    public class SensorChannel
    {
        internal SensorChannel(SensorTrignoBt owner, string mode, string name, int index, double rate, Units unit, double range)
        {
            Owner = owner;
            Id = StableId.From("trigno/" + owner.SerialNumber + "/" + mode + "/" + name);
            ComponentId = owner.Id;
            Name = name;
            Index = index;
            SampleRate = rate;
            Unit = unit;
            RangeMin = -range;
            RangeMax = range;
        }

        public Guid Id { get; }
        public Guid ComponentId { get; }
        public string Name { get; }
        public int Index { get; }
        public double SampleRate { get; }
        public Units Unit { get; }
        public double RangeMin { get; }
        public double RangeMax { get; }

        internal SensorTrignoBt Owner { get; }

        public override string ToString()
        {
            return Name;
        }
    }

    public class OutputChannel
    {
        public OutputChannel(string name, double sampleRate)
        {
            Name = name;
            SampleRate = sampleRate;
        }

        public Guid Id { get; set; } = Guid.NewGuid();
        public string Name { get; set; }
        public double SampleRate { get; set; }
        public Units Unit { get; set; } = Units.V;
        public Guid InputChannelId { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
