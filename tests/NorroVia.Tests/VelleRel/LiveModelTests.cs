/*
 * Feeds in-memory batches of points to the live cycle view models and to the peak/mean model, with
 * no recording involved. It checks the marker events they raise, the peaks and averages they keep
 * and what Reset clears. Batch builds matching source and trigger lists at 100 Hz, with x in
 * seconds. Its source value 1 + i / 100 uses integer division, so each cycle's peak can be read
 * straight from the sample indexes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelleRel.TrignoSummary;
using VelleRel.TrignoSummaryEvent;
using Xunit;

namespace NorroVia.Tests.VelleRel
{
    public class LiveModelTests
    {
        // One streamed batch at 100 Hz: x in seconds, the source value and the trigger level.
        private static (List<SummaryDataPoint> Source, List<SummaryDataPoint> Reference) Batch(int count, Func<int, bool> on, double start = 0)
        {
            // While the trigger is on, i / 100 truncates. So i = 50 to 99 gives 1, and i = 100 to
            // 149 gives 2.
            var source = Enumerable.Range(0, count).Select(i => new SummaryDataPoint(start + i / 100.0, on(i) ? 1 + i / 100 : 0)).ToList();
            var reference = Enumerable.Range(0, count).Select(i => new SummaryDataPoint(start + i / 100.0, on(i) ? 1 : -1)).ToList();
            return (source, reference);
        }

        private static List<SummaryDataPoint> Levels(int count, double start, Func<int, double> level)
        {
            return Enumerable.Range(0, count).Select(i => new SummaryDataPoint(start + i / 100.0, level(i))).ToList();
        }

        [Fact]
        public void OnOffViewFindsEveryCycleOfABatch()
        {
            var view = new OnOffCycleViewModel(Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), 100, 100, "EMG", 0, 1, 10, 0, 1, 1, "#FF0000", false, 0);
            var starts = new List<double>();
            var stops = new List<DataMarkerStopEventArgs>();
            view.DataMarkerStart += (s, e) => starts.Add(e.StartPoint);
            view.DataMarkerStop += (s, e) => stops.Add(e);

            // The trigger is on for i = 50 to 149 and 250 to 349, which start cycles at 0.5 s and
            // 2.5 s. The second cycle holds 3 and 4, so the peaks are 2 and 4.
            var batch = Batch(400, i => i % 200 >= 50 && i % 200 < 150);
            view.ReadData(batch.Source, batch.Reference);

            Assert.Equal(new[] { 0.5, 2.5 }, starts);
            Assert.Equal(2, stops.Count);
            Assert.Equal(new[] { 2.0, 4.0 }, view._PeakData.Select(p => p.YValue));
            // Each finished cycle leaves one entry in the plot queue.
            Assert.Equal(2, view._PlotQueue.Count);

            view.Reset();
            Assert.Empty(view._PlotQueue);
            Assert.Empty(view._AverageData);

            // A trigger that starts high falls before any rise, and rises again through an exact zero: one cycle, 11.01 s to 11.5 s.
            starts.Clear();
            stops.Clear();
            var source = Levels(200, 10, i => 1);
            // The trigger is high only for i < 50 and then falls, so no start is raised. It is 0
            // at i = 100 and rises to 1 at i = 101, giving 10 + 1.01 = 11.01 s. It falls at i =
            // 150, giving 11.5 s.
            view.ReadData(source, Levels(200, 10, i => i < 50 || (i > 100 && i < 150) ? 1 : i == 100 ? 0 : -1));
            Assert.Equal(11.01, starts.Single(), 6);
            Assert.Equal(11.5, stops.Single().EndPoint, 6);
        }

        [Fact]
        public void OnsetViewAveragesCyclesOfABatch()
        {
            // The test expects _AverageData to hold 30 points, the same number given in this
            // constructor.
            var view = new OnSetCycleViewModel(Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), 100, 100, "EMG", 30, 0, 1, 10, 0, 1, 1, "#FF0000", false, 0);
            var stops = new List<double>();
            view.DataMarkerStop += (s, e) => stops.Add(e.StartPoint);

            // Rising edges at 0.5 s, 2.5 s and 4.5 s: two full cycles, values 1-2 and 3-4.
            var batch = Batch(500, i => i % 200 >= 50 && i % 200 < 150);
            view.ReadData(batch.Source, batch.Reference);

            // An onset cycle runs from one rising edge to the next, and DataMarkerStop carries its
            // start. The edge at 4.5 s only opens a cycle that the batch leaves unfinished.
            Assert.Equal(new[] { 0.5, 2.5 }, stops);
            Assert.Equal(30, view._AverageData.Count);
            // The cycle from 0.5 s to 2.5 s holds 1 and 2, and the next holds 3 and 4, so the
            // peaks are 2 and 4.
            Assert.Equal(new[] { 2.0, 4.0 }, view._PeakData.Select(p => p.YValue));

            // After a reset, time goes on: rising edges at 5.5 s and 7.5 s make one cycle that starts at 5.5 s.
            view.Reset();
            stops.Clear();
            // A start of 5 shifts x, so the edges at i = 50 and i = 250 fall at 5.5 s and 7.5 s.
            batch = Batch(300, i => i % 200 >= 50 && i % 200 < 150, 5);
            view.ReadData(batch.Source, batch.Reference);
            Assert.Equal(new[] { 5.5 }, stops);

            // A rising trigger that passes through an exact zero still starts a cycle.
            view.Reset();
            stops.Clear();
            // The level is 0 at i = 50 and 1 from i = 51, so the rise counts at 10.51 s. The next
            // rise completes the only full cycle.
            view.ReadData(Levels(300, 10, i => 1), Levels(300, 10, i => i % 200 == 50 ? 0 : i % 200 > 50 && i % 200 < 150 ? 1 : -1));
            Assert.Equal(10.51, stops.Single(), 6);
        }

        [Fact]
        public void PeakMeanTracksAllTimeAndWindowValues()
        {
            Guid key = Guid.NewGuid();
            var channel = new PeakMeanChannel(key, Guid.NewGuid(), "S1:EMG", 10, 1000, 0.5f);
            var model = new PeakMeanViewModel(Guid.NewGuid(), "EMG", 0, 11, 1000, false);
            model.AddSeries(key, channel);

            model.ReadData(key, new List<double> { 1, 2, 3, 4, 5, 6, 7 });
            // A key never passed to AddSeries is ignored, so the 100 reaches no channel and the
            // peak stays 7.
            model.ReadData(Guid.NewGuid(), new List<double> { 100 });
            model.ReadData(key, new List<double> { 0 });

            // The all-time values cover all eight samples: the peak is 7 and the mean is 28 / 8 =
            // 3.5.
            Assert.Equal(7, channel.PeakValue);
            Assert.Equal(3.5, channel.MeanValue);
            Assert.Equal(7, channel.LatestPeak);
            // LatestMean is the mean of the last five values, (4 + 5 + 6 + 7 + 0) / 5 = 4.4. The
            // latest peak 7 is still among those five.
            Assert.Equal(4.4, channel.LatestMean, 6);
            Assert.Equal(7000.001, model._PeakValue.Single().YValue, 6);
            // The bar shows the latest mean times 1000, 4.4 giving 4400.
            Assert.Equal(4400, channel.BarData[1].YValue, 6);

            var silent = new PeakMeanChannel(Guid.NewGuid(), Guid.NewGuid(), "S2:EMG", 10, 1000, 0.5f);
            // An empty list is rejected with InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => silent.ReadData(new List<double>()));
        }
    }
}
