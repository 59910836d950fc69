/*
 * Collects a snapshot of device memory and storage figures into a DeviceInformation object. Both
 * static factories read RAM from ActivityManager and internal storage from StatFs, converting both
 * to whole megabytes. GetDeviceInformation also scans /proc/mounts on a worker thread for a
 * removable card, probes it by writing and deleting a temporary file, and measures its space.
 * Neither factory sets the battery properties, so they keep their defaults.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;

namespace NorroVia.Util
{
    public class DeviceInformation
    {
    /// <summary>
    /// Battery information 
    /// </summary>
        public int BatteryRemainingChargePercent { get; set; }
        public string BatteryStatus { get; set; }

        /// <summary>
        /// Ram information
        /// </summary>
        public long AvailableMainMemory { get; set; } 
        /// <summary>
        /// Memory values are in megabytes, computed from bytes by integer division, so fractions of
        /// a megabyte are dropped.
        /// </summary>
        public long TotalMainMemory { get; set; }
        public bool IsLowMainMemory { get; set; }

        /// <summary>
        /// Internal storage
        /// </summary>
        public long TotalInternalStorage { get; set; } 
        /// <summary>
        /// Storage values are in whole megabytes, copied from the StorageInfo returned by
        /// GetStorageInformation.
        /// </summary>
        public long FreeInternalStorage { get; set; }
        public long AvailableInternalStorage { get; set; }
        
        /// <summary>
        /// Removable storage
        /// </summary>
        public bool HasRemovableExternalStorage { get; set; }
        public bool CanWriteRemovableExternalStorage { get; set; }
        public long TotalRemovableExternalStorage { get; set; } 
        public long AvailableRemovableExternalStorage { get; set; }
        public long FreeRemovableExternalStorage { get; set; } 

        #pragma warning disable
        /// <summary>
        /// Sizes the file system holding path through StatFs by multiplying block counts by block
        /// size, then dividing by 1,048,576. Available counts the blocks usable by an app, while
        /// free counts all free blocks.
        /// </summary>
        protected StorageInfo GetStorageInformation(string path)
        {
            var storageInfo = new StorageInfo();
            var stat = new StatFs(path);

            long totalBytes = 0, freeBytes = 0, availableBytes = 0;

            // API 18 added the long-returning getters. Older versions use the int getters, cast to
            // long before multiplying so the product cannot overflow 32 bits.
            if ((int)Build.VERSION.SdkInt >= 18) {
                var blockSize = stat.BlockSizeLong;
                totalBytes = stat.BlockCountLong * stat.BlockSizeLong;
                availableBytes = stat.AvailableBlocksLong * stat.BlockSizeLong;
                freeBytes = stat.FreeBlocksLong * stat.BlockSizeLong;
            }
            else {
                totalBytes = (long)stat.BlockCount * (long)stat.BlockSize;
                availableBytes = (long)stat.AvailableBlocks * (long)stat.BlockSize;
                freeBytes = (long)stat.FreeBlocks * (long)stat.BlockSize;
            }

            // Integer division truncates; for example, 5,368,709,120 bytes gives 5120 MB.
            storageInfo.TotalSpace = totalBytes / 1024 / 1024; //Megabytes
            storageInfo.AvailableSpace = availableBytes / 1024 / 1024;//Megabytes
            storageInfo.FreeSpace = freeBytes / 1024 / 1024; //Megabytes

            return storageInfo;
        }

        /// <summary>
        /// Runs on a pool thread and returns a mount point under /storage/ from the first
        /// /proc/mounts line that mentions storage, ext, sd and vfat (case-insensitive). It returns
        /// an empty string when no line matches.
        /// </summary>
        private Task<string> RemovableStoragePath()
        {
            return Task.Run(() => {
                var source = System.IO.File.ReadAllText("/proc/mounts");
                // Splitting on both \n and \r produces empty entries, which the next filter drops
                // because they lack "storage".
                var entries = source.Split(new[] { '\n', '\r' }).ToList();
                entries.RemoveAll(s => s.IndexOf("storage", StringComparison.OrdinalIgnoreCase) < 0);

                var entry = entries.FirstOrDefault(s =>
                {
                    var sd = s.IndexOf("ext", StringComparison.OrdinalIgnoreCase) >= 0 &&
                             s.IndexOf("sd", StringComparison.OrdinalIgnoreCase) >= 0 &&
                             s.IndexOf("vfat", StringComparison.OrdinalIgnoreCase) >= 0;
                    return sd;
                });

                if (!string.IsNullOrWhiteSpace(entry))
                {
                    // A /proc/mounts line is space-separated. The first field containing /storage/
                    // is returned; if no field does, the result is empty.
                    var parts = entry.Split(' ');
                    var path = parts.FirstOrDefault(s => s.IndexOf("/storage/", StringComparison.OrdinalIgnoreCase) >= 0);

                    if (string.IsNullOrWhiteSpace(path))
                    {
                        return string.Empty;
                    }

                    return $"{path}";
                }

                return string.Empty;
            });
        }

        /// <summary>
        /// Tests write access on a pool thread by creating and then deleting a uniquely named .txt
        /// file under path. Any exception yields false, including a failed delete after a
        /// successful write.
        /// </summary>
        private Task<bool> IsWriteable(string path)
        {
            return Task.Run(() => {
                var result = false;
                try
                {
                    var filepath = $"{path}/{Guid.NewGuid()}.txt";
                    System.IO.File.WriteAllText(filepath, "some test text");
                    System.IO.File.Delete(filepath);
                    result = true;
                }
                catch (Exception) { }

                return result;
            });
        }

     
        /// <summary>
        /// Synchronous variant that fills only the memory and internal-storage figures, leaving
        /// every removable-storage property at its default.
        /// </summary>
        public static DeviceInformation GetLiteDeviceInformation(Context context)
        {
            DeviceInformation deviceInfo = new DeviceInformation();
            ActivityManager actManager = context.GetSystemService(Context.ActivityService) as ActivityManager;
            ActivityManager.MemoryInfo memInfo = new ActivityManager.MemoryInfo();
            actManager.GetMemoryInfo(memInfo);

            /*
			 *add memory info
			 */
            deviceInfo.AvailableMainMemory = memInfo.AvailMem / 1024 / 1024;
            deviceInfo.IsLowMainMemory = memInfo.LowMemory;
            deviceInfo.TotalMainMemory = memInfo.TotalMem / 1024 / 1024;

            /*
			 * add internal storage info
			 */
            var internalStorageinfo = deviceInfo.GetStorageInformation(Android.OS.Environment.GetExternalStoragePublicDirectory(string.Empty).ToString());
            // Internal figures are measured at the path returned by
            // GetExternalStoragePublicDirectory.
            deviceInfo.TotalInternalStorage = internalStorageinfo.TotalSpace;
            deviceInfo.AvailableInternalStorage = internalStorageinfo.AvailableSpace;
            deviceInfo.FreeInternalStorage = internalStorageinfo.FreeSpace;

            return deviceInfo;
        }

        /// <summary>
        /// Async variant. Its memory and internal-storage steps run on the calling thread; it then
        /// awaits the mount scan and, if a card path was found, the write probe. StatFs on the card
        /// also runs on the calling thread.
        /// </summary>
        public static async Task<DeviceInformation> GetDeviceInformation(Context context)
        {
            DeviceInformation deviceInfo = new DeviceInformation();
            ActivityManager actManager = context.GetSystemService(Context.ActivityService) as ActivityManager;
            ActivityManager.MemoryInfo memInfo = new ActivityManager.MemoryInfo();
            actManager.GetMemoryInfo(memInfo);

            /*
             *add memory info
             */
            deviceInfo.AvailableMainMemory = memInfo.AvailMem / 1024 / 1024;
            deviceInfo.IsLowMainMemory = memInfo.LowMemory;
            deviceInfo.TotalMainMemory = memInfo.TotalMem / 1024 / 1024;

            /*
             * add internal storage info
             */

            var internalStorageinfo = deviceInfo.GetStorageInformation(Android.OS.Environment.GetExternalStoragePublicDirectory(string.Empty).ToString());
            deviceInfo.TotalInternalStorage = internalStorageinfo.TotalSpace;
            deviceInfo.AvailableInternalStorage = internalStorageinfo.AvailableSpace;
            deviceInfo.FreeInternalStorage = internalStorageinfo.FreeSpace;

            /*
            * add removable storage info
            */

            var removableStoragePath = await deviceInfo.RemovableStoragePath();
            // An empty scan result means no card, which selects the else branch below.
            deviceInfo.HasRemovableExternalStorage = !string.IsNullOrEmpty(removableStoragePath);

            if (deviceInfo.HasRemovableExternalStorage)
            {
                var writable = await deviceInfo.IsWriteable(removableStoragePath);
                deviceInfo.CanWriteRemovableExternalStorage = writable;

                // Measured even when the write probe failed, so a read-only card still reports its
                // sizes.
                var removableStorageInfo = deviceInfo.GetStorageInformation(removableStoragePath);
                deviceInfo.TotalRemovableExternalStorage = removableStorageInfo.TotalSpace;
                deviceInfo.FreeRemovableExternalStorage = removableStorageInfo.FreeSpace;
                deviceInfo.AvailableRemovableExternalStorage = removableStorageInfo.AvailableSpace;
            }
            else
            {
                // These zeroes match the defaults of a new instance, so both branches leave all
                // four removable-storage properties set.
                deviceInfo.CanWriteRemovableExternalStorage = false;
                deviceInfo.TotalRemovableExternalStorage = 0;
                deviceInfo.FreeRemovableExternalStorage = 0;
                deviceInfo.AvailableRemovableExternalStorage = 0;
            }

            return deviceInfo;
        }
    }

    /// <summary>
    /// Space figures in megabytes, filled only by GetStorageInformation.
    /// </summary>
    public class StorageInfo
    {
        public long TotalSpace;

        public long AvailableSpace;

        public long FreeSpace;
    }
}
