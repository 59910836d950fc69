/*
 * Builds recordings with known trigger patterns and checks how SummaryCyclicModel cuts them into
 * cycles and summarises them. On/off triggers, onset triggers set through a TriggerManager, and a
 * channel-name filter are each tested. Expected values follow from the constant sample values per
 * cycle. For example, cycles of 2 and 3 give a mean of 2.5 and a sample standard deviation of
 * sqrt(0.5). OnsetProbe subclasses the onset channel to reach its protected running average.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VelleRel.TrignoSummary;
using VelleRel.TrignoTrigger;
using Xunit;

namespace NorroVia.Tests.VelleRel
{
    public class CyclicSummaryTests
    {
        [Fact]
        public void OnOffCyclesKeepTheirRangesInStep()
        {
            // 200 Hz; the trigger is on for samples 100-299, 400-599 and 700-799 (a short cycle).
            Func<int, bool> on = i => (i >= 100 && i < 300) || (i >= 400 && i < 600) || (i >= 700 && i < 800);
            // The first full cycle holds 2 and the second holds 3, because sample 350 falls in the
            // gap between them. The short third cycle does not count, so TotalCount is 2.
            Func<int, float> cycle = i => i < 350 ? 2 : 3;
            string file = Recording.Write(Path.Combine(Recording.NewFolder(), "onoff.shpf"), 200, 900,
                ("S1:EMG", "EMG", 1, i => on(i) ? cycle(i) / 1000f : 0),
                ("S1:Trig", "Trigger", 1, i => on(i) ? 1 : -1));

            var model = new SummaryCyclicModel(file, false, 1000, "EMG", "Trig");

            SummaryCyclicChannel channel = Assert.Single(model.ChannelModelList);
            Assert.Equal(2, channel.TotalCount);
            Assert.Equal(channel.TotalCount, channel._CycleRangeList.Count);
            // The second cycle's first sample is 400, and at 200 Hz that is 2 s after Start.
            Assert.Equal(Recording.Start.AddSeconds(400 / 200.0), channel._CycleRangeList[1].Start);
            Assert.Equal(2.5, channel.StandardDeviationList[50].YValue, 3);
            // The band is one standard deviation around the mean. For {2, 3} the deviation uses
            // n-1: sqrt((0.25 + 0.25) / 1) = sqrt(0.5).
            Assert.Equal(2.5 + Math.Sqrt(0.5), channel.StandardDeviationList[50].High, 3);
            // With a factor of 1 the values stay in file units, so 2.5 / 1000 = 0.0025.
            Assert.Equal(0.0025, new SummaryCyclicModel(file, false, 1, "EMG", "Trig").ChannelModelList[0].StandardDeviationList[50].YValue, 6);

            // A trigger that falls to exactly 0 between cycles cuts the same cycles.
            string zeros = Recording.Write(Path.Combine(Recording.NewFolder(), "onoff0.shpf"), 200, 900,
                ("S1:EMG", "EMG", 1, i => on(i) ? cycle(i) / 1000f : 0),
                ("S1:Trig", "Trigger", 1, i => on(i) ? 1 : i < 100 ? -1 : 0));
            Assert.Equal(Recording.Start.AddSeconds(400 / 200.0), new SummaryCyclicModel(zeros, false, 1000, "EMG", "Trig").ChannelModelList[0]._CycleRangeList[1].Start);
        }

        [Fact]
        public void OnsetAverageWeighsEveryCycleOnce()
        {
            // Rising trigger edges at samples 100, 300, 500 and 700: three cycles of values 1, 2 and 3.
            string file = Recording.Write(Path.Combine(Recording.NewFolder(), "onset.shpf"), 200, 800,
                ("S1:EMG", "EMG Raw", 1, i => i < 100 ? 0 : (i - 100) / 200 + 1),
                ("S1:Trigger", "Trigger", 2, i => i % 200 >= 100 ? 1 : -1));
            var tm = new TriggerManager { SummaryType = CyclicSummaryType.OnSetCycle };
            // SourceIndex and TriggerIndex match the SystemChannel numbers given to Write, 1 for
            // the EMG and 2 for the trigger.
            tm.TriggerMap.Add(new TriggerTemplate { SourceIndex = 1, TriggerIndex = 2, SourceChannelType = TransformChannelTypes.EMG });

            var model = new SummaryCyclicModel(file, tm);

            SummaryCyclicChannel channel = Assert.Single(model.ChannelModelList);
            // Four rising edges bound three cycles, each of equal length with values 1, 2 and 3.
            // Their mean at every point is therefore 2.
            Assert.Equal(3, channel.TotalCount);
            Assert.All(channel.StandardDeviationList, p => Assert.Equal(2, p.YValue, 3));

            tm.TriggerMap[0].SourceIndex = 5;
            // Source index 5 matches no channel in the file, so construction throws a plain
            // Exception.
            Assert.Throws<Exception>(() => new SummaryCyclicModel(file, tm));

            // The running average itself: the same three cycles straight into an onset channel.
            var probe = new OnsetProbe();
            // Sample i sits at i / 200 s after Start, matching the recording above.
            var source = Enumerable.Range(0, 800).Select(i => new SummaryDataPoint(Recording.Start.AddSeconds(i / 200.0), i < 100 ? 0 : (i - 100) / 200 + 1)).ToList();
            var reference = Enumerable.Range(0, 800).Select(i => new SummaryDataPoint(Recording.Start.AddSeconds(i / 200.0), i % 200 >= 100 ? 1 : -1)).ToList();
            // The window from Start to 4 s covers all 800 samples.
            probe.ReadData(source, reference, Recording.Start, Recording.Start.AddSeconds(4));
            Assert.All(probe.Average, p => Assert.Equal(2, p.YValue, 3));
        }

        private class OnsetProbe : SummaryCyclicOnsetChannel
        {
            public OnsetProbe() : base(Guid.NewGuid(), 0, 1, 200, 200, "S1:EMG", 0, 1, 0, 1, 1, 30, "mV")
            {
            }

            /// <summary>
            /// The base class keeps its running average in the protected _AverageData, and this
            /// property exposes it to the test.
            /// </summary>
            public List<SummaryDataPoint> Average => _AverageData;
        }

        [Fact]
        public void TriggerFilterNeedsExactlyOneTriggerChannel()
        {
            string file = Recording.Write(Path.Combine(Recording.NewFolder(), "filter.shpf"), 200, 800,
                ("S1:EMG", "EMG", 1, i => i / 800f),
                ("S1:Trigger", "Trigger", 1, i => i % 200 >= 100 ? 1 : -1),
                ("S1:Level", "EMG threshold", 1, i => 0.5f));

            // Filtering by "Trigger" leaves one trigger channel and the EMG channel, so the model
            // is ready. The "EMG threshold" level channel is not among the models.
            var model = new SummaryCyclicModel(file, new List<string> { "Trigger" });
            Assert.True(model.IsReady);
            Assert.Equal(new[] { "S1:EMG", "S1:Trigger" }, model.ChannelModelList.Select(c => c.ModelName));
            // Rising edges at samples 100, 300, 500 and 700 bound three cycles.
            Assert.Equal(3, model.ChannelModelList[0].TotalCount);

            // The "EMG" filter does not leave exactly one trigger channel, so IsReady is false.
            Assert.False(new SummaryCyclicModel(file, new List<string> { "EMG" }).IsReady);
        }
    }
}
