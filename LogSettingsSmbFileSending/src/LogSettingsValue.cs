/*
 * Holds one log-sending setting: a file name, a daily, weekly or monthly interval, and the time,
 * weekday and day of month for it, each exposed as a read-write property over a private field.
 */
using System;

namespace LogSettingsSmbFileSending
{
    public enum LogSettingsInterval
    {
        Daily,
        Weekly,
        Monthly
    }

    public class LogSettingsValue
    {
        string logFileName;
        LogSettingsInterval logInterval;
        DateTime time;
        DayOfWeek weekday;
        /// <summary>
        /// The initializer of 1 is always overwritten, since the only constructor assigns MonthDay.
        /// </summary>
        int monthDay = 1;

        public LogSettingsValue(string logFileName,LogSettingsInterval logInterval,DateTime time,DayOfWeek weekday,int monthDay)
        {
            LogFileName = logFileName;
            LogInterval = logInterval;
            MonthDay = monthDay;
            WeekDay = weekday;
            Time = time;
        }

        public string LogFileName { get => logFileName; set => logFileName = value; }
        public LogSettingsInterval LogInterval { get => logInterval; set => logInterval = value; }
        public DateTime Time { get => time; set => time = value; }
        public DayOfWeek WeekDay { get => weekday; set => weekday = value; }
        public int MonthDay { get => monthDay; set => monthDay = value; }
    }
}
