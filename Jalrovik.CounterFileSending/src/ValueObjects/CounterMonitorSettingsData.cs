/*
 * Serializable settings and event-log types that DataController writes as encrypted binary files
 * and, for the log, also as XML. CounterMonitorSettingsData groups the scheduling values that
 * ScheduledSending reads with the server settings. LogHistory holds the LogEvent list that
 * LogEventRecord appends to, and each event can carry old and new scheduling values.
 */
using System;
using System.Collections.Generic;
using Jalrovik.CoreServices.Services.Configuration;

namespace Jalrovik.CounterFileSending.ValueObjects
{
    [Serializable]
    public class CounterMonitorSettingsData
    {
        public GeneralSettingsSchedulingValue GeneralSettingsSchedulingValue { get; set; }
        public ServerSettingsData ServerSettings { get; set; }
    }

    [Serializable]
    public class GeneralSettingsSchedulingValue
    {
        /// <summary>
        /// XmlSerializer needs this constructor, since it reaches this type through LogEventDetail
        /// when the log is exported as XML.
        /// </summary>
        public GeneralSettingsSchedulingValue() { }

        public GeneralSettingsSchedulingValue(FileFormat counterFileFormat, SendingInterval sendingInterval, int hour, int minute, DayOfWeek day, int date)
        {
            CounterFileFormat = counterFileFormat;
            SendingInterval = sendingInterval;
            this.hour = hour;
            this.minute = minute;
            Day = day;
            Date = date;
        }
        private FileFormat counterFileFormat;
        public FileFormat CounterFileFormat
        {
            get { return counterFileFormat; }
            set { counterFileFormat = value; }
        }

        private SendingInterval sendingInterval;
        public SendingInterval SendingInterval
        {
            get { return sendingInterval; }
            set { sendingInterval = value; }
        }

        private int hour;
        /// <summary>
        /// ScheduledSending uses Hour and Minute as cron fields, so Quartz accepts only 0-23 here
        /// and 0-59 for Minute.
        /// </summary>
        public int Hour
        {
            get { return hour; }
            set { hour = value; }
        }

        private int minute;
        public int Minute
        {
            get { return minute; }
            set { minute = value; }
        }

        private DayOfWeek day;
        public DayOfWeek Day
        {
            get { return day; }
            set { day = value; }
        }

        /// <summary>
        /// Defaults to 1, so an object built without the full constructor still names a real day of
        /// the month; ScheduledSending adds extra triggers for values above 28.
        /// </summary>
        private int date = 1;
        public int Date
        {
            get { return date; }
            set { date = value; }
        }

        /// <summary>
        /// Puts the values on separate lines in constructor order: format, interval, hour, minute,
        /// day and date.
        /// </summary>
        public override string ToString()
        {
            return CounterFileFormat.ToString() + "\n" + SendingInterval.ToString()
                    + "\n" + Hour.ToString() + "\n" + Minute.ToString() + "\n" + Day.ToString() + "\n" + Date.ToString();
        }
    }

    [Serializable]
    public class ServerSettingsData
    {
        public string IPaddress { get; set; }
        public string NetworkUri { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string FolderPath { get; set; }

        /// <summary>
        /// Prints a fixed mask in place of Password.
        /// </summary>
        public override string ToString()
        {
            return "ServerSettings.IPaddress = " + IPaddress + "\n"
                   + "ServerSettings.NetworkUri = " + NetworkUri + "\n"
                   + "ServerSettings.Username = " + Username + "\n"
                   + "ServerSettings.Password = ********\n"
                   + "ServerSettings.FolderPath = " + FolderPath;
        }

    }

    [Serializable]
    public class LogEvent
    {
        public LogEvent()
        {
            // Records the Windows account that creates the event. BinaryFormatter does not run
            // constructors when deserializing, so events read back keep their stored name.
            Username = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
        }

        public enum EventType
        {
            Export,
            Import,
            Send,
            Update
        };
        public string Username { get; set; }
        public string DateAndTime { get; set; }
        public string History { get; set; }
        public EventType Type { get; set; }
        public string Result { get; set; }
        public string UpdateHistory { get; set; }        
        public LogEventDetail LogEventDetails { get; set; }
    }

    [Serializable]
    public class LogEventDetail
    {
        public GeneralSettingsSchedulingValue OldLogEvent { get; set; }
        public GeneralSettingsSchedulingValue NewLogEvent { get; set; }
    }

    [Serializable]
    public class LogHistory
    {
        public List<LogEvent> LogEventHistory { get; set; }
    }
}
