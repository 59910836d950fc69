// Stands in for the sensor SDK's transforms (RMS, raw pass-through) and the data they output.
using System;
using System.Collections.Generic;
using DelsysAPI.Channels;
using DelsysAPI.Collections;

namespace DelsysAPI.Transforms
{
    public class TransformData
    {
        public TransformData(Guid id, List<double> data)
        {
            Id = id;
            Data = data;
        }

        // The output channel's id.
        public Guid Id { get; }
        public List<double> Data { get; }
    }

    // Output i is computed from input i; AddInputChannel adds both.
    public abstract class Transform
    {
        public abstract string Name { get; }
        public List<SensorChannel> InputChannels { get; } = new List<SensorChannel>();
        public List<OutputChannel> OutputChannels { get; } = new List<OutputChannel>();

        public OutputChannel AddInputChannel(SensorChannel input)
        {
            InputChannels.Add(input);
            OutputChannel output = new OutputChannel(Name + " " + input.Name, OutputRate(input.SampleRate))
            {
                Unit = input.Unit,
                InputChannelId = input.Id
            };
            OutputChannels.Add(output);
            return output;
        }

        public abstract double OutputRate(double inputRate);

        // Called by the pipeline when it starts.
        public abstract void Reset();

        public abstract List<double> Process(int input, double[] samples);
    }

    public class TransformRaw : Transform
    {
        public override string Name
        {
            get { return "Raw"; }
        }

        public override double OutputRate(double inputRate)
        {
            return inputRate;
        }

        public override void Reset()
        {
        }

        public override List<double> Process(int input, double[] samples)
        {
            return new List<double>(samples);
        }
    }

    // Root mean square over a sliding window, one output value every step.
    public class TransformRMS : Transform
    {
        private SampleWindow[] mWindows = new SampleWindow[0];
        private int[] mSinceOutput = new int[0];

        public TransformRMS() : this(0.1, 0.05)
        {
        }

        public TransformRMS(double windowSeconds, double stepSeconds)
        {
            WindowSeconds = windowSeconds;
            StepSeconds = stepSeconds;
        }

        public double WindowSeconds { get; }
        public double StepSeconds { get; }

        public override string Name
        {
            get { return "RMS"; }
        }

        public override double OutputRate(double inputRate)
        {
            return inputRate / StepSamples(inputRate);
        }

        public override void Reset()
        {
            mWindows = new SampleWindow[InputChannels.Count];
            mSinceOutput = new int[InputChannels.Count];
            for (int i = 0; i < mWindows.Length; i++)
            {
                mWindows[i] = new SampleWindow(Math.Max(1, (int)Math.Round(WindowSeconds * InputChannels[i].SampleRate)));
            }
        }

        public override List<double> Process(int input, double[] samples)
        {
            if (mWindows.Length != InputChannels.Count)
            {
                Reset();
            }
            int step = StepSamples(InputChannels[input].SampleRate);
            List<double> result = new List<double>();
            foreach (double sample in samples)
            {
                mWindows[input].Add(sample);
                if (++mSinceOutput[input] >= step)
                {
                    mSinceOutput[input] = 0;
                    result.Add(mWindows[input].Rms());
                }
            }
            return result;
        }

        private int StepSamples(double inputRate)
        {
            return Math.Max(1, (int)Math.Round(StepSeconds * inputRate));
        }
    }
}

namespace DelsysAPI.Collections
{
    // Keeps the last Capacity samples.
    public class SampleWindow
    {
        private readonly double[] mBuffer;
        private int mNext;

        public SampleWindow(int capacity)
        {
            mBuffer = new double[capacity];
        }

        public int Count { get; private set; }

        public void Add(double sample)
        {
            mBuffer[mNext] = sample;
            mNext = (mNext + 1) % mBuffer.Length;
            Count = Math.Min(Count + 1, mBuffer.Length);
        }

        public double Rms()
        {
            if (Count == 0)
            {
                return 0;
            }
            double sum = 0;
            for (int i = 0; i < Count; i++)
            {
                sum += mBuffer[i] * mBuffer[i];
            }
            return Math.Sqrt(sum / Count);
        }
    }
}
