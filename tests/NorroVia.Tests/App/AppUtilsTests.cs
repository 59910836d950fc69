/*
 * Checks three helpers from NorroVia.Util: byte counts written as size text, down-sampling of a
 * list to a given count, and renaming a file within its own folder.
 */
using System.IO;
using System.Linq;
using NorroVia.Util;
using Xunit;

namespace NorroVia.Tests.App
{
    public class AppUtilsTests
    {
        [Fact]
        public void SizesDownSamplingAndRename()
        {
            Assert.Equal("1.5 KB", FileUtils.FileSizeString(1536));
            Assert.Equal("2 MB", FileUtils.FileSizeString(2 * 1024 * 1024));
            Assert.Equal("1 GB Available", FileUtils.SystemStorage(1536));
            var ten = Enumerable.Range(0, 10).ToList();
            // A list no longer than the requested count comes back as the very same instance, not
            // a copy.
            Assert.Same(ten, ten.DownSampleList(10));
            // Four of ten items keep the first and the last with even steps between them: indices
            // 0, 3, 6 and 9.
            Assert.Equal(new[] { 0, 3, 6, 9 }, ten.DownSampleList(4));

            string folder = Recording.NewFolder();
            string old = Path.Combine(folder, "a.shpf");
            File.WriteAllText(old, "x");
            string renamed = FileUtils.RenameFileName(old, "b.shpf");
            Assert.Equal(Path.Combine(folder, "b.shpf"), renamed);
            Assert.True(File.Exists(renamed));
            Assert.False(File.Exists(old));
        }
    }
}
