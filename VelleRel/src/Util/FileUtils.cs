/*
 * Helpers that thin a list to about n items and turn sizes into short text with units.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelleRel.Util
{
    public static class FileUtils
    {
        public static IEnumerable<T> DownSampleRange<T>(List<T> list, int n)
        {
            // Picks n evenly spread indices, from first to last, with integer math: 11 items and n
            // = 3 give 0, 5 and 10.
            return Enumerable.Range(0, n).Select(i => list[i * (list.Count - 1) / (n - 1)]);
        }

        public static List<T> DownSampleList<T>(this List<T> list, int n)
        {
            List<T> newlist = new List<T>();

            // A short list comes back as the same instance.
            if (list.Count <= n)
                return list;

            // An integer factor keeps every factor-th item, so 10 items and n = 3 give indices 0,
            // 3, 6 and 9.
            int factor = list.Count / n;

            for (int t = 0; t < list.Count; t++)
                if (newlist.Count == t / factor)
                    newlist.Add(list[t]);

            return newlist;
        }

        public static List<T> DownSampleListFixedSize<T>(this List<T> list, int n)
        {
            List<T> newlist = new List<T>();

            if (list.Count <= n)
                return list;

            // 10 items and n = 4 give 2.5, and round-to-even turns 0, 2.5, 5 and 7.5 into 0, 2, 5
            // and 8.
            float factor = (float)list.Count / n;

            for (int t = 0; t < n; t++)
            {
                newlist.Add(list[(int)Math.Round(factor * t)]);
            }

            return newlist;
        }

        public static string FileSizeString(double len)
        {
            string[] sizes = { "B", "KB", "MB", "GB", "TB" };
            int order = 0;
            // 1536 becomes "1.5 KB"; the loop stops at TB, so larger values stay in TB.
            while (len >= 1024 && order < sizes.Length - 1)
            {
                order++;
                len = len / 1024;
            }

            // Adjust the format string to your preferences. For example "{0:0.#}{1}" would
            // show a single decimal place, and no space.
            return String.Format("{0:0.##} {1}", len, sizes[order]);
        }

        public static string SystemStorage(long len)
        {
            string[] sizes = { "MB", "GB", "TB" };
            int order = 0;
            // The input is in MB and long division drops fractions, so 1536 gives "1 GB
            // Available".
            while (len >= 1024 && order < sizes.Length - 1)
            {
                order++;
                len = len / 1024;
            }

            // Adjust the format string to your preferences. For example "{0:0.#}{1}" would
            // show a single decimal place, and no space.
            return String.Format("{0:0.##} {1} Available", len, sizes[order]);
        }
    }
}
