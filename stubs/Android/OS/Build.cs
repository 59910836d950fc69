// Stand-in for android.os.Build and StatFs (Mono.Android): fixed device identity; StatFs reads the real
// volume that holds the path.
using System;
using System.IO;
using System.Linq;

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        P = 28
    }

    public static class Build
    {
        public static string Model { get; } = "Stand-in";
        public static string Manufacturer { get; } = "NorroVia";
        public static string Brand { get; } = "generic";

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt { get; } = BuildVersionCodes.P;
            public static string Sdk => ((int)SdkInt).ToString();
        }
    }

    public class StatFs : Java.Lang.Object
    {
        /// <summary>
        /// The block size is fixed at 4096 here, whatever the volume uses; Android's StatFs reports
        /// the filesystem's own block size.
        /// </summary>
        private const long Block = 4096;
        private readonly DriveInfo _drive;

        public StatFs(string path)
        {
            string full = Path.GetFullPath(path);
            _drive = DriveInfo.GetDrives()
                .Where(d => full.StartsWith(d.RootDirectory.FullName, StringComparison.Ordinal))
                .OrderByDescending(d => d.RootDirectory.FullName.Length)
                .FirstOrDefault();
        }

        private long Bytes(Func<DriveInfo, long> read)
        {
            try
            {
                // A path on no known volume, or a failed read, gives 0 here, while Android's
                // StatFs constructor throws IllegalArgumentException for a path it cannot stat.
                return _drive == null ? 0 : read(_drive);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public long BlockSizeLong => Block;
        public long BlockCountLong => Bytes(d => d.TotalSize) / Block;
        public long AvailableBlocksLong => Bytes(d => d.AvailableFreeSpace) / Block;
        public long FreeBlocksLong => Bytes(d => d.TotalFreeSpace) / Block;

        public int BlockSize => (int)Block;
        public int BlockCount => (int)Math.Min(int.MaxValue, BlockCountLong);
        public int AvailableBlocks => (int)Math.Min(int.MaxValue, AvailableBlocksLong);
        public int FreeBlocks => (int)Math.Min(int.MaxValue, FreeBlocksLong);
    }
}
