/*
 * Pins the exact output of the string, unit, time and file-size helpers and of the list
 * down-sampling extensions, including the N/A fallbacks for null and non-RMS channel types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelleRel.TrignoTrigger;
using VelleRel.Util;
using Xunit;

namespace NorroVia.Tests.VelleRel
{
    public class UtilsTests
    {
        [Fact]
        public void DescriptionsUnitsAndThresholds()
        {
            Assert.Equal("EMG.A RMS", TransformChannelTypes.RMS_1.GetDescription());
            Assert.Equal(TransformChannelTypes.RMS_2, StringUtils.GetEnumValueFromDescription<TransformChannelTypes>("EMG.B RMS"));
            foreach (var rms in new[] { TransformChannelTypes.RMS, TransformChannelTypes.RMS_1, TransformChannelTypes.RMS_2, TransformChannelTypes.RMS_3, TransformChannelTypes.RMS_4 })
            {
                Assert.Equal("mV", StringUtils.GetUnitString(rms));
            }
            Assert.Equal("N/A", StringUtils.GetUnitString(null));
            Assert.Equal("N/A", StringUtils.GetUnitString(TransformChannelTypes.FSR_1));
            // The threshold is multiplied by 1000 and shown with two decimals and the unit, so
            // 0.0125 becomes 12.50mV.
            Assert.Equal("12.50mV", StringUtils.GetThresholdString(TransformChannelTypes.RMS, 0.0125f));
            Assert.Equal("12.50mV", StringUtils.GetThresholdString(TransformChannelTypes.RMS_3, 0.0125f));
            Assert.Equal("N/A", StringUtils.GetThresholdString(null, 1f));
        }

        [Fact]
        public void NumberAndTimeFormatting()
        {
            // A whole result drops its decimals, so 2.999 prints as 3 while 3.1 keeps 3.10.
            Assert.Equal("3", StringUtils.DoFormat2Dig(3.0));
            Assert.Equal("3.10", StringUtils.DoFormat2Dig(3.1));
            Assert.Equal("3", StringUtils.DoFormat2Dig(2.999));
            Assert.Equal("5", StringUtils.DoFormat4Dig(4.99999));
            Assert.Equal("0.1235", StringUtils.DoFormat4Dig(0.12345));
            // The offset is subtracted from UTC, so epoch zero with +1 h gives 23:00 on the
            // previous day.
            Assert.Equal(new DateTime(1969, 12, 31, 23, 0, 0), StringUtils.FromUnixTime(0, TimeSpan.FromHours(1)));
            Assert.True(StringUtils.SubStringExistInList("Trigno EMG RMS", new List<string> { "x", "emg" }));
            Assert.Equal("1.5 KB", FileUtils.FileSizeString(1536));
            Assert.Equal("1 GB Available", FileUtils.SystemStorage(1536));
        }

        [Fact]
        public void DownSamplingBounds()
        {
            var ten = Enumerable.Range(0, 10).ToList();
            // A list already at or below the target size comes back as the same instance.
            Assert.Same(ten, ten.DownSampleList(10));
            Assert.Same(ten, ten.DownSampleListFixedSize(12));
            // The step is 10/4 truncated to 2, which yields five items, one more than asked for.
            Assert.Equal(new[] { 0, 2, 4, 6, 8 }, ten.DownSampleList(4));
            // Indices i·10/4 are 0, 2.5, 5 and 7.5, giving exactly four items, with the halves
            // landing on the even index.
            Assert.Equal(new[] { 0, 2, 5, 8 }, ten.DownSampleListFixedSize(4));
            // The four picks span the first and last elements, since i·9/3 gives 0, 3, 6 and 9.
            Assert.Equal(new[] { 0, 3, 6, 9 }, FileUtils.DownSampleRange(ten, 4));
        }
    }
}
