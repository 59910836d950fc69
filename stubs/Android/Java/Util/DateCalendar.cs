// Stand-in for java.util.Date and java.util.Calendar as Xamarin binds them (Mono.Android).
// Both hold an instant in milliseconds since the Unix epoch; Calendar fields are in local time,
// with months counted from 0 as in Java.
using System;

namespace Java.Util
{
    public class Date : Java.Lang.Object
    {
        public Date(long milliseconds)
        {
            Time = milliseconds;
        }

        /// <summary>Milliseconds since 1970-01-01T00:00:00Z.</summary>
        public long Time { get; set; }

        public override string ToString()
        {
            return DateTimeOffset.FromUnixTimeMilliseconds(Time).ToLocalTime().ToString("ddd MMM dd HH:mm:ss yyyy");
        }
    }

    public class Calendar : Java.Lang.Object
    {
        private long _millis = DateTimeOffset.Now.ToUnixTimeMilliseconds();

        public static Calendar Instance
        {
            get { return new Calendar(); }
        }

        public Date Time
        {
            get { return new Date(_millis); }
            set { _millis = value.Time; }
        }

        /// <summary>Sets the local date and time fields; month is 0-based, milliseconds are kept.</summary>
        public void Set(int year, int month, int day, int hourOfDay, int minute, int second)
        {
            DateTime now = DateTimeOffset.FromUnixTimeMilliseconds(_millis).LocalDateTime;
            DateTime local = new DateTime(year, 1, 1, 0, 0, 0, DateTimeKind.Local)
                .AddMonths(month).AddDays(day - 1).AddHours(hourOfDay).AddMinutes(minute).AddSeconds(second)
                .AddMilliseconds(now.Millisecond);
            _millis = new DateTimeOffset(local).ToUnixTimeMilliseconds();
        }
    }
}
