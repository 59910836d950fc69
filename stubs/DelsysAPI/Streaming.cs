// Stands in for the base station's data stream: simulated samples computed from time, collected on a background thread.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using DelsysAPI.Channels;
using DelsysAPI.Configurations.Sensor;
using DelsysAPI.Transforms;
using DelsysAPI.Utils;

namespace DelsysAPI.Streams
{
    // Sample n of a channel is a pure function of n / SampleRate and the channel id.
    public class SignalGenerator
    {
        /// <summary>
        /// Computes each channel's samples from the sample time and a seed taken from the channel
        /// id, unlike the SDK, which streams values measured by the sensors. Collector then runs
        /// these samples through the transforms on a timed background thread.
        /// </summary>
        private readonly SensorChannel mChannel;
        private readonly SignalDefinition mSignal;
        private readonly ulong mSeed;
        private readonly double[] mPhases;

        public SignalGenerator(SensorChannel channel, SignalDefinition signal)
        {
            mChannel = channel;
            mSignal = signal ?? new SignalDefinition();
            mSeed = BitConverter.ToUInt64(channel.Id.ToByteArray(), 0);
            double[] freqs = mSignal.Frequencies ?? new double[0];
            mPhases = new double[freqs.Length];
            for (int i = 0; i < freqs.Length; i++)
            {
                mPhases[i] = 2 * Math.PI * Uniform((ulong)i + 0x5bd1e995UL);
            }
        }

        public double[] Generate(long first, int count)
        {
            double[] samples = new double[count];
            for (int i = 0; i < count; i++)
            {
                samples[i] = Sample(first + i);
            }
            return samples;
        }

        public double Sample(long n)
        {
            double t = n / mChannel.SampleRate;
            int axis = "XYZ".IndexOf(mChannel.Name[mChannel.Name.Length - 1]);
            switch (mChannel.Unit)
            {
                case Units.G:
                    return (axis == 2 ? 1.0 : 0.0) + 0.05 * Math.Sin(2 * Math.PI * 0.5 * t + axis) + 0.005 * Gauss(n);
                case Units.dps:
                    return 20 * Math.Sin(2 * Math.PI * 0.5 * t + axis) + 0.5 * Gauss(n);
                case Units.uT:
                    return 40 * Math.Cos(2 * Math.PI * 0.1 * t + axis) + 0.2 * Gauss(n);
                default:
                    return Emg(t) + mSignal.Noise * Gauss(n);
            }
        }

        // Sum of sines whose RMS is Amplitude at full activation, under a slow contraction envelope (0.2..1).
        private double Emg(double t)
        {
            double[] freqs = mSignal.Frequencies ?? new double[0];
            if (freqs.Length == 0)
            {
                return 0;
            }
            double sum = 0;
            for (int i = 0; i < freqs.Length; i++)
            {
                sum += Math.Sin(2 * Math.PI * freqs[i] * t + mPhases[i]);
            }
            double period = mSignal.BurstSeconds > 0 ? mSignal.BurstSeconds : 4;
            double envelope = 0.2 + 0.8 * (0.5 - 0.5 * Math.Cos(2 * Math.PI * t / period));
            return envelope * mSignal.Amplitude * sum * Math.Sqrt(2.0 / freqs.Length);
        }

        private double Gauss(long n)
        {
            double u1 = Math.Max(Uniform((ulong)n * 2 + 1), 1e-12);
            double u2 = Uniform((ulong)n * 2 + 2);
            return Math.Sqrt(-2 * Math.Log(u1)) * Math.Cos(2 * Math.PI * u2);
        }

        // splitmix64 of seed and key, in [0, 1).
        private double Uniform(ulong key)
        {
            ulong z = mSeed + key * 0x9E3779B97F4A7C15UL;
            z = (z ^ (z >> 30)) * 0xBF58476D1CE4E5B9UL;
            z = (z ^ (z >> 27)) * 0x94D049BB133111EBUL;
            z ^= z >> 31;
            return (z >> 11) * (1.0 / (1UL << 53));
        }
    }
}

namespace DelsysAPI.DataCollector
{
    // One background thread: every packet interval it generates the samples due since the start for each
    // input channel, runs the transforms and hands the outputs on.
    public class Collector
    {
        private readonly List<Transform> mTransforms;
        private readonly Dictionary<Guid, Streams.SignalGenerator> mGenerators = new Dictionary<Guid, Streams.SignalGenerator>();
        private readonly Dictionary<Guid, SensorChannel> mChannels = new Dictionary<Guid, SensorChannel>();
        private readonly int mPacketMilliseconds;
        private readonly double mRunTime;
        private readonly Action<TransformData[]> mOnData;
        private readonly Action<Collector> mOnRunTimeReached;
        private Thread mThread;
        private volatile bool mStopRequested;

        public Collector(IEnumerable<Transform> transforms, int packetMilliseconds, double runTime,
            Action<TransformData[]> onData, Action<Collector> onRunTimeReached)
        {
            mTransforms = transforms.ToList();
            foreach (SensorChannel channel in mTransforms.SelectMany(t => t.InputChannels))
            {
                if (!mChannels.ContainsKey(channel.Id))
                {
                    mChannels[channel.Id] = channel;
                    mGenerators[channel.Id] = new Streams.SignalGenerator(channel, channel.Owner.Definition.Signal);
                }
            }
            mPacketMilliseconds = Math.Max(5, packetMilliseconds);
            mRunTime = runTime;
            mOnData = onData;
            mOnRunTimeReached = onRunTimeReached;
        }

        public void Start()
        {
            mThread = new Thread(Run) { IsBackground = true, Name = "DelsysAPI data collector" };
            mThread.Start();
        }

        // Waits for the thread, unless called from it (a data handler).
        public void Stop()
        {
            mStopRequested = true;
            if (mThread != null && Thread.CurrentThread != mThread)
            {
                mThread.Join();
            }
        }

        private void Run()
        {
            Stopwatch clock = Stopwatch.StartNew();
            Dictionary<Guid, long> sent = mChannels.Keys.ToDictionary(id => id, id => 0L);
            while (!mStopRequested)
            {
                Thread.Sleep(mPacketMilliseconds);
                if (mStopRequested)
                {
                    break;
                }
                double t = clock.Elapsed.TotalSeconds;
                bool end = t >= mRunTime;
                t = Math.Min(t, mRunTime);

                Dictionary<Guid, double[]> raw = new Dictionary<Guid, double[]>();
                foreach (SensorChannel channel in mChannels.Values)
                {
                    long due = (long)(t * channel.SampleRate);
                    long first = sent[channel.Id];
                    sent[channel.Id] = due;
                    // A lost or disconnected sensor sends nothing.
                    if (channel.Owner.State == SelectionState.Selected && due > first)
                    {
                        raw[channel.Id] = mGenerators[channel.Id].Generate(first, (int)(due - first));
                    }
                }

                List<TransformData> packet = new List<TransformData>();
                foreach (Transform transform in mTransforms)
                {
                    for (int i = 0; i < transform.InputChannels.Count; i++)
                    {
                        if (raw.TryGetValue(transform.InputChannels[i].Id, out double[] samples))
                        {
                            List<double> output = transform.Process(i, samples);
                            if (output.Count > 0)
                            {
                                packet.Add(new TransformData(transform.OutputChannels[i].Id, output));
                            }
                        }
                    }
                }
                if (packet.Count > 0)
                {
                    try
                    {
                        mOnData(packet.ToArray());
                    }
                    catch (Exception ex)
                    {
                        Console.Error.WriteLine("DelsysAPI: a data handler threw: " + ex);
                    }
                }
                if (end)
                {
                    mOnRunTimeReached(this);
                    break;
                }
            }
        }
    }
}
