/*
 * Builds display names for the data channels of one sensor's component configuration. Both methods
 * walk the available channels in index order. Each channel adds one name per multiplexed slot,
 * prefixed by its operation type. GetChannelName also appends names for enabled motion outputs.
 * The caller sizes the result through count: slots left over stay null, too few slots throw
 * IndexOutOfRangeException, and an unavailable component returns null.
 */
using System;


using DelsysAPI.Configurations.Component;

namespace NorroVia.Util
{
    public static class AppUtils
    {
        public enum MusclePair { GripSynergy, HandBalance, CoActivation, Customized }

        /// <summary>
        /// Returns one name per multiplexed slot of every available channel, in channel order,
        /// without any motion-sensor names.
        /// </summary>
        public static string[] GetEMGChannelNames(BTCompConfig someconfig, string name, int sensorIndex, int count)
        {
            // This letter is shared across all channels of the sensor and never reset. If channel
            // 0 has multiplex 2 and channel 1 has multiplex 1, they get A and B, then C.
            char channelIndex = 'A';

            // count must be at least the sum of GetChanMultiplex over available channels.
            string[] lst = new string[count];
            int listIndex = 0;


            if (someconfig.IsComponentAvailable())
            {
                for (int i = 0; i < someconfig.NumChannels; i++)
                {
                    if (someconfig.IsChannelAvailable(i))
                    {

                        // Codes 0 to 3 map to EMG, ArithmeticMean, EMG RMS and FFT; any other code
                        // is named RAW.
                        int opType = someconfig.GetChanOperationType(i);
                        string optypeStr;
                        switch (opType)
                        {
                            case 0:
                                optypeStr = "EMG";
                                break;
                            case 1:
                                optypeStr = "ArithmeticMean";
                                break;
                            case 2:
                                optypeStr = "EMG RMS";
                                break;
                            case 3:
                                optypeStr = "FFT";
                                break;
                            default:
                                optypeStr = "RAW";
                                break;

                        }


                        //Channel name format:  "ChannelType + Sensor's Index + base channel index"
                        // or "ChannelType + Sensor's Index"
                        if (name.IndexOf("16", StringComparison.OrdinalIgnoreCase) >= 0 || name.IndexOf("17", StringComparison.OrdinalIgnoreCase) >= 0 || name.IndexOf("20", StringComparison.OrdinalIgnoreCase) >= 0 || name.IndexOf("25", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            // The name is tested by substring, so any name containing 16, 17, 20
                            // or 25 anywhere lands here. For sensorIndex 3, EMG and multiplex 2,
                            // this yields "EMG 3.A" and "EMG 3.B".
                            for (int mp = 0; mp < someconfig.GetChanMultiplex(i); mp++)
                            {
                                lst[listIndex] = optypeStr + " " + sensorIndex.ToString() + "." + channelIndex.ToString();
                                listIndex++;
                                channelIndex++;
                            }
                        }
                        else if (name.IndexOf("23", StringComparison.OrdinalIgnoreCase) >= 0 || name.IndexOf("27", StringComparison.OrdinalIgnoreCase) >= 0 || name.IndexOf("28", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            // Gives the same lettered format as the branch above; the two groups
                            // differ only in the substrings that select them. A name matching both
                            // groups takes the first branch.
                            for (int mp = 0; mp < someconfig.GetChanMultiplex(i); mp++)
                            {
                                lst[listIndex] = optypeStr + " " + sensorIndex.ToString() + "." + channelIndex.ToString();
                                listIndex++;
                                channelIndex++;
                            }
                        }
                        else
                        {
                            // With no letter suffix, every slot of the sensor gets the same
                            // string. Two EMG RMS slots on sensor 3 both read "EMG RMS 3", and the
                            // letter is not advanced.
                            for (int mp = 0; mp < someconfig.GetChanMultiplex(i); mp++)
                            {
                                lst[listIndex] = optypeStr + " " + sensorIndex.ToString();
                                listIndex++;
                            }
                        }
                    }
                }


                return lst;
            }

            // The result array has already been allocated by this point, but it is discarded and
            // null is returned.
            return null;
        }

        /// <summary>
        /// Names the channels exactly as GetEMGChannelNames does, then appends motion names. count
        /// must also cover three slots each for Acc, Gyro and Mag and five for orientation. For
        /// example, one EMG channel with multiplex 1, plus Acc and orientation, needs count 9.
        /// </summary>
        public static string[] GetChannelName(BTCompConfig someconfig, string name, int sensorIndex, int count)
        {
            char channelIndex = 'A';

            string[] lst = new string[count];
            int listIndex = 0;


            if (someconfig.IsComponentAvailable())
            {
                for (int i = 0; i < someconfig.NumChannels; i++)
                {
                    if (someconfig.IsChannelAvailable(i))
                    {

                        int opType = someconfig.GetChanOperationType(i);
                        string optypeStr;
                        switch (opType)
                        {
                            case 0:
                                optypeStr = "EMG";
                                break;
                            case 1:
                                optypeStr = "ArithmeticMean";
                                break;
                            case 2:
                                optypeStr = "EMG RMS";
                                break;
                            case 3:
                                optypeStr = "FFT";
                                break;
                            default:
                                optypeStr = "RAW";
                                break;

                        }


                        //Channel name format:  "ChannelType + Sensor's Index + base channel index"
                        // or "ChannelType + Sensor's Index"
                        if (name.IndexOf("16", StringComparison.OrdinalIgnoreCase) >= 0 || name.IndexOf("17", StringComparison.OrdinalIgnoreCase) >= 0 || name.IndexOf("20", StringComparison.OrdinalIgnoreCase) >= 0 || name.IndexOf("25", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            for (int mp = 0; mp < someconfig.GetChanMultiplex(i); mp++)
                            {
                                lst[listIndex] = optypeStr + " " + sensorIndex.ToString() + "." + channelIndex.ToString();
                                listIndex++;
                                channelIndex++;
                            }
                        }
                        else if (name.IndexOf("23", StringComparison.OrdinalIgnoreCase) >= 0 || name.IndexOf("27", StringComparison.OrdinalIgnoreCase) >= 0 || name.IndexOf("28", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            for (int mp = 0; mp < someconfig.GetChanMultiplex(i); mp++)
                            {
                                lst[listIndex] = optypeStr + " " + sensorIndex.ToString() + "." + channelIndex.ToString();
                                listIndex++;
                                channelIndex++;
                            }
                        }
                        else
                        {
                            for (int mp = 0; mp < someconfig.GetChanMultiplex(i); mp++)
                            {
                                lst[listIndex] = optypeStr + " " + sensorIndex.ToString();
                                listIndex++;
                            }
                        }
                    }
                }


                // Motion names always come after every channel name, in the fixed order Acc, Gyro,
                // Mag, Quat. They depend only on sensorIndex, not on the name or letter.
                if (someconfig.IsAccEnabled)
                {
                    lst[listIndex] = "Acc " + sensorIndex.ToString() + ".X";
                    listIndex++;
                    lst[listIndex] = "Acc " + sensorIndex.ToString() + ".Y";
                    listIndex++;
                    lst[listIndex] = "Acc " + sensorIndex.ToString() + ".Z";
                    listIndex++;
                }

                if (someconfig.IsGyroEnabled)
                {
                    lst[listIndex] = "Gyro " + sensorIndex.ToString() + ".X";
                    listIndex++;
                    lst[listIndex] = "Gyro " + sensorIndex.ToString() + ".Y";
                    listIndex++;
                    lst[listIndex] = "Gyro " + sensorIndex.ToString() + ".Z";
                    listIndex++;
                }

                if (someconfig.IsMagEnabled)
                {
                    lst[listIndex] = "Mag " + sensorIndex.ToString() + ".X";
                    listIndex++;
                    lst[listIndex] = "Mag " + sensorIndex.ToString() + ".Y";
                    listIndex++;
                    lst[listIndex] = "Mag " + sensorIndex.ToString() + ".Z";
                    listIndex++;
                }

                // Orientation takes five slots: the four quaternion parts and an accuracy value.
                if (someconfig.IsOrientationEnabled)
                {
                    lst[listIndex] = "Quat " + sensorIndex.ToString() + ".W";
                    listIndex++;
                    lst[listIndex] = "Quat " + sensorIndex.ToString() + ".X";
                    listIndex++;
                    lst[listIndex] = "Quat " + sensorIndex.ToString() + ".Y";
                    listIndex++;
                    lst[listIndex] = "Quat " + sensorIndex.ToString() + ".Z";
                    listIndex++;
                    lst[listIndex] = "Quat " + sensorIndex.ToString() + ".Accuracy";
                    listIndex++;
                }

                return lst;
            }

            return null;
        }
    }
}
