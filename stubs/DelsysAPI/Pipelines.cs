// Stands in for the sensor SDK's pipelines: scan, arm with input and output configurations, start, stream, stop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DelsysAPI.Components.TrignoBT;
using DelsysAPI.Configurations;
using DelsysAPI.Configurations.DataSource;
using DelsysAPI.Contracts;
using DelsysAPI.DataCollector;
using DelsysAPI.Devices;
using DelsysAPI.Events;
using DelsysAPI.Transforms;
using DelsysAPI.Utils;

namespace DelsysAPI.Pipelines
{
    /// <summary>
    /// Takes each pipeline through scan, input and output configuration, arming and start, with
    /// every state change made under one lock. Once started, a Collector thread computes simulated
    /// samples for the transforms' input channels and raises TransformDataReady for each packet,
    /// unlike the SDK, whose data come from the sensors through the base station.
    /// </summary>
    public class PipelineController
    {
        public static PipelineController Instance { get; } = new PipelineController();

        public List<Pipeline> PipelineIds { get; } = new List<Pipeline>();

        public Pipeline AddPipeline(TrignoBaseStation station)
        {
            Pipeline pipeline = new Pipeline(station);
            PipelineIds.Add(pipeline);
            return pipeline;
        }
    }

    public class Pipeline
    {
        public enum ProcessState
        {
            Off = 0,
            Connected = 1,
            Armed = 2,
            ARMED = 2,
            Running = 3,
            Run = 3,
            RUNNING = 3,
            Streaming = 3
        }

        private readonly object mLock = new object();
        private readonly TrignoBtManager mManager;
        private Collector mCollector;
        private int mScanning;

        public Pipeline(TrignoBaseStation station)
        {
            Station = station;
            mManager = new TrignoBtManager(station, this);
        }

        // Raised on the collector thread.
        public event EventHandler<TransformDataReadyEventArgs> TransformDataReady;

        public TrignoBaseStation Station { get; }
        public ITrignoBtManager TrignoBtManager
        {
            get { return mManager; }
        }
        public ProcessState CurrentState { get; private set; } = ProcessState.Off;
        // Seconds of streaming before the pipeline stops by itself.
        public double RunTime { get; set; } = double.MaxValue;
        public BTDsConfig InputConfiguration { get; private set; }
        public OutputConfig OutputConfiguration { get; private set; }

        // Finds the base station's sensors on a worker thread (ComponentAdded per sensor, then ComponentScanComplete).
        public Task<bool> Scan()
        {
            if (CurrentState == ProcessState.Running || Interlocked.Exchange(ref mScanning, 1) == 1)
            {
                return Task.FromResult(false);
            }
            lock (mLock)
            {
                InputConfiguration = null;
                OutputConfiguration = null;
                CurrentState = ProcessState.Off;
            }
            return Task.Run(async () =>
            {
                try
                {
                    return await mManager.ScanAsync().ConfigureAwait(false);
                }
                finally
                {
                    Interlocked.Exchange(ref mScanning, 0);
                }
            });
        }

        internal void ScanFinished(int count)
        {
            lock (mLock)
            {
                CurrentState = count > 0 ? ProcessState.Connected : ProcessState.Off;
            }
        }

        // Completes before it returns.
        public Task<bool> DisarmPipeline()
        {
            StopCollector();
            lock (mLock)
            {
                InputConfiguration = null;
                OutputConfiguration = null;
                CurrentState = mManager.Count > 0 ? ProcessState.Connected : ProcessState.Off;
            }
            return Task.FromResult(true);
        }

        public bool ApplyInputConfigurations(BTDsConfig config)
        {
            lock (mLock)
            {
                if (config == null || CurrentState == ProcessState.Running)
                {
                    return false;
                }
                InputConfiguration = config;
                OutputConfiguration = null;
                CurrentState = mManager.Count > 0 ? ProcessState.Connected : ProcessState.Off;
                return true;
            }
        }

        // Arms when every transform's inputs are channels of selected sensors' current modes, paired one to one with outputs.
        public bool ApplyOutputConfigurations(OutputConfig config)
        {
            lock (mLock)
            {
                if (config == null || InputConfiguration == null || CurrentState == ProcessState.Running)
                {
                    return false;
                }
                HashSet<Guid> available = new HashSet<Guid>(mManager.Components
                    .Where(c => c.State == SelectionState.Selected)
                    .SelectMany(c => c.BtChannels.Concat(c.ImuChannels))
                    .Select(ch => ch.Id));
                foreach (Transform transform in config.Transforms)
                {
                    if (transform.InputChannels.Count != transform.OutputChannels.Count
                        || transform.InputChannels.Any(ch => ch == null || !available.Contains(ch.Id)))
                    {
                        return false;
                    }
                }
                OutputConfiguration = config;
                CurrentState = ProcessState.Armed;
                return true;
            }
        }

        public Task<bool> Start()
        {
            Collector collector;
            lock (mLock)
            {
                if (CurrentState != ProcessState.Armed)
                {
                    return Task.FromResult(false);
                }
                foreach (Transform transform in OutputConfiguration.Transforms)
                {
                    transform.Reset();
                }
                collector = new Collector(OutputConfiguration.Transforms, Station.Settings.PacketMilliseconds, RunTime,
                    data => Raise(TransformDataReady, new TransformDataReadyEventArgs(data)), RunTimeReached);
                mCollector = collector;
                CurrentState = ProcessState.Running;
            }
            collector.Start();
            return Task.FromResult(true);
        }

        public Task<bool> Stop()
        {
            return Task.FromResult(StopCollector());
        }

        private bool StopCollector()
        {
            Collector collector;
            lock (mLock)
            {
                collector = mCollector;
                if (collector == null)
                {
                    return false;
                }
                mCollector = null;
                CurrentState = ProcessState.Armed;
            }
            collector.Stop();
            return true;
        }

        private void RunTimeReached(Collector collector)
        {
            lock (mLock)
            {
                if (mCollector != collector)
                {
                    return;
                }
                mCollector = null;
                CurrentState = ProcessState.Armed;
            }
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
