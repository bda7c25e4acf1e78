/*
 * Converts between DateTime and millisecond counts since 1970-01-01. One tick is 100 ns, so
 * dividing by 10000 gives milliseconds; for example, timestamp 1000 maps back to 00:00:01 on that
 * day.
 */
using System;

namespace Fenratro.Resource
{
    /// <summary>
    /// 時間轉換工具
    /// </summary>
    public class TimeChanger
    {
        public static long GetTimestamp(DateTime dateTime)
        {
            DateTime TIME_ZONE = new DateTime(1970, 1, 1, 0, 0, 0, 0);

            return (dateTime.Ticks - TIME_ZONE.Ticks) / 10000;   //除10000調整為13位
        }

        public static DateTime GetDateTime(long timestamp)
        {
            DateTime TIME_ZONE = new DateTime(1970, 1, 1, 0, 0, 0, 0);

            long lTime = TIME_ZONE.Ticks + (timestamp * 10000);

            return new DateTime(lTime);
        }

    }
}
