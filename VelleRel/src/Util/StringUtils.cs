/*
 * Reflection helpers that read DescriptionAttribute text and marker attributes on enum members,
 * number formatting that drops zero decimals, key-and-value text scanning, epoch time conversion
 * and a Java Calendar conversion. GetUnitString and GetThresholdString build on these: they test a
 * channel type for the Rms, Acc or Gyro marker attributes through IsEnumContainAttribute and
 * format the threshold through DoFormat2Dig.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using VelleRel.TrignoAttribute;
using VelleRel.TrignoTrigger;
using Java.Util;

namespace VelleRel.Util
{
    public static class StringUtils
    {
        private static string[] keys = { "ACC", "GYRO" };

        #region Description Extension

        /// <summary>
        /// Looks up the field named by the value's ToString, takes its first DescriptionAttribute,
        /// and falls back to the member name when there is none.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            return
                value.GetType()
                    .GetField(value.ToString())
                    .GetCustomAttributes(false)
                    .Where(a => a is DescriptionAttribute)
                    .FirstOrDefault() is DescriptionAttribute attribute
                    ? attribute.Description
                    : value.ToString();
        }

        /// <summary>
        /// The enum type comes from the runtime type of the boxed value; T only has to be a struct.
        /// </summary>
        public static string GetDescription<T>(this object enumerationValue)
            where T : struct
        {
            var type = enumerationValue.GetType();
            if (!type.IsEnum)
            {
                throw new ArgumentException("EnumerationValue must be of Enum type", nameof(enumerationValue));
            }

            //Tries to find a DescriptionAttribute for a potential friendly name
            //for the enum
            var memberInfo = type.GetMember(enumerationValue.ToString());
            if (memberInfo != null && memberInfo.Length > 0)
            {
                var attrs = memberInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);

                if (attrs != null && attrs.Length > 0)
                {
                    //Pull out the description value
                    return ((DescriptionAttribute)attrs[0]).Description;
                }
            }
            //If we have no description attribute, just return the ToString of the enum
            return enumerationValue.ToString();

        }

        /// <summary>
        /// Matches the description exactly and with case, returns default(T) when nothing matches,
        /// and lets SingleOrDefault throw when two members share the description.
        /// </summary>
        public static T GetEnumValueFromDescription<T>(string description)
        {
            var type = typeof(T);
            if (!type.IsEnum)
                throw new ArgumentException();
            var fields = type.GetFields();
            var tmp = fields.SelectMany(f => f.GetCustomAttributes(
                typeof(DescriptionAttribute), false), (f, a) => new
                { Field = f, Att = a }).Where(a => ((DescriptionAttribute)a.Att)
                    .Description == description).SingleOrDefault();
            return tmp == null ? default(T) : (T)tmp.Field.GetRawConstantValue();
        }

        /// <summary>
        /// Members without a DescriptionAttribute add nothing, so the list can be shorter than the
        /// enum; order follows Enum.GetNames.
        /// </summary>
        public static IEnumerable<string> GetDescriptions(Type type)
        {
            var descs = new List<string>();
            var names = Enum.GetNames(type);
            foreach (var name in names)
            {
                var field = type.GetField(name);
                var fds = field.GetCustomAttributes(typeof(DescriptionAttribute), true);
                foreach (DescriptionAttribute fd in fds)
                {
                    descs.Add(fd.Description);
                }
            }

            return descs;
        }

        #endregion


        #region Enum Extension

        /// <summary>
        /// Enum members are the public static fields of the type; the iterator is lazy, so the
        /// reflection runs only when it is enumerated.
        /// </summary>
        public static IEnumerable<TEnum> FilterEnumWithAttributeOf<TEnum, TAttribute>()
            where TEnum : struct
            where TAttribute : class
        {
            var type = typeof(TEnum);
            var members = type.GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.GetField);
            foreach (var mi in members)
            {
                var fAttribs = mi.GetCustomAttributes(typeof(TAttribute), false);
                if (fAttribs.Length > 0)
                {
                    yield return (TEnum)mi.GetValue(null);
                }
            }
        }

        /// <summary>
        /// Uses the same member lookup as GetDescription&lt;T&gt;, but only reports whether
        /// TAttribute is present.
        /// </summary>
        public static bool IsEnumContainAttribute<TAttribute>(this object enumerationValue)
            where TAttribute : class
        {
            var type = enumerationValue.GetType();
            if (!type.IsEnum)
            {
                throw new ArgumentException("EnumerationValue must be of Enum type", nameof(enumerationValue));
            }

            //Tries to find a DescriptionAttribute for a potential friendly name
            //for the enum
            var memberInfo = type.GetMember(enumerationValue.ToString());
            if (memberInfo != null && memberInfo.Length > 0)
            {
                var attrs = memberInfo[0].GetCustomAttributes(typeof(TAttribute), false);

                if (attrs != null && attrs.Length > 0) return true;
            }

            return false;
        }


        /// <summary>
        /// A member that has TAttribute but no DescriptionAttribute is skipped, not returned by
        /// name.
        /// </summary>
        public static IEnumerable<string> FilterStringEnumWithAttributeOf<TEnum, TAttribute>()
            where TEnum : struct
            where TAttribute : class
        {
            var type = typeof(TEnum);
            var members = type.GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.GetField);
            foreach (var mi in members)
            {
                var fAttribs = mi.GetCustomAttributes(typeof(TAttribute), false);
                if (fAttribs.Length > 0)
                {
                    var attrs = mi.GetCustomAttributes(typeof(DescriptionAttribute), false);
                    if (attrs != null && attrs.Length > 0)
                    {
                        //Pull out the description value
                        yield return ((DescriptionAttribute)attrs[0]).Description;
                    }
                }
            }
        }

        #endregion

        #region Format


        /// <summary>
        /// Drops the decimals when both are zero, so 3.00 becomes "3" while 3.10 stays "3.10". A
        /// value that rounds up (2.999 formats as "3.00") is shown as "3".
        /// </summary>
        public static string DoFormat2Dig(double myNumber)
        {
            var s = $"{myNumber:0.00}";

            if (s.EndsWith("00"))
            {
                // The text ends in "00" only when the value lies within half a hundredth of a
                // whole number, so Math.Round lands on that same number: 100.001 gives "100".
                return ((int)Math.Round(myNumber)).ToString();
            }
            else
            {
                return s;
            }
        }


        /// <summary>
        /// Same as DoFormat2Dig with four decimals: 5.0000 becomes "5".
        /// </summary>
        public static string DoFormat4Dig(double myNumber)
        {
            var s = $"{myNumber:0.0000}";

            if (s.EndsWith("0000"))
            {
                // Same rule at four places: 7.00001 gives "7".
                return ((int)Math.Round(myNumber)).ToString();
            }
            else
            {
                return s;
            }
        }

        public static bool SubStringExistInList(string str, List<string> list)
        {
            // True when any entry occurs anywhere in str, ignoring case; an empty list gives
            // false, and an empty entry always matches because IndexOf finds it at 0.
            return list.Any(t => str.IndexOf(t, StringComparison.OrdinalIgnoreCase) >= 0);
        }


        static string FindKey(string key, string source)
        {
            Dictionary<String, String> keys = new Dictionary<string, string>();

            var matches = Regex.Matches(source, @"(?<key>" + key + "):(.+?),", RegexOptions.IgnoreCase);

            // The key is spliced into the pattern as raw regex syntax; Groups[1] is the named key
            // group, since the pattern has no unnamed group, so the result is the matched key
            // text, matched with case, and its Value is empty when there is no match.
            return Regex.Match(source, @"(?<key>" + key + "):").Groups[1].Value;
        }

        static void FindKeys(IEnumerable<string> keywords, string source)
        {
            Dictionary<String, String> keys = new Dictionary<string, string>();

            String keysAsString = String.Join("|", keywords.ToArray());
            // Each value runs from just after a key's colon to the start of the next key match or
            // the end of source: "ACC:1,2 GYRO:3" gives ACC "1,2 " and GYRO "3".
            MatchCollection matches = Regex.Matches(source, @"(?<key>" + keysAsString + "):", RegexOptions.IgnoreCase);
            foreach (Match m in matches)
            {
                string key = m.Groups["key"].ToString();
                int start = m.Index + m.Length;

                Match next = m.NextMatch();
                int end = next.Success ? next.Index : source.Length;

                // Dictionary.Add throws ArgumentException when the same key text appears twice;
                // keys that differ only in case are stored separately.
                keys.Add(key, source.Substring(start, end - start));
            }

            foreach (KeyValuePair<string, string> kvp in keys)
            {
                Console.WriteLine("Key={0}, Value={1}", kvp.Key, kvp.Value);
            }
        }

        public static DateTime FromUnixTime(long unixTimeMillis, TimeSpan ts)
        {
            var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            var t = epoch.AddMilliseconds(unixTimeMillis);
            // The result keeps Utc kind while being shifted back by ts, so ts of two hours gives a
            // time two hours earlier.
            return t.Subtract(ts);
        }

        public static DateTime FromUndefinedTime(long unixTimeMillis)
        {
            var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified);
            // Unspecified kind, so later conversions treat it as neither local nor UTC.
            return epoch.AddMilliseconds(unixTimeMillis);
        }

        #endregion
        public static string GetUnitString(TransformChannelTypes? type)
        {
            if (type != null)
            {
                // Rms is tested first, then Acc, then Gyro, so a type marked with more than one
                // takes the first match; null or no marker gives "N/A".
                if (((TransformChannelTypes)type).IsEnumContainAttribute<RmsAttribute>())
                {
                    return "mV";
                }
                else if (((TransformChannelTypes)type).IsEnumContainAttribute<AccAttribute>())
                {
                    return "G";
                }
                else if (((TransformChannelTypes)type).IsEnumContainAttribute<GyroAttribute>())
                {
                    return "Dps";
                }
                else
                    return "N/A";
            }
            else
            {
                return "N/A";
            }
        }

        /// <summary>
        /// The number and unit are joined with no space between them. Every type in mV is scaled
        /// by 1000, so 0.0125 becomes "12.50mV".
        /// </summary>
        public static string GetThresholdString(TransformChannelTypes? type, float data)
        {
            string unit = string.Empty;
            string fdata = string.Empty;

            // A non-null type with none of the three markers still formats the number, but with no
            // unit text, unlike GetUnitString, which returns "N/A".
            if (type != null)
            {
                if (((TransformChannelTypes)type).IsEnumContainAttribute<RmsAttribute>())
                {
                    unit = "mV";
                }
                else if (((TransformChannelTypes)type).IsEnumContainAttribute<AccAttribute>())
                {
                    unit = "G";
                }
                else if (((TransformChannelTypes)type).IsEnumContainAttribute<GyroAttribute>())
                {
                    unit = "Dps";
                }


                if (unit == "mV")
                {
                    fdata = DoFormat2Dig(data * 1000);
                }
                else
                {
                    fdata = DoFormat2Dig(data);
                }



                return fdata + unit;
            }
            else
            {
                return "N/A";
            }
        }

        public static Calendar ConvertToCalendar(this DateTime date)
        {
            Calendar calendar = Calendar.Instance;
            // Java Calendar months count from 0, hence Month - 1; this Set call leaves
            // milliseconds and time zone as Calendar.Instance had them and ignores the DateTime
            // Kind.
            calendar.Set(date.Year, date.Month - 1, date.Day, date.Hour, date.Minute, date.Second);
            return calendar;
        }
    }
}
