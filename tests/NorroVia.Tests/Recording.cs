/*
 * Writes small .shpf recordings into new temp folders for the reader tests. Each channel has the
 * same rate, unit "V", a fixed range and the shared Start as its start stamp. Every frame holds
 * each channel's value for one sample index, so frame i carries Value(i) for every channel. Tests
 * compute expected times from Start, so it must stay the stamp that Write uses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Shpf;

namespace NorroVia.Tests
{
    /// <summary>Writes small .shpf recordings with the Shpf stand-in's writer for the readers under test.</summary>
    public static class Recording
    {
        public static readonly DateTime Start = new DateTime(2024, 3, 1, 10, 0, 0, DateTimeKind.Utc);

        public static string NewFolder()
        {
            // A GUID in "N" form gives each call its own folder, so tests never read each other's
            // files. Nothing here deletes the folders.
            string dir = Path.Combine(Path.GetTempPath(), "norrovia-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>One frame per sample index; every channel has width 1 and the given rate.</summary>
        public static string Write(string path, double rate, int frames, params (string Name, string InternalName, int SystemChannel, Func<int, float> Value)[] channels)
        {
            // Write always stamps with Start, which tests use to build their expected times.
            // WriteAt takes the stamp from the caller instead.
            return WriteAt(Start, path, rate, frames, channels);
        }

        public static string WriteAt(DateTime start, string path, double rate, int frames, params (string Name, string InternalName, int SystemChannel, Func<int, float> Value)[] channels)
        {
            var parameters = channels.Select(c => new ShpfChannelParameter
            {
                Name = c.Name,
                InternalName = c.InternalName,
                Unit = "V",
                StartTime = start.ToString("yyyy-MM-dd HH:mm:ss"),
                PerChannelSampleRate = rate,
                RangeMin = 0,
                RangeMax = 0.011,
                SystemChannelNumber = c.SystemChannel
            }).ToList();
            // The writer is disposed before the path is returned, so the caller opens the file
            // only after writing ends.
            using (var writer = new ShpfWriter(File.Create(path), parameters))
            {
                for (int i = 0; i < frames; i++)
                {
                    // Each channel's Value is called with the frame index. A frames count of 0
                    // writes no data frames.
                    writer.WriteDataFrame(channels.Select(c => c.Value(i)).ToArray());
                }
            }
            return path;
        }
    }
}
