/*
 * Runs the host program as a child process on a chosen storage root, types the given commands
 * followed by "quit" on its standard input, and captures what it printed. StartOn sets
 * ANDROID_STORAGE, sets EVROREX_PRESENT and ACTIV5_PRESENT to "0", then applies the caller's
 * settings, which can override any of these. Start does the same on a fresh folder from
 * Recording.NewFolder. The result exposes the output as lines and paths under the storage root.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace NorroVia.Tests
{
    /// <summary>
    /// Runs the app as a user does: the AndroidHost exe in its own process, on a storage root of its
    /// own, with typed commands on standard input; the output is what the host printed.
    /// </summary>
    public class HostRun
    {
        public HostRun(string output, string storage)
        {
            Output = output;
            Storage = storage;
        }

        public string Output { get; }
        public string Storage { get; }
        /// <summary>
        /// Trimming '\r' makes LF and CRLF output split alike; output ending in a newline gives an
        /// empty last line.
        /// </summary>
        public string[] Lines => Output.Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
        public string FilesDir => Path.Combine(Storage, "data", "com.delsys.emggrip", "files");
        public string AppFolder => Path.Combine(Storage, "external", "Download", "Trigno Hand Performance Monitor");

        public static string NewStorage()
        {
            return Recording.NewFolder();
        }

        /// <summary>Starts the app on the storage root, types the commands, then quits.</summary>
        public static HostRun StartOn(string storage, IDictionary<string, string> settings, params string[] commands)
        {
            var start = new ProcessStartInfo("dotnet", "AndroidHost.dll")
            {
                WorkingDirectory = AppContext.BaseDirectory,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false
            };
            start.Environment["ANDROID_STORAGE"] = storage;
            start.Environment["EVROREX_PRESENT"] = "0";
            start.Environment["ACTIV5_PRESENT"] = "0";
            foreach (var setting in settings ?? new Dictionary<string, string>())
            {
                start.Environment[setting.Key] = setting.Value;
            }
            using (Process process = Process.Start(start))
            {
                // Reading stderr starts before any input is written, so a full stderr pipe cannot
                // stall the child while stdout is read to its end.
                var stderr = process.StandardError.ReadToEndAsync();
                foreach (string command in commands.Concat(new[] { "quit" }))
                {
                    process.StandardInput.WriteLine(command);
                }
                // Closing input marks the end of the commands; every command is written before any
                // output is read.
                process.StandardInput.Close();
                string output = process.StandardOutput.ReadToEnd();
                // Waits at most 120000 ms (two minutes) after stdout ends, then kills the process.
                if (!process.WaitForExit(120000))
                {
                    process.Kill();
                }
                // Stderr text is appended after all of stdout, not interleaved with it.
                return new HostRun(output + stderr.Result, storage);
            }
        }

        public static HostRun Start(params string[] commands)
        {
            return StartOn(NewStorage(), null, commands);
        }
    }
}
