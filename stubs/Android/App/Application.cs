// Stand-in for android.app.Application and ActivityManager (Mono.Android). Application.Context is the
// one application context; its package name is a setting the host takes from AndroidManifest.xml.
using System;
using Android.Content;

namespace Android.App
{
    public class Application : ContextWrapper
    {
        private static Context _context;

        public static string AppPackageName { get; set; } = "com.norrovia.app";

        public static Context Context
        {
            get => _context ?? (_context = new Application());
            // This property can be set here. In Mono.Android, Application.Context is read-only.
            set => _context = value;
        }
    }

    public class ActivityManager : Java.Lang.Object
    {
        // Reads /proc/meminfo where there is one, else the GC's view of the machine.
        public void GetMemoryInfo(MemoryInfo outInfo)
        {
            long total = 0, available = -1;
            try
            {
                foreach (string line in System.IO.File.ReadLines("/proc/meminfo"))
                {
                    string[] parts = line.Split(new[] { ' ', ':' }, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length >= 2 && parts[0] == "MemTotal")
                    {
                        total = long.Parse(parts[1]) * 1024;
                    }
                    else if (parts.Length >= 2 && parts[0] == "MemAvailable")
                    {
                        available = long.Parse(parts[1]) * 1024;
                    }
                }
            }
            catch (Exception)
            {
            }
            if (total == 0)
            {
                total = GC.GetGCMemoryInfo().TotalAvailableMemoryBytes;
            }
            outInfo.TotalMem = total;
            outInfo.AvailMem = available < 0 ? total : available;
            // The threshold is fixed at a tenth of total memory here, whereas Android takes it
            // from its own low-memory levels.
            outInfo.Threshold = total / 10;
            outInfo.LowMemory = outInfo.AvailMem < outInfo.Threshold;
        }

        public class MemoryInfo : Java.Lang.Object
        {
            public long AvailMem { get; set; }
            public long TotalMem { get; set; }
            public long Threshold { get; set; }
            public bool LowMemory { get; set; }
        }
    }
}
