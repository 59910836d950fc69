/*
 * Builds an axis window from a current value: the lower bound is current floored, and the upper
 * bound adds the range rounded to a whole number. For example, current 3.7 with min 0 and max 9.6
 * gives 3 to 13.
 */
using System;

namespace NorroVia.Util
{
    public class AvantiNumberFormat
    {

        public static void NiceNumber(out float minNum, out float maxNum, out float range, float current, float max, float min) {
            range = (float)Math.Round(max - min);
            minNum = (float)Math.Floor(current);
            maxNum = minNum + range;
        }

        public static void NiceNumber(out float minNum, out float maxNum, ref float range, float current) {
            // The ref overload rounds the caller's own range variable in place.
            range = (float)Math.Round(range);
            minNum = (float)Math.Floor(current);
            maxNum = minNum + range;
        }
    }
}
