/*
 * Turns one Shpf recording into summary figures for charts. A constructor opens the file, checks
 * the header against the channel parameter list, and creates a SummaryChannel for each channel
 * whose name matches the group type (in the first constructor, a listed third-party name also
 * qualifies). It then reads every frame and splits its interleaved samples into one point list per
 * file channel. Each selected channel receives its list through LoadData, and then UpdateModel
 * derives the shared axis ranges and the peak and mean totals. All state is set during
 * construction and read back through get-only properties and the two ratio methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Shpf;
using VelleRel.Util;
using Java.Util;


namespace VelleRel.TrignoSummary
{
    public class SummaryModel
    {
        #region Private Fields
        /// <summary>
        /// Holds only the part of the path after its last '/'.
        /// </summary>
        private string _FileName;
        /// <summary>
        /// This field and the range, peak and mean fields below it are set only by UpdateModel when
        /// a non-third-party channel exists; otherwise they keep the float default 0.
        /// </summary>
        private float _Line_Y_Max;
        private float _Line_Y_Min;
        private float _Line_X_Max;
        private float _Line_X_Min;
        private float _BarRangeMax;
        private float _BarRangeMin;
        private float _Peak_Sum;
        private float _Peak_Max;
        private float _Mean_Sum;
        private float _Mean_Max;
        /// <summary>
        /// Parsed from the first channel's StartTime and marked UTC; it becomes DateTime.MinValue
        /// if parsing fails.
        /// </summary>
        private DateTime _StartDateTime;
        private DateTime _EndDateTime;
        /// <summary>
        /// _StartDate and _EndDate are assigned only in the absolute branch of the first
        /// constructor; on every other path they stay null.
        /// </summary>
        private Java.Util.Date _StartDate;
        private Java.Util.Date _EndDate;
        private bool _IsMVC;
        private string _secondaryAxisTitle;
        private TimeRangeType _TimeRangeType;
        #endregion

        #region Public Properties
        /// <summary>
        /// Same text as SecondaryAxisTitle, but recomputed from _IsMVC on every read.
        /// </summary>
        public string _Bar_Title
        {
            get { return _IsMVC ? "EMG RMS(%MVC)" : "EMG RMS(mV)"; }
        }

        public string SecondaryAxisTitle
        {
            get { return _secondaryAxisTitle; }
        }

        public DateTime StartDateTime
        {
            get { return _StartDateTime; }
        }

        public DateTime EndDateTime
        {
            get { return _EndDateTime; }
        }

        public Java.Util.Date StartDate
        {
            get { return _StartDate; }
        }

        public Java.Util.Date EndDate
        {
            get { return _EndDate; }
        }
        public string SessionName
        {
            get { return _FileName; }
        }
        public float Line_Y_Max
        {
            get { return _Line_Y_Max; }
        }
        public float Line_Y_Min
        {
            get { return _Line_Y_Min; }
        }
        public float Line_X_Max
        {
            get { return _Line_X_Max; }
        }
        public float Line_X_Min
        {
            get { return _Line_X_Min; }
        }
        public float Bar_Range_Max
        {
            get { return _BarRangeMax; }
        }
        public float Bar_Range_Min
        {
            get { return _BarRangeMin; }
        }
        public float Peak_Sum
        {
            get { return _Peak_Sum; }
        }
        public float Peak_Max
        {
            get { return _Peak_Max; }
        }
        public float Mean_Sum
        {
            get { return _Mean_Sum; }
        }
        public float Mean_Max
        {
            get { return _Mean_Max; }
        }

        public bool IsReady
        {
            get { return mIsReady; }
        }

        public List<SummaryChannel> ChannelModelList
        {
            get { return _ChannelModelList; }
        }

        public TimeRangeType TimeType
        {
            get { return _TimeRangeType; }
        }
        #endregion

        public readonly string _Peak_EMG_Ratio_Pie_Title = "Peak EMG Ratio";
        public readonly string _Mean_EMG_Ratio_Pie_Title = "Mean EMG Ratio";
        /// <summary>
        /// Holds at most one entry per file channel, because group matching and third-party
        /// matching exclude each other; ChannelIndex links each entry back to its file position.
        /// </summary>
        private List<SummaryChannel> _ChannelModelList = new List<SummaryChannel>();
        /// <summary>
        /// Starts false, and only UpdateModel raises it.
        /// </summary>
        private bool mIsReady = false;
        #region constructor summary from 0 - End
        /// <summary>
        /// Loads the whole recording. gain scales the ranges of group channels and the samples of
        /// channels whose internal name passes the checks below. type decides whether points carry
        /// timestamps (Absolute) or time offsets from the first sample.
        /// </summary>
        public SummaryModel(string filename, bool isMVC, float gain, string grouptype, TimeRangeType type, List<string> ThirdPartyDevicesChannels = null)
        {
            #region final summary: _FileName, _StartDateTime, _StartDate, _ChannelModelList
            // LastIndexOf returns -1 when the path has no '/', so adding 1 keeps the whole name;
            // "logs/run1.shpf" gives "run1.shpf".
            _FileName = filename.Substring(filename.LastIndexOf("/") + 1);
            _IsMVC = isMVC;
            _secondaryAxisTitle = _IsMVC ? "EMG RMS(%MVC)" : "EMG RMS(mV)";
            _ChannelModelList = new List<SummaryChannel>();
            _TimeRangeType = type;
            #endregion

            #region local variable shpt read: fs, file, final summary: _StartDateTime
            using FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
            ShpfFile file = new ShpfFile();
            file.LoadShpfFile(fs);
            ShpfHeader header = file.ReadHeader();
            List<ShpfChannelParameter> paramList = file.ReadParameterList();
            // The file is rejected before any frame is read, because both index arrays below are
            // sized from the header.
            if (header.ChannelNum != paramList.Count)
            {
                throw new Shpf.Exceptions.ShpfException("Shpf file invalid");
            }
            // TryParse leaves DateTime.MinValue on failure instead of throwing; SpecifyKind then
            // labels the value UTC without shifting its clock time.
            DateTime.TryParse(paramList[0].StartTime, out _StartDateTime);
            _StartDateTime = DateTime.SpecifyKind(_StartDateTime, DateTimeKind.Utc);
            #endregion
            // Maps each sample slot in a frame to the file channel that owns it. A channel takes
            // ChannelWidth consecutive slots, so widths 1, 3, 1 give [0, 1, 1, 1, 2]; the widths
            // must not add up to more than SampleNumPerFrame.
            int[] channelIndex = new int[header.SampleNumPerFrame];
            // Counts the samples read so far for each channel; dividing a count by that channel's
            // rate gives the sample's time offset.
            int[] sampleRateCountList = new int[header.ChannelNum];
            int index = 0;
            int i = 0;
            int j = 0;

            // Holds one point list per file channel, selected or not, so position k always belongs
            // to file channel k.
            List<List<SummaryDataPoint>> lineList = new List<List<SummaryDataPoint>>();

            SummaryChannel channelmodel;
            for (i = 0; i < paramList.Count; i++)
            {
                // Case-insensitive substring test on the display Name, so "EMG" selects "Sensor 3
                // EMG".
                if (paramList[i].Name.IndexOf(grouptype, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    channelmodel = new SummaryChannel(i, paramList[i].Name, paramList[i].RangeMin * gain, paramList[i].RangeMax * gain, false, paramList[i].Unit);
                    _ChannelModelList.Add(channelmodel);
                }
                else if (ThirdPartyDevicesChannels != null)
                {
                    // A channel that matches several third-party names is added once, for the first match.
                    foreach (string thirdPartyChannel in ThirdPartyDevicesChannels)
                    {
                        if (paramList[i].Name.IndexOf(thirdPartyChannel, StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            // Third-party ranges are scaled by the channel's own InternalGain
                            // instead of gain, and the flag lets UpdateModel tell these channels
                            // apart.
                            channelmodel = new SummaryChannel(i, paramList[i].Name, paramList[i].RangeMin * paramList[i].InternalGain, paramList[i].RangeMax * paramList[i].InternalGain, true, paramList[i].Unit);
                            _ChannelModelList.Add(channelmodel);
                            break;
                        }
                    }
                }
                // A list is added for every channel, including unselected ones, to keep lineList
                // aligned with paramList.
                List<SummaryDataPoint> list = new List<SummaryDataPoint>();
                lineList.Add(list);

                for (int j1 = 0; j1 < paramList[i].ChannelWidth; j1++)
                {
                    channelIndex[index] = i;
                    index++;
                }
            }


            // Absolute mode stamps each point with StartDateTime plus its offset; the other branch
            // stores the offset itself.
            if (type == TimeRangeType.Absolute)
            {
                for (i = 0; i < file.TotalFrames; i++)
                {
                    // Each frame holds one value per slot; j picks the slot and channelIndex[j]
                    // picks its channel.
                    float[] values = file.ReadDataFrame();

                    for (j = 0; j < values.Length; j++)
                    {
                        string channelname = paramList[channelIndex[j]].InternalName;
                        // gain applies here when the internal name contains Trigno, EMG or RMS in
                        // any case; other channels keep their raw value. Selection above uses
                        // Name, while this test uses InternalName.
                        if (channelname.IndexOf("Trigno", StringComparison.OrdinalIgnoreCase) >= 0 || channelname.IndexOf("EMG", StringComparison.OrdinalIgnoreCase) >= 0 || channelname.IndexOf("RMS", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            lineList[channelIndex[j]].Add(new SummaryDataPoint(_StartDateTime.AddSeconds(sampleRateCountList[channelIndex[j]] / paramList[channelIndex[j]].PerChannelSampleRate), values[j] * gain));
                        }
                        else
                        {
                            lineList[channelIndex[j]].Add(new SummaryDataPoint(_StartDateTime.AddSeconds(sampleRateCountList[channelIndex[j]] / paramList[channelIndex[j]].PerChannelSampleRate), values[j] * 1f));
                        }
                        // The count rises after the point is added, so a channel's first sample
                        // sits at offset 0.
                        sampleRateCountList[channelIndex[j]]++;
                    }
                }


                // The end time comes from channel 0's sample count alone, with a float division:
                // 4000 samples at 2000 per second end 2 seconds after the start.
                _EndDateTime = _StartDateTime.AddSeconds(sampleRateCountList[0] / (float)paramList[channelIndex[0]].PerChannelSampleRate);
                _EndDateTime = DateTime.SpecifyKind(_EndDateTime, DateTimeKind.Utc);
                _StartDate = _StartDateTime.ConvertToCalendar().Time;
                _EndDate = _EndDateTime.ConvertToCalendar().Time;
                // Points of unselected channels are dropped here, and each selected channel gets
                // its list with the full file span as its window.
                for (int k = 0; k < lineList.Count; k++)
                {
                    SummaryChannel channel = _ChannelModelList.Where(t => t.ChannelIndex == k).FirstOrDefault();
                    if (channel != null)
                    {
                        channel.LoadData(lineList[k], _StartDateTime, _EndDateTime, type);
                    }
                }
            }
            else
            {
                for (i = 0; i < file.TotalFrames; i++)
                {
                    float[] values = file.ReadDataFrame();

                    for (j = 0; j < values.Length; j++)
                    {
                        string channelname = paramList[channelIndex[j]].InternalName;
                        // Only the Trigno test applies gain in this branch, so names with EMG or
                        // RMS but without Trigno stay unscaled here, unlike in the absolute
                        // branch.
                        if (channelname.IndexOf("Trigno", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            lineList[channelIndex[j]].Add(new SummaryDataPoint(sampleRateCountList[channelIndex[j]] / paramList[channelIndex[j]].PerChannelSampleRate, values[j] * gain));
                        }
                        else
                        {
                            lineList[channelIndex[j]].Add(new SummaryDataPoint(sampleRateCountList[channelIndex[j]] / paramList[channelIndex[j]].PerChannelSampleRate, values[j] * 1f));
                        }
                        sampleRateCountList[channelIndex[j]]++;
                    }
                }

                // _EndDateTime is still computed here even though the points carry only offsets.
                _EndDateTime = _StartDateTime.AddSeconds(sampleRateCountList[0] / (float)paramList[channelIndex[0]].PerChannelSampleRate);
                _EndDateTime = DateTime.SpecifyKind(_EndDateTime, DateTimeKind.Utc);
                for (int k = 0; k < lineList.Count; k++)
                {
                    SummaryChannel channel = _ChannelModelList.Where(t => t.ChannelIndex == k).FirstOrDefault();
                    if (channel != null)
                    {
                        channel.LoadData(lineList[k], _StartDateTime, _EndDateTime, type);
                    }
                }
            }

            // In both modes the line X axis runs from 0 to the recording length in seconds,
            // derived from channel 0 in the same way as the end time.
            _Line_X_Max = sampleRateCountList[0] / (float)paramList[channelIndex[0]].PerChannelSampleRate;
            _Line_X_Min = 0;
            // UpdateModel reads the channels' peak and mean values, so it must run after every
            // LoadData call.
            UpdateModel();

            fs.Close();
        }
        #endregion
        #region constructor create summary for absolute time range
        //Summary by absolute time range
        public SummaryModel(string filename, bool isMVC, DateTime startdate, DateTime enddate, float gain, string grouptype, TimeRangeType type)
        {
            #region final summary: _FileName, _StartDateTime, _StartDate, _ChannelModelList
            _FileName = filename.Substring(filename.LastIndexOf("/") + 1);
            _IsMVC = isMVC;
            _secondaryAxisTitle = _IsMVC ? "EMG RMS(%MVC)" : "EMG RMS(mV)";
            _ChannelModelList = new List<SummaryChannel>();
            _TimeRangeType = type;
            #endregion

            #region local variable shpt read: fs, file, final summary: _StartDateTime
            using FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
            ShpfFile file = new ShpfFile();
            file.LoadShpfFile(fs);
            ShpfHeader header = file.ReadHeader();
            List<ShpfChannelParameter> paramList = file.ReadParameterList();
            if (header.ChannelNum != paramList.Count)
            {
                throw new Shpf.Exceptions.ShpfException("Shpf file invalid");
            }
            DateTime.TryParse(paramList[0].StartTime, out _StartDateTime);
            _StartDateTime = DateTime.SpecifyKind(_StartDateTime, DateTimeKind.Utc);
            #endregion
            int[] channelIndex = new int[header.SampleNumPerFrame];
            int[] sampleRateCountList = new int[header.ChannelNum];
            int index = 0;
            int i = 0;
            int j = 0;

            List<List<SummaryDataPoint>> lineList = new List<List<SummaryDataPoint>>();

            SummaryChannel channelmodel;
            for (i = 0; i < paramList.Count; i++)
            {
                if (paramList[i].Name.IndexOf(grouptype, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    channelmodel = new SummaryChannel(i, paramList[i].Name, paramList[i].RangeMin * gain, paramList[i].RangeMax * gain, false, null);
                    _ChannelModelList.Add(channelmodel);
                }

                List<SummaryDataPoint> list = new List<SummaryDataPoint>();
                lineList.Add(list);

                for (int j1 = 0; j1 < paramList[i].ChannelWidth; j1++)
                {
                    channelIndex[index] = i;
                    index++;
                }
            }


            for (i = 0; i < file.TotalFrames; i++)
            {
                float[] values = file.ReadDataFrame();

                for (j = 0; j < values.Length; j++)
                {

                    lineList[channelIndex[j]].Add(new SummaryDataPoint(_StartDateTime.AddSeconds(sampleRateCountList[channelIndex[j]] / paramList[channelIndex[j]].PerChannelSampleRate), values[j] * gain));
                    sampleRateCountList[channelIndex[j]]++;                    
                }
            }

            _EndDateTime = _StartDateTime.AddSeconds(sampleRateCountList[0] / (float)paramList[channelIndex[0]].PerChannelSampleRate);

            // clamp the requested range to the range covered by the file
            DateTime loadingStartDateTime, loadingEndDateTime;
            int ss, se;
            ss = DateTime.Compare(startdate, _StartDateTime);
            se = DateTime.Compare(enddate, _EndDateTime);
            // A request for 09:58 to 10:03 over a file spanning 10:00 to 10:05 loads 10:00 to
            // 10:03; a window that lies inside the file is used unchanged.
            loadingStartDateTime = ss < 0 ? _StartDateTime : startdate;
            loadingEndDateTime = se > 0 ? _EndDateTime : enddate;

            for (int k = 0; k < lineList.Count; k++)
            {
                SummaryChannel channel = _ChannelModelList.Where(t => t.ChannelIndex == k).FirstOrDefault();
                if (channel != null)
                {
                    channel.LoadData(lineList[k], loadingStartDateTime, loadingEndDateTime, type);
                }
            }

            _Line_X_Max = sampleRateCountList[0] / (float)paramList[channelIndex[0]].PerChannelSampleRate;
            _Line_X_Min = 0;
            UpdateModel();

            fs.Close();
        }
        #endregion

        /// <summary>
        /// Readiness needs one non-third-party channel, but the maxima and sums then include every
        /// channel, third-party ones too. The Y and bar axes share the largest RangeMax, with a
        /// floor of 0. With peaks 2, 3 and 5, Peak_Sum is 10 and Peak_Max is 5.
        /// </summary>
        private void UpdateModel()
        {
            if (_ChannelModelList != null && _ChannelModelList.Count != 0)
            {
                List<SummaryChannel> temp = _ChannelModelList.Where(x => x.IsThirdPartyChannel == false).ToList();
                // With only third-party channels nothing is set, and mIsReady keeps its false
                // default, because the else below handles only an empty list.
                if (temp.Count != 0)
                {
                    mIsReady = true;

                    //+ Line_Max
                    _Line_Y_Max = (float)_ChannelModelList.Select(t => t.RangeMax).Max();
                    //+ Line_Min
                    _Line_Y_Min = 0;
                    //+ Bar_Max
                    _BarRangeMax = (float)_ChannelModelList.Select(t => t.RangeMax).Max();
                    //+ Bar_Min
                    _BarRangeMin = 0;

                    //peak EMG ratio
                    _Peak_Sum = (float)_ChannelModelList.Select(t => t.PeakValue).Sum();
                    _Peak_Max = (float)_ChannelModelList.Select(t => t.PeakValue).Max();
                    //mean EMG ratio
                    _Mean_Sum = (float)_ChannelModelList.Select(t => t.MeanValue).Sum();
                    _Mean_Max = (float)_ChannelModelList.Select(t => t.MeanValue).Max();
                }

            }
            else
            {
                mIsReady = false;
            }
        }

        /// <summary>
        /// Pairs each channel's name with its raw PeakValue in list order; nothing here divides by
        /// Peak_Sum, so the caller forms any ratio.
        /// </summary>
        public List<SummaryDataPoint> GetPeakEMGRatio()
        {
            List<SummaryDataPoint> result = new List<SummaryDataPoint>();
            foreach (SummaryChannel channel in _ChannelModelList)
            {
                result.Add(new SummaryDataPoint(channel.ChannelName, channel.PeakValue));
            }
            return result;
        }

        /// <summary>
        /// Same as GetPeakEMGRatio but with MeanValue; an empty channel list gives an empty result.
        /// </summary>
        public List<SummaryDataPoint> GetMeanEMGRatio()
        {
            List<SummaryDataPoint> result = new List<SummaryDataPoint>();
            foreach (SummaryChannel channel in _ChannelModelList)
            {
                result.Add(new SummaryDataPoint(channel.ChannelName, channel.MeanValue));
            }
            return result;
        }
    }
}
