/*
 * Checks that SummaryModel reads a generated .shpf recording and keeps only the channels that
 * match the filter or the third-party list. For each kept channel it must report peak, peak time,
 * mean, standard deviation and down-sampled points, in absolute or relative time and within an
 * optional window. Every test writes a fresh recording to its own new folder, so no test shares a
 * file with another. Malformed or cut-off files must surface as ShpfException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Shpf.Exceptions;
using VelleRel.TrignoSummary;
using Xunit;

namespace NorroVia.Tests.VelleRel
{
    public class SummaryModelTests
    {
        // 2 s at 100 Hz: an EMG RMS ramp 0..0.995, an accelerometer channel and a grip channel.
        private static string RampRecording()
        {
            return Recording.Write(Path.Combine(Recording.NewFolder(), "ramp.shpf"), 100, 200,
                ("S1:EMG RMS", "Trigno EMG RMS", 1, i => i / 200f),
                ("S1:ACC X", "Trigno ACC X", 1, i => 0.5f),
                ("Evrorex Dynamometer:Force", "Evrorex Force", 2, i => 10 + i % 7));
        }

        [Fact]
        public void SummarisesEachChannelOfARecording()
        {
            // The ACC channel matches neither "EMG" nor "Evrorex", so only two channels survive,
            // and the factor 1000 turns the 0..0.995 ramp into 0..995.
            var model = new SummaryModel(RampRecording(), false, 1000, "EMG", TimeRangeType.Absolute, new List<string> { "Evrorex" });

            Assert.True(model.IsReady);
            Assert.Equal(new[] { "S1:EMG RMS", "Evrorex Dynamometer:Force" }, model.ChannelModelList.Select(c => c.ChannelName));
            SummaryChannel emg = model.ChannelModelList[0];
            Assert.Equal(995, emg.PeakValue, 2);
            Assert.Equal(Recording.Start.AddSeconds(1.99).ToString(), emg.PeakValueTimeStamp);
            Assert.Equal(497.5, emg.MeanValue, 2);
            // The population deviation of i/200 for i in 0..199 is sqrt((200²−1)/12)/200, and
            // scaling by 1000 gives the factor 5, about 288.7.
            Assert.Equal(5 * Math.Sqrt((200.0 * 200 - 1) / 12), emg.StandardDeviation, 2);
            Assert.Equal(200, emg.DownSampleList.Count);
            SummaryChannel grip = model.ChannelModelList[1];
            Assert.True(grip.IsThirdPartyChannel);
            // The grip peak is 10 + 6 = 16 with no scaling, so the 1000 factor does not reach this
            // channel.
            Assert.Equal(16, grip.PeakValue, 3);
            Assert.Equal(Recording.Start.AddSeconds(2), model.EndDateTime);
            Assert.Equal(new DateTimeOffset(DateTime.SpecifyKind(Recording.Start, DateTimeKind.Local)).ToUnixTimeMilliseconds() / 1000, model.StartDate.Time / 1000);
            Assert.Equal(emg.PeakValue, model.GetPeakEMGRatio()[0].YValue);

            var relative = new SummaryModel(RampRecording(), false, 1000, "EMG", TimeRangeType.Relative);
            // Relative mode reports seconds since the first sample, and sample 199 at 100 Hz sits
            // at 1.99.
            Assert.Equal("1.99", relative.ChannelModelList[0].PeakValueTimeStamp);
        }

        [Fact]
        public void WindowIsClampedToTheRecording()
        {
            var model = new SummaryModel(RampRecording(), false, Recording.Start.AddHours(-1), Recording.Start.AddSeconds(1), 1000, "EMG", TimeRangeType.Absolute);

            // The start is clamped to the first sample and the end at 1 s is inclusive, so samples
            // 0..100 give a peak of 100/200·1000 = 500 and a mean of 50/200·1000 = 250.
            Assert.Equal(500, model.ChannelModelList[0].PeakValue, 2);
            Assert.Equal(250, model.ChannelModelList[0].MeanValue, 2);
        }

        [Fact]
        public void WindowWithNoSamplesHasNoSummary()
        {
            // A window that ends before the recording begins holds no samples, so construction
            // fails rather than yielding a summary.
            Assert.Throws<InvalidOperationException>(() =>
                new SummaryModel(RampRecording(), false, Recording.Start.AddHours(-2), Recording.Start.AddHours(-1), 1000, "EMG", TimeRangeType.Absolute));
        }

        [Fact]
        public void InvalidOrTruncatedFileRaisesShpfException()
        {
            string folder = Recording.NewFolder();
            string garbage = Path.Combine(folder, "garbage.shpf");
            File.WriteAllText(garbage, "not a recording");
            Assert.Throws<ShpfException>(() => new SummaryModel(garbage, false, 1000, "EMG", TimeRangeType.Absolute));

            byte[] whole = File.ReadAllBytes(RampRecording());
            string truncated = Path.Combine(folder, "truncated.shpf");
            // Losing only the last 10 bytes must also be detected, here through
            // SummaryCyclicModel.
            File.WriteAllBytes(truncated, whole.Take(whole.Length - 10).ToArray());
            Assert.Throws<ShpfException>(() => new SummaryCyclicModel(truncated, new List<string> { "ACC" }));
        }
    }
}
