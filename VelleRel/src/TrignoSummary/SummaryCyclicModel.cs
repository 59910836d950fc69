/*
 * Opens a recorded multi-channel data file and turns each parameter's samples into its own list of
 * timestamped points. It then hands chosen source and reference pairs to cyclic summary channels.
 * The three constructors share the reading code and differ only in how pairs are chosen: by group
 * substrings on adjacent parameters, by a trigger map, or by a trigger filter. Each channel scans
 * its reference signal for sign changes to cut the source into cycles. Every cycle is placed on a
 * normalized x axis, folded into a running per-index average, and queued with its time range for
 * plotting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MathNet.Numerics.Statistics;

namespace VelleRel.TrignoSummary
{
    /// <summary>
    /// The constructor builds the whole channel list. IsReady becomes true only when a constructor
    /// runs to its last line.
    /// </summary>
    public class SummaryCyclicModel
    {
        private string _FileName;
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
        private DateTime _StartDateTime;
        private DateTime _EndDateTime;
        private bool _IsMVC;
        /// <summary>
        /// Each entry pairs one source with one reference. Its SourceID and RefID are indexes into
        /// both paramlist and backupList, which share the same order.
        /// </summary>
        private List<SummaryCyclicChannel> _ChannelModelList = new List<SummaryCyclicChannel>();
        public readonly string _Peak_EMG_Ratio_Pie_Title = "Peak EMG Ratio";
        public readonly string _Mean_EMG_Ratio_Pie_Title = "Mean EMG Ratio";

        /// <summary>
        /// _IsMVC is set from a parameter only by the group-based constructor; the other two set it
        /// to false, so their bar title always uses mV.
        /// </summary>
        public string _Bar_Title { get { return _IsMVC ? "EMG RMS(%MVC)" : "EMG RMS(mV)"; } }

        /// <summary>
        /// Early returns in a constructor leave this false, so callers can tell an incomplete build
        /// from a finished one.
        /// </summary>
        bool mIsReady = false;



        /// <summary>
        /// Pairs a parameter whose Name contains sourcegroup with the parameter right after it,
        /// when that one's Name contains refgroup (both checks ignore case). For example, names
        /// "EMG 1" then "Trigger 1", with groups "EMG" and "Trigger", give a channel with source 0
        /// and reference 1. The same gain is passed to every channel.
        /// </summary>
        public SummaryCyclicModel(string filename, bool isMVC, float gain, string sourcegroup, string refgroup)
        {
            // Keeps only the text after the last '/'. With no '/', LastIndexOf gives -1, plus 1 is
            // 0, so the whole string is kept.
            _FileName = filename.Substring(filename.LastIndexOf("/") + 1);
            _IsMVC = isMVC;
            _ChannelModelList = new List<SummaryCyclicChannel>();

            using FileStream fstream = new FileStream(filename, FileMode.Open, FileAccess.Read);
            Shpf.ShpfFile shpf = new Shpf.ShpfFile();
            shpf.LoadShpfFile(fstream);
            Shpf.ShpfHeader header = shpf.ReadHeader();
            var paramlist = shpf.ReadParameterList();
            // row_count and backupList are indexed by parameter, and both rely on one parameter
            // per header channel, so a mismatch stops the build here.
            if (!(header.ChannelNum == paramlist.Count)) throw new Shpf.Exceptions.ShpfException("Shpf file invalid");


            // If parsing fails, TryParse sets the out value to default(DateTime), i.e.
            // DateTime.MinValue. SpecifyKind then changes only the Kind, not the ticks.
            DateTime.TryParse(paramlist[0].StartTime, out _StartDateTime);
            _StartDateTime = DateTime.SpecifyKind(_StartDateTime, DateTimeKind.Utc);

            // Maps each value position in a frame to its parameter index. Parameters of widths 1
            // and 3 give [0,1,1,1], so the array length must equal the sum of widths.
            int[] channelIndex = new int[header.SampleNumPerFrame];
            // Counts how many samples each parameter has received so far; the count sets each new
            // point's time offset.
            int[] row_count = new int[header.ChannelNum];
            int cnt = 0;

            // Holds one point list per parameter, in parameter order. Every later lookup by
            // SourceID or RefID depends on that order.
            List<List<SummaryDataPoint>> backupList = new List<List<SummaryDataPoint>>();

            for (int i = 0; i < paramlist.Count; i++)
            {
                if (paramlist[i].Name.IndexOf(sourcegroup, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    if (i + 1 < paramlist.Count && paramlist[i + 1].Name.IndexOf(refgroup, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        string lb = GetAxisLabel(paramlist[i].InternalName);
                        // The arguments 0 and 1 set the normalized range that ProcessData spreads
                        // each cycle across.
                        SummaryCyclicOnOffChannel tg = new SummaryCyclicOnOffChannel(Guid.NewGuid(), i, i + 1, paramlist[i].PerChannelSampleRate, paramlist[i + 1].PerChannelSampleRate,
                            paramlist[i].Name, (float)paramlist[i].RangeMin, (float)paramlist[i].RangeMax, 0, 1, gain, lb);
                        _ChannelModelList.Add(tg);
                    }
                    else
                    {
                        mIsReady = false;
                    }
                }

                // A list is added for every parameter, paired or not, so that list index i always
                // matches paramlist index i.
                var tmp = new List<SummaryDataPoint>();
                backupList.Add(tmp);
                for (int j = 0; j < paramlist[i].ChannelWidth; j++)
                {
                    channelIndex[cnt] = i;
                    cnt++;
                }
            }

            //读取每一个channel 数据
            for (int i = 0; i < shpf.TotalFrames; i++)
            {
                // Each frame interleaves the values of all parameters; channelIndex routes each
                // position to its parameter's list.
                float[] tmpdata = shpf.ReadDataFrame();
                for (int cc = 0; cc < tmpdata.Length; cc++)
                {
                    // Integer division when PerChannelSampleRate is an integer type: the offset
                    // becomes whole seconds, so samples within one second share a timestamp. The
                    // end time below casts to float to avoid this.
                    backupList[channelIndex[cc]].Add(new SummaryDataPoint(_StartDateTime.AddSeconds(row_count[channelIndex[cc]] / paramlist[channelIndex[cc]].PerChannelSampleRate), tmpdata[cc]));
                    row_count[channelIndex[cc]]++;
                }
            }
            // Takes the recording length from the first parameter's sample count and rate, using
            // float division. For example, 2000 samples at 1000 Hz end 2 s after the start.
            _EndDateTime = _StartDateTime.AddSeconds(row_count[0] / (float)paramlist[channelIndex[0]].PerChannelSampleRate);
            _EndDateTime = DateTime.SpecifyKind(_EndDateTime, DateTimeKind.Utc);
            // Each channel gets the full point lists of its source and reference; ReadData itself
            // keeps only the points between the start and end times.
            for (int index = 0; index < _ChannelModelList.Count; index++)
            {
                var source = backupList[_ChannelModelList[index].SourceID];
                var reference = backupList[_ChannelModelList[index].RefID];
                _ChannelModelList[index].ReadData(source, reference, _StartDateTime, _EndDateTime);
            }

            // The line chart's x axis runs from 0 to the recording length in seconds, using the
            // same ratio as the end time.
            _Line_X_Max = (float)row_count[0] / (float)paramlist[channelIndex[0]].PerChannelSampleRate;
            _Line_X_Min = 0;


            UpdateModel();

            // Closes the stream before the using declaration disposes it at the end of the scope.
            fstream.Close();
            mIsReady = true;
        }

        /// <summary>
        /// For each trigger map entry, finds the source parameter and the trigger parameter and
        /// builds an on/off or onset channel according to SummaryType. Unlike the group-based
        /// constructor, all channels exist before the per-parameter lists are built.
        /// </summary>
        public SummaryCyclicModel(string filename, VelleRel.TrignoTrigger.TriggerManager tm)
        {
            _FileName = filename.Substring(filename.LastIndexOf("/") + 1);
            _IsMVC = false;
            _ChannelModelList = new List<SummaryCyclicChannel>();

            using FileStream fstream = new FileStream(filename, FileMode.Open, FileAccess.Read);
            Shpf.ShpfFile shpf = new Shpf.ShpfFile();
            shpf.LoadShpfFile(fstream);
            Shpf.ShpfHeader header = shpf.ReadHeader();
            var paramlist = shpf.ReadParameterList();
            if (!(header.ChannelNum == paramlist.Count)) throw new Shpf.Exceptions.ShpfException("Shpf file invalid");


            DateTime.TryParse(paramlist[0].StartTime, out _StartDateTime);
            _StartDateTime = DateTime.SpecifyKind(_StartDateTime, DateTimeKind.Utc);

            int[] channelIndex = new int[header.SampleNumPerFrame];
            int[] row_count = new int[header.ChannelNum];
            int cnt = 0;

            List<List<SummaryDataPoint>> backupList = new List<List<SummaryDataPoint>>();

            foreach (var item in tm.TriggerMap)
            {
                // A source must have SystemChannelNumber equal to SourceIndex, an InternalName
                // containing the description of the source channel type, and an InternalName
                // containing "Raw".
                IEnumerable<Shpf.ShpfChannelParameter> sourceChannel =
                    paramlist.Where(k => k.SystemChannelNumber == item.SourceIndex &&
                    k.InternalName.IndexOf(Util.StringUtils.GetDescription(item.SourceChannelType), StringComparison.OrdinalIgnoreCase) >= 0 &&
                    k.InternalName.IndexOf("Raw", StringComparison.OrdinalIgnoreCase) >= 0);
                IEnumerable<Shpf.ShpfChannelParameter> triggerChannel =
                    paramlist.Where(k => k.SystemChannelNumber == item.TriggerIndex &&
                    k.Name.IndexOf("Trigger", StringComparison.OrdinalIgnoreCase) >= 0);
                // No match or several matches on either side throws, so each map entry yields
                // exactly one source and one trigger.
                if (sourceChannel == null || sourceChannel.Count() != 1 || triggerChannel == null || triggerChannel.Count() != 1) throw new Exception("Not supported data file");
                // The positions in paramlist become the channel's SourceID and RefID.
                int s = paramlist.IndexOf(sourceChannel.First());
                int t = paramlist.IndexOf(triggerChannel.First());

                string lb = GetAxisLabel(paramlist[s].Name);
                // A source whose name contains "rms" has its values multiplied by 1000 in
                // ReadData; all other sources keep a gain of 1.
                float gain = (paramlist[s].Name.IndexOf("rms", StringComparison.OrdinalIgnoreCase) >= 0) ? 1000f : 1f;
                switch (tm.SummaryType)
                {
                    case TrignoTrigger.CyclicSummaryType.OnOffCycle:
                        SummaryCyclicOnOffChannel tg = new SummaryCyclicOnOffChannel(Guid.NewGuid(), s, t, paramlist[s].PerChannelSampleRate, paramlist[t].PerChannelSampleRate,
                            paramlist[s].Name, (float)paramlist[s].RangeMin, (float)paramlist[s].RangeMax, 0, 1, gain, lb);
                        _ChannelModelList.Add(tg);
                        break;
                    case TrignoTrigger.CyclicSummaryType.OnSetCycle:
                        // The value 30 is the fixed number of points that each onset cycle is
                        // resampled to.
                        SummaryCyclicOnsetChannel tg2 = new SummaryCyclicOnsetChannel(Guid.NewGuid(), s, t, paramlist[s].PerChannelSampleRate, paramlist[t].PerChannelSampleRate,
                            paramlist[s].Name, (float)paramlist[s].RangeMin, (float)paramlist[s].RangeMax, 0, 1, gain, 30, lb);
                        _ChannelModelList.Add(tg2);
                        break;
                    // Any other summary type returns before any data is read. Channels added for
                    // earlier map entries stay in the list, and IsReady stays false.
                    default:
                        mIsReady = false;
                        fstream.Close();
                        return;
                }
            }
            for (int i = 0; i < paramlist.Count; i++)
            {
                var tmp = new List<SummaryDataPoint>();
                backupList.Add(tmp);
                for (int j = 0; j < paramlist[i].ChannelWidth; j++)
                {
                    channelIndex[cnt] = i;
                    cnt++;
                }
            }

            //读取每一个channel 数据
            for (int i = 0; i < shpf.TotalFrames; i++)
            {
                float[] tmpdata = shpf.ReadDataFrame();
                for (int cc = 0; cc < tmpdata.Length; cc++)
                {
                    backupList[channelIndex[cc]].Add(new SummaryDataPoint(_StartDateTime.AddSeconds(row_count[channelIndex[cc]] / paramlist[channelIndex[cc]].PerChannelSampleRate), tmpdata[cc]));
                    row_count[channelIndex[cc]]++;
                }
            }
            _EndDateTime = _StartDateTime.AddSeconds(row_count[0] / (float)paramlist[channelIndex[0]].PerChannelSampleRate);
            _EndDateTime = DateTime.SpecifyKind(_EndDateTime, DateTimeKind.Utc);
            for (int index = 0; index < _ChannelModelList.Count; index++)
            {
                var source = backupList[_ChannelModelList[index].SourceID];
                var reference = backupList[_ChannelModelList[index].RefID];
                _ChannelModelList[index].ReadData(source, reference, _StartDateTime, _EndDateTime);
            }

            _Line_X_Max = (float)row_count[0] / (float)paramlist[channelIndex[0]].PerChannelSampleRate;
            _Line_X_Min = 0;


            UpdateModel();

            fstream.Close();
            mIsReady = true;
        }

        /// <summary>
        /// Requires exactly one parameter whose InternalName passes
        /// StringUtils.SubStringExistInList against triggerFilter; otherwise it returns early with
        /// an empty channel list and IsReady false. Every parameter whose InternalName lacks
        /// "threshold" becomes an onset source paired with that trigger, each with a 30-point
        /// window.
        /// </summary>
        public SummaryCyclicModel(string filename, List<string> triggerFilter)
        {
            _FileName = filename.Substring(filename.LastIndexOf("/") + 1);
            _IsMVC = false;
            _ChannelModelList = new List<SummaryCyclicChannel>();

            using FileStream fstream = new FileStream(filename, FileMode.Open, FileAccess.Read);
            Shpf.ShpfFile shpf = new Shpf.ShpfFile();
            shpf.LoadShpfFile(fstream);
            Shpf.ShpfHeader header = shpf.ReadHeader();
            var paramlist = shpf.ReadParameterList();
            if (!(header.ChannelNum == paramlist.Count)) throw new Shpf.Exceptions.ShpfException("Shpf file invalid");


            DateTime.TryParse(paramlist[0].StartTime, out _StartDateTime);
            _StartDateTime = DateTime.SpecifyKind(_StartDateTime, DateTimeKind.Utc);

            int[] channelIndex = new int[header.SampleNumPerFrame];
            int[] row_count = new int[header.ChannelNum];
            int cnt = 0;

            List<List<SummaryDataPoint>> backupList = new List<List<SummaryDataPoint>>();

            // The trigger parameter is also kept as a source here, unless its own internal name
            // contains "threshold".
            List<Shpf.ShpfChannelParameter> sourceChannel = paramlist.Where(k => k.InternalName.IndexOf("threshold", StringComparison.OrdinalIgnoreCase) < 0).ToList();
            List<Shpf.ShpfChannelParameter> triggerChannel = paramlist.Where(k => VelleRel.Util.StringUtils.SubStringExistInList(k.InternalName, triggerFilter)).ToList();

            if (triggerChannel.Count != 1)
            {
                fstream.Close();
                return;
            }
            Shpf.ShpfChannelParameter chtrig = triggerChannel.First();
            for (int i = 0; i < sourceChannel.Count; i++)
            {
                int s = paramlist.IndexOf(sourceChannel[i]);
                // The trigger index is the same on every pass, so all channels share one reference
                // list.
                int t = paramlist.IndexOf(chtrig);

                string lb = GetAxisLabel(paramlist[s].Name);
                float gain = (paramlist[s].Name.IndexOf("rms", StringComparison.OrdinalIgnoreCase) >= 0) ? 1000f : 1f;

                SummaryCyclicOnsetChannel tg2 = new SummaryCyclicOnsetChannel(Guid.NewGuid(), s, t, paramlist[s].PerChannelSampleRate, paramlist[t].PerChannelSampleRate,
                    paramlist[s].Name, (float)paramlist[s].RangeMin, (float)paramlist[s].RangeMax, 0, 1, gain, 30, lb);
                _ChannelModelList.Add(tg2);
            }
            for (int i = 0; i < paramlist.Count; i++)
            {
                var tmp = new List<SummaryDataPoint>();
                backupList.Add(tmp);
                for (int j = 0; j < paramlist[i].ChannelWidth; j++)
                {
                    channelIndex[cnt] = i;
                    cnt++;
                }
            }

            //读取每一个channel 数据
            for (int i = 0; i < shpf.TotalFrames; i++)
            {
                float[] tmpdata = shpf.ReadDataFrame();
                for (int cc = 0; cc < tmpdata.Length; cc++)
                {
                    backupList[channelIndex[cc]].Add(new SummaryDataPoint(_StartDateTime.AddSeconds(row_count[channelIndex[cc]] / paramlist[channelIndex[cc]].PerChannelSampleRate), tmpdata[cc]));
                    row_count[channelIndex[cc]]++;
                }
            }
            _EndDateTime = _StartDateTime.AddSeconds(row_count[0] / (float)paramlist[channelIndex[0]].PerChannelSampleRate);
            _EndDateTime = DateTime.SpecifyKind(_EndDateTime, DateTimeKind.Utc);
            for (int index = 0; index < _ChannelModelList.Count; index++)
            {
                var source = backupList[_ChannelModelList[index].SourceID];
                var reference = backupList[_ChannelModelList[index].RefID];
                _ChannelModelList[index].ReadData(source, reference, _StartDateTime, _EndDateTime);
            }

            _Line_X_Max = (float)row_count[0] / (float)paramlist[channelIndex[0]].PerChannelSampleRate;
            _Line_X_Min = 0;


            UpdateModel();

            fstream.Close();
            mIsReady = true;
        }

        public DateTime StartDateTime
        {
            get { return _StartDateTime; }
        }
        public DateTime EndDateTime
        {
            get { return _EndDateTime; }
        }
        public string SessionName { get { return _FileName; } }
        public float Line_Y_Max { get { return _Line_Y_Max; } }
        public float Line_Y_Min { get { return _Line_Y_Min; } }
        public float Line_X_Max { get { return _Line_X_Max; } }
        public float Line_X_Min { get { return _Line_X_Min; } }
        public float Bar_Range_Max { get { return _BarRangeMax; } }
        public float Bar_Range_Min { get { return _BarRangeMin; } }
        public float Peak_Sum { get { return _Peak_Sum; } }
        public float Peak_Max { get { return _Peak_Max; } }
        public float Mean_Sum { get { return _Mean_Sum; } }
        public float Mean_Max { get { return _Mean_Max; } }
        public bool IsReady { get { return mIsReady; } }
        public List<SummaryCyclicChannel> ChannelModelList { get { return _ChannelModelList; } }

        /// <summary>
        /// Checks are made in a fixed order and the first match wins; for example, "Acc RMS" gives
        /// "mV". The group-based constructor passes InternalName here, while the other two pass
        /// Name.
        /// </summary>
        public string GetAxisLabel(string label)
        {
            if (label.IndexOf("RMS", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return "mV";
            }
            else if (label.IndexOf("Acc", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return "G";
            }
            else if (label.IndexOf("Gyro", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return "Dps";
            }
            return "N/A";
        }
        #region Internal
        void UpdateModel()
        {
        }
        #endregion
    }

    /// <summary>
    /// Treats each span from a rising edge of the reference to the next falling edge as one cycle.
    /// </summary>
    public class SummaryCyclicOnOffChannel : SummaryCyclicChannel
    {
        public SummaryCyclicOnOffChannel(Guid id, int sourceid, int refid, double sourcefreq, double reffreq,
            string modelName, float min, float max, float normalMin, float normalMax, float gain, string axislabel)
            : base(id, sourceid, refid, sourcefreq, reffreq, modelName, min, max, normalMin, normalMax, gain, axislabel)
        {
            Reset();
        }

        /// <summary>
        /// Spreads the cycle over the normalized range with a step of (max − min) / count; 200
        /// points over 0..1 give x = 0, 0.005, …, 0.995. The first cycle seeds the average and is
        /// dropped if it has fewer than 100 points. Each later cycle updates every index as (old·n
        /// + value)/(n+1); for example, n = 2, old = 4 and value = 7 give 5.
        /// </summary>
        protected override void ProcessData(List<SummaryDataPoint> list)
        {
            double maxdata = list.Select(t => t.YValue).Max();

            float interval = (_NormalMax - _NormalMin) / list.Count;
            List<SummaryDataPoint> templist = new List<SummaryDataPoint>();
            for (int i = 0; i < list.Count; i++)
            {
                templist.Add(new SummaryDataPoint(i * interval, list[i].YValue));
            }
            if (_RepeatIndex == 0)
            {
                if (list.Count < 100) return;
                _AverageData.Clear();
                for (int i = 0; i < list.Count; i++)
                {
                    _AverageData.Add(new SummaryDataPoint(i * interval, list[i].YValue));
                }
            }
            else
            {
                // Averaging works index by index, so a later cycle with a different point count is
                // dropped whole: no range is recorded, nothing is plotted, and the repeat count
                // stays the same.
                if (_AverageData.Count != list.Count) return;
                for (int i = 0; i < list.Count; i++)
                {
                    _AverageData[i] = new SummaryDataPoint(i * interval, (_AverageData[i].YValue * _RepeatIndex + list[i].YValue) / (_RepeatIndex + 1));
                }
            }

            // Reached only for accepted cycles, so ranges, plot entries and _RepeatIndex always
            // stay equal in number.
            _CycleRangeList.Add(new OnCycleRange(_Start, _Stop));
            _PlotQueue.Add(templist);
            _RepeatIndex++;
        }

        /// <summary>
        /// Filters the source to the given time window, scales it by the gain, and appends it to
        /// the buffer. It then walks the reference: a rising edge sets the start and a falling edge
        /// sets the stop and cuts a cycle. For example, a reference of −1, −1, 1, 1, −1 at t0..t4
        /// gives one cycle made of the source points from t2 to t4.
        /// </summary>
        public override void ReadData(List<SummaryDataPoint> sourcelist, List<SummaryDataPoint> reflist, DateTime startdate, DateTime enddate)
        {
            // SummaryDataPoint is a class, so this multiplies YValue on the caller's own point
            // objects. Passing the same list again would scale those points a second time.
            _DataList = sourcelist.Where(t => (DateTime)t.XValue >= startdate && (DateTime)t.XValue <= enddate).Select(point => { point.YValue *= _Gain; return point; }).ToList();
            _DownSampleList = Util.FileUtils.DownSampleList<SummaryDataPoint>(_DataList, 1000);
            _DataBuffer.AddRange(_DataList);

            for (int i = 0; i < reflist.Count; i++)
            {
                if (_Sign == 0)
                {
                    // Math.Sign(0) is 0, so leading zero values keep this branch running until a
                    // nonzero value sets the initial sign.
                    _Sign = Math.Sign(reflist[i].YValue);
                }
                else
                {
                    // After the initial sign is set, a zero value counts as negative.
                    int sg = reflist[i].YValue > 0 ? 1 : -1;
                    if (_Sign != sg)
                    {
                        if (sg > 0)
                        {
                            _Start = (DateTime)reflist[i].XValue;
                        }
                        else
                        {
                            _Stop = (DateTime)reflist[i].XValue;
                            // A falling edge whose recorded start is not earlier than it yields no
                            // cycle.
                            if (_Start < _Stop)
                            {
                                List<SummaryDataPoint> tmplist = _DataBuffer.Where(t => (DateTime)t.XValue >= _Start && (DateTime)t.XValue <= _Stop).ToList();
                                ProcessData(tmplist);
                            }
                        }
                    }
                    _Sign = sg;
                }
            }
            DeviationData();
        }

    }

    /// <summary>
    /// Treats each span between two consecutive rising edges of the reference as one cycle,
    /// resampled to a fixed number of points.
    /// </summary>
    public class SummaryCyclicOnsetChannel : SummaryCyclicChannel
    {
        /// <summary>
        /// The exact point count required of each resampled cycle; it also sets the length of
        /// _AverageData.
        /// </summary>
        private int _NormWindowSize;
        /// <summary>
        /// Set to 0 at the first rising edge and incremented for each reference point after the
        /// sign is initialized.
        /// </summary>
        private int _Offset = 0;
        public SummaryCyclicOnsetChannel(Guid id, int sourceid, int refid, double sourcefreq, double reffreq,
            string modelName, float min, float max, float normalMin, float normalMax, float gain, int normSize, string axislabel)
            : base(id, sourceid, refid, sourcefreq, reffreq, modelName, min, max, normalMin, normalMax, gain, axislabel)
        {
            _NormWindowSize = normSize;
            Reset();
        }
        /// <summary>
        /// Only rising edges matter here; falling edges just update _Sign. Each rising edge after
        /// the first closes the cycle that began at the previous one. For example, edges at 1 s,
        /// 2.5 s and 4 s give the cycles 1–2.5 s and 2.5–4 s.
        /// </summary>
        public override void ReadData(List<SummaryDataPoint> sourcelist, List<SummaryDataPoint> reflist, DateTime startdate, DateTime enddate)
        {
            _DataList = sourcelist.Where(t => (DateTime)t.XValue >= startdate && (DateTime)t.XValue <= enddate).Select(point => { point.YValue *= _Gain; return point; }).ToList();
            _DownSampleList = Util.FileUtils.DownSampleList<SummaryDataPoint>(_DataList, 1000);
            _DataBuffer.AddRange(_DataList);

            for (int i = 0; i < reflist.Count; i++)
            {
                if (_Sign == 0)//init
                {
                    _Sign = Math.Sign(reflist[i].YValue);
                }
                else
                {
                    int sg = reflist[i].YValue > 0 ? 1 : -1;

                    if (_Sign != sg)
                    {
                        if (sg > 0) //raise sign change
                        {
                            _Stop = (DateTime)reflist[i].XValue;
                            // Start is greater than Stop only while Start still holds
                            // DateTime.MaxValue from Reset, which marks the first rising edge.
                            // That edge opens the first cycle.
                            if (_Start > _Stop)//first raise sign change
                            {
                                _Start = _Stop;
                                _Offset = 0;
                                _Start = (DateTime)reflist[i].XValue;
                                _Stop = (DateTime)reflist[i].XValue;
                            }
                            else
                            {
                                List<SummaryDataPoint> tmplist = _DataBuffer.Where(t => (DateTime)t.XValue >= _Start && (DateTime)t.XValue <= _Stop).ToList();
                                List<SummaryDataPoint> tmplist2 = Util.FileUtils.DownSampleListFixedSize<SummaryDataPoint>(tmplist, _NormWindowSize);
                                // A cycle that does not resample to exactly the window size is
                                // skipped, but Start still moves to this edge, so the next cycle
                                // begins here.
                                if (tmplist2.Count() == _NormWindowSize)
                                {
                                    ProcessData(tmplist2);
                                }
                                _Start = _Stop;
                            }
                        }
                    }
                    _Offset++;
                    _Sign = sg;

                }
            }
            DeviationData();
        }
        /// <summary>
        /// Records the range first, then spreads the points over the normalized range; 30 points
        /// over 0..1 give a step of 1/30. The first cycle seeds the average and later ones fold in
        /// as a running mean. Unlike the on/off variant, there is no minimum length check.
        /// </summary>
        protected override void ProcessData(List<SummaryDataPoint> list)
        {
            _CycleRangeList.Add(new OnCycleRange(_Start, _Stop));

            double maxdata = list.Select(t => t.YValue).Max();

            float interval = (_NormalMax - _NormalMin) / list.Count;
            List<SummaryDataPoint> templist = new List<SummaryDataPoint>();
            for (int i = 0; i < list.Count; i++)
            {
                templist.Add(new SummaryDataPoint(i * interval, list[i].YValue));
            }
            if (_RepeatIndex == 0)
            {
                _AverageData.Clear();
                for (int i = 0; i < list.Count; i++)
                {
                    _AverageData.Add(new SummaryDataPoint(i * interval, list[i].YValue));
                }
            }
            else
            {
                for (int i = 0; i < list.Count; i++)
                {
                    // Every list here has _NormWindowSize points, so the index always matches
                    // _AverageData.
                    _AverageData[i] = new SummaryDataPoint(i * interval, (_AverageData[i].YValue * _RepeatIndex + list[i].YValue) / (_RepeatIndex + 1));
                }
            }

            _PlotQueue.Add(templist);
            _RepeatIndex++;
        }
        /// <summary>
        /// _Start at MaxValue marks that no rising edge has been seen yet.
        /// </summary>
        public override void Reset()
        {
            // Creates new collections instead of clearing the old ones, so lists handed out before
            // the reset keep their contents.
            _AverageData = new List<SummaryDataPoint>();
            _PlotQueue = new List<List<SummaryDataPoint>>();
            _RepeatIndex = 0;
            _CycleRangeList = new List<OnCycleRange>();
            _DataBuffer = new List<SummaryDataPoint>();
            _Start = DateTime.MaxValue;
            // MinValue paired with a MaxValue start makes Start > Stop true until the first rising
            // edge.
            _Stop = DateTime.MinValue;
            // A zero sign makes the next reference point set the initial sign rather than count as
            // an edge.
            _Sign = 0;
        }
    }



    /// <summary>
    /// XValue holds a DateTime for raw samples and a float normalized position for processed
    /// cycles. ReadData casts XValue to DateTime, so only raw points can be passed in.
    /// </summary>
    public class SummaryDataPoint
    {
        public SummaryDataPoint(object xVal, double yVal)
        {
            XValue = xVal;
            YValue = yVal;
        }

        public object XValue
        {
            get;
            set;
        }

        public double YValue
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Carries a value together with its high and low bounds at one x position.
    /// </summary>
    public class SummaryDeviationPoint
    {
        public SummaryDeviationPoint(object xVal, double yVal, double high, double low)
        {
            XValue = xVal;
            YValue = yVal;
            High = high;
            Low = low;
        }

        public object XValue { get; set; }
        public double YValue { get; set; }
        public double High { get; set; }
        public double Low { get; set; }
    }
}
