/*
 * Describes one data channel of a Trigno sensor: its own and its parent sensor's Guid and name,
 * sample rate, index, samples per frame, type, unit, range and gain. The constructor fixes all of
 * these, and they are exposed read-only. Only FrameInterval and the two index counters are
 * writable afterwards, and the constructor sets both counters to zero. The unit enum is converted
 * to display text through UnitStrings.
 */
using DelsysAPI.Utils;
using NorroVia.TrignoGlobal;
using System;

namespace NorroVia.TrignoSensor {
    public class TrignoChannel {
        private Guid mChannelGuid;
        private string mChannelName;

        private Guid mParentGuid;
        private string mParentName;

        private double mFrequency;
        private int mChannelIndex;
        private TrignoChannelTypes mChannelType;
        private int mSamplePerFrame;
        private string mUnit;
        private double mGain;
        private double mMinValue;
        private double mMaxValue;
        /// <summary>
        /// Indexed by the integer value of the Units enum in the constructor, so its order must
        /// match that enum. The array has 10 entries, so a value of 10 or more throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static string[] UnitStrings = { "V", 
            "G", "uT", "dps", "degrees", 
            "Quaternion", "QuaternionAccuracy", "Orientation","OrientationAccuracy", "Hz" };

        /// <summary>
        /// Eleven labels, indices 0 to 10. The constructor stores the channel type as the enum
        /// itself and does not read this array.
        /// </summary>
        public static string[] TypeStrings = { "EMG", "ANALOG", "EMG RMS",
            "ArithmeticMean", "MedianFrequency", "ACC", "GYRO","MAG", "ORIENTATION", "ACCURACY", "Debug"};


        /// <summary>
        /// A public field that the constructor leaves at 0.
        /// </summary>
        public double FrameInterval;

        public TrignoChannel(
            Guid channelGuid, string channelName, Guid parentGuid, string parentName,
            int index, double freq, int samplePerFrame, TrignoChannelTypes type,
            Units unit, double min, double max, double gain) {
            mChannelGuid = channelGuid;
            mChannelName = channelName;

            mParentGuid = parentGuid;
            mParentName = parentName;

            mChannelIndex = index;
            mFrequency = freq;
            mSamplePerFrame = samplePerFrame;

            mChannelType = type;

            // For example, a Units value whose integer is 2 gives "uT".
            mUnit = TrignoChannel.UnitStrings[Convert.ToInt32(unit)];
            mMinValue = min;
            mMaxValue = max;
            mGain = gain;

            DataIndexCounter = 0;
            DropDataIndexCounter = 0;
      
        }

        public double MinValue {
            get {
                return mMinValue;
            }
        }

        public double MaxValue {
            get {
                return mMaxValue;
            }
        }

        public Guid ParentGuid {
            get {
                return mParentGuid;
            }
        }

        public Guid ChannelGuid {
            get {
                return mChannelGuid;
            }
        }

        public string ParentName {
            get {
                return mParentName;
            }
        }

        public string ChannelName {
            get {
                return mChannelName;
            }
        }

        public double Frequency {
            get {
                return mFrequency;
            }
        }

        public int ChannelIndex {
            get {
                return mChannelIndex;
            }
        }

        public string Unit {
            get {
                return mUnit;
            }
        }

        public double Gain {
            get {
                return mGain;
            }
        }

        /// <summary>
        /// Both counters start at 0 in the constructor; nothing in this class changes them
        /// afterwards.
        /// </summary>
        public int DataIndexCounter { get; set; }
        public int DropDataIndexCounter { get; set; }

        public TrignoChannelTypes Type {
            get {
                return mChannelType;
            }
        }

        public int SamplesPerFrame {
            get {
                return mSamplePerFrame;
            }
        }
    }
}
