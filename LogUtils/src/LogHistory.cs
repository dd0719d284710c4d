/*
 * Keeps an event and change history as three parallel string lists, where index i of DateAndTime,
 * History and Type together forms one entry, oldest first. The EventLogRecord overloads append
 * entries for sending, upload and other events, and the upload overload then calls
 * CompareCurrentPrevious, which adds one entry per configuration setting that differs between two
 * ImageLogClassData snapshots. CheckEntryNumber runs before each append, so the lists hold 200
 * entries, or 201 just after an append. CreateChangeHistoryXML writes the entries newest first to
 * a timestamped XML file, and DeleteLogHistory removes the stored history file and empties the
 * lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;

namespace LogUtils
{
    [Serializable]
    public class LogHistory
    {
        /// <summary>
        /// The three lists must stay the same length and index-aligned, because CheckEntryNumber
        /// and CreateChangeHistoryXML read all three at the same position.
        /// </summary>
        public List<string> DateAndTime { get; set; } = new List<string>();
        public List<string> History { get; set; } = new List<string>();
        public List<string> Type { get; set; } = new List<string>();


        /// <summary>
        /// Indexed by LogMode.JobLogFormat: 0 gives XML and 1 gives CSV, and any other value makes
        /// the lookup in CompareCurrentPrevious throw.
        /// </summary>
        private static string[] JobLogFileFormat = { "XML", "CSV" };
        /// <summary>
        /// Scratch text for building one History message in CompareCurrentPrevious; it is set to
        /// empty after each message is added.
        /// </summary>
        private string compile;

        /// <summary>
        /// Values run from 0 to 4 in declaration order; callers pass them as int to the
        /// EventLogRecord overloads.
        /// </summary>
        public enum EventType
        {
            UploadConfig = 0,
            GenerateConfig,
            LimitReached,
            SendingFailed,
            LogsSent,
        }

        /// <summary>
        /// True only when all four server fields are non-empty; a null or empty value in any of
        /// them gives false. serverSettings itself must not be null.
        /// </summary>
        bool ValidateInputs(ServerSettings serverSettings)
        {
            // If any of the server settings is empty then return false
            if (string.IsNullOrEmpty(serverSettings.IPaddress))
                return false;

            if (string.IsNullOrEmpty(serverSettings.FolderPath))
                return false;

            if (string.IsNullOrEmpty(serverSettings.Username))
                return false;

            if (string.IsNullOrEmpty(serverSettings.Password))
                return false;

            return true;
        }

        /// <summary>
        /// String equality here is ordinal and case-sensitive, so a field differing only in case
        /// counts as a change, and so does null against an empty string.
        /// </summary>
        bool CompareServerInputs(ServerSettings New, ServerSettings Old)
        {
            // If any of the server setting is different, return true
            if (New.IPaddress != Old.IPaddress)
            {
                return true;
            }
            if (New.FolderPath != Old.FolderPath)
                return true;
            if (New.Username != Old.Username)
                return true;
            if (New.Password != Old.Password)
                return true;

            return false;
        }

        /// <summary>
        /// Maps an interval mode to its localized label; a value that matches no case yields an
        /// empty string. The local compile hides the field of the same name.
        /// </summary>
        public string DetermineSendingInterval(int interval)
        {
            string compile = "";

            switch (interval)
            {
                // Each case label is an eIntervalMode value cast to int, so the caller's int must
                // follow that numbering.
                case (int)eIntervalMode.OneCycle:
                    compile = LogUtils.Resources.StringResources.sending_interval_daily;
                    break;
                case (int)eIntervalMode.EveryWeek:
                    compile = LogUtils.Resources.StringResources.sending_interval_weekly;
                    break;
                case (int)eIntervalMode.EveryMonth:
                    compile = LogUtils.Resources.StringResources.sending_interval_monthly;
                    break;
                default:
                    break;
            }
            return compile;
        }

        /// <summary>
        /// 0 maps to Monday and so on through 6 to Sunday, unlike System.DayOfWeek, where 0 is
        /// Sunday; any other value yields an empty string.
        /// </summary>
        public string DetermineDays(int DayofWeek)
        {
            string day = "";
            switch (DayofWeek)
            {
                case 0:
                    day = LogUtils.Resources.StringResources.sending_interval_monday;
                    break;
                case 1:
                    day = LogUtils.Resources.StringResources.sending_interval_tuesday;
                    break;
                case 2:
                    day = LogUtils.Resources.StringResources.sending_interval_wednesday;
                    break;
                case 3:
                    day = LogUtils.Resources.StringResources.sending_interval_thursday;
                    break;
                case 4:
                    day = LogUtils.Resources.StringResources.sending_interval_friday;
                    break;
                case 5:
                    day = LogUtils.Resources.StringResources.sending_interval_saturday;
                    break;
                case 6:
                    day = LogUtils.Resources.StringResources.sending_interval_sunday;
                    break;
                default:
                    break;
            }
            return day;
        }

        //Checks if log history exceeds 200
        //delete beginning entry if that happens
        // 200 - maximum amount of entries inside log history xml file
        public void CheckEntryNumber()
        {
            // Lists used for temporarily storing the history, date and time and type of changes
            List<string> DateMem = new List<string>();

            List<string> HistMem = new List<string>();

            List<string> TypeMem = new List<string>();

            // Copies entries 1 to 200 into new lists, so at 201 entries only the oldest, index 0,
            // is dropped. History and Type must hold at least as many items as DateAndTime.
            if (DateAndTime.Count > 200)
            {
                for(int i = 0; i < 200; i++)
                {
                    DateMem.Add(this.DateAndTime[i + 1]);
                    HistMem.Add(this.History[i + 1]);
                    TypeMem.Add(this.Type[i + 1]);
                }

                // The properties now point at new list objects, so a reference to the previous
                // lists held elsewhere no longer follows this history.
                this.DateAndTime = DateMem;
                this.History = HistMem;
                this.Type = TypeMem;
            }
        }

        /// <summary>
        /// Compares only hour and minute, ignoring day, date and interval mode, and gives false
        /// when either argument is null. For example, 9:05 weekly and 9:05 monthly count as equal.
        /// </summary>
        public bool isTimeIntervalEqual(SendingInterval sendingintervalnew, SendingInterval sendingintervalold)
        {
            bool output = false;

            // if any of the setting values does not match then output false 
            if (sendingintervalnew != null && sendingintervalold != null)
            {
                if ((sendingintervalnew.HourlyIndex == sendingintervalold.HourlyIndex)
                    && (sendingintervalnew.MinutesIndex == sendingintervalold.MinutesIndex)
                    )
                {
                    output = true;
                }
                else
                {
                    output = false;
                }
            }
            return output;
        }

        /// <summary>
        /// Returns true when any of the five fields differs. It returns false when either argument
        /// is null, so a missing old interval goes to the separate null branch in
        /// CompareCurrentPrevious.
        /// </summary>
        public bool isSendingIntervalChanged(SendingInterval sendingintervalnew, SendingInterval sendingintervalold)
        {
            bool output = false;

            // if any of the setting values does not match then output true 
            if (sendingintervalnew != null && sendingintervalold != null)
            {
                if ((sendingintervalnew.HourlyIndex == sendingintervalold.HourlyIndex)
                    && (sendingintervalnew.MinutesIndex == sendingintervalold.MinutesIndex)
                    && (sendingintervalnew.DateIndex == sendingintervalold.DateIndex)
                    && (sendingintervalnew.DayOfWeekIndex == sendingintervalold.DayOfWeekIndex)
                    && (sendingintervalnew.IntervalModeIndex == sendingintervalold.IntervalModeIndex)
                    )
                {
                    output = false;
                }
                else
                {
                    output = true;
                }
            }
            return output;
        }

        // Overloading of the method EventLog
        // For Configuration Sending
        public void EventLogRecord(int EventLogType, int sent, int total)
        {
            // Trimming first keeps the count at 200 or below before the new entry is added.
            CheckEntryNumber();
            // Only LogsSent is recorded; any other value changes nothing except the trim.
            if (EventLogType == (int)EventType.LogsSent)
            {
                CheckEntryNumber();
                // Timestamps are stored as DateTime.Now.ToString(), so their text follows the
                // current culture at the moment of recording.
                DateAndTime.Add(System.DateTime.Now.ToString());
                // The resource text becomes part of the format string, so sent=3 and total=5 give
                // that text followed by 3/5; a brace inside the resource text would be read as a
                // format item.
                History.Add(String.Format(LogUtils.Resources.StringResources.msg_sending_success + "{0}/{1}", sent, total));
                Type.Add(LogUtils.Resources.StringResources.label_Event);
            }
        }

        // Overloading of the Method EventLog
        // For transfering the configurations (IMAGE LOG)
        public void EventLogRecord(ImageLogClassData ClassDataNew, ImageLogClassData ClassDataOld, int EventLogType)
        {
            CheckEntryNumber();
            // Only UploadConfig is recorded. After the upload entry, the per-setting change entries
            // are added right behind it.
            if (EventLogType == (int)EventType.UploadConfig)
            {
                CheckEntryNumber();
                DateAndTime.Add(System.DateTime.Now.ToString());
                History.Add(LogUtils.Resources.StringResources.label_uploadconfigfile);
                Type.Add(LogUtils.Resources.StringResources.label_Event);
                // Each change entry added there takes its own DateTime.Now, so its timestamp can
                // differ slightly from the upload entry's.
                CompareCurrentPrevious(ClassDataNew, ClassDataOld);
            }
        }
        // Method is used for logging the events 
        // 1 - GENERATE NEW CONFIG FILE
        // 2 - SIZE LIMIT REACHED
        // 3 - SENDING FAILED
        // 4 - SUCCESSFULLY SENT TO SERVER
        public void EventLogRecord(int EventLogType)
        {
            // The numbered list above matches the enum, GenerateConfig being 1 through LogsSent 4.
            // UploadConfig (0) and unknown values add nothing here; uploads are recorded by the
            // ImageLogClassData overload.
            CheckEntryNumber();
            switch (EventLogType)
            {
                case (int)EventType.GenerateConfig: // GenerateConfig
                    CheckEntryNumber();
                    DateAndTime.Add(System.DateTime.Now.ToString());
                    History.Add(LogUtils.Resources.StringResources.label_generateconfigfile);
                    Type.Add(LogUtils.Resources.StringResources.label_Event);
                    break;
                case (int)EventType.LimitReached: // LimitReached
                    CheckEntryNumber();
                    DateAndTime.Add(System.DateTime.Now.ToString());
                    History.Add(LogUtils.Resources.StringResources.msg_storage_maxsizelimitevent);
                    // Only the size-limit event uses label_limit as its type; the other events
                    // here use label_Event.
                    Type.Add(LogUtils.Resources.StringResources.label_limit);
                    break;
                case (int)EventType.SendingFailed: // SendingFailed
                    CheckEntryNumber();
                    DateAndTime.Add(System.DateTime.Now.ToString());
                    History.Add(LogUtils.Resources.StringResources.msg_sending_failed_error);
                    Type.Add(LogUtils.Resources.StringResources.label_Event);
                    break;
                case (int)EventType.LogsSent: // LogsSent
                    CheckEntryNumber();
                    DateAndTime.Add(System.DateTime.Now.ToString());
                    History.Add(LogUtils.Resources.StringResources.msg_logs_send_success);
                    Type.Add(LogUtils.Resources.StringResources.label_Event);
                    break;
                default:
                    break;
            }
        }

        // The codes below is executed when there is a change in the configuration file
        public bool CompareCurrentPrevious(ImageLogClassData ClassDataNew, ImageLogClassData ClassDataOld)
        {
            // ClassDataOld and ClassDataNew.LogMode must be non-null, since both are dereferenced
            // without a check. A null ClassDataOld.LogMode means there are no previous settings
            // and selects the first-time branches below. Each section adds at most one entry after
            // a trim.
            CheckEntryNumber();

            if (ClassDataOld.LogMode != null)
            {
                if (ClassDataNew.LogMode.IsEnabled != ClassDataOld.LogMode.IsEnabled)
                {
                    DateAndTime.Add(System.DateTime.Now.ToString());
                    // Only 1 counts as on here; 0 or any other value logs off.
                    if (ClassDataNew.LogMode.IsEnabled == 1)
                    {
                        compile = LogUtils.Resources.StringResources.label_image_log_function + " " + LogUtils.Resources.StringResources.label_on;
                    }
                    else
                    {
                        compile = LogUtils.Resources.StringResources.label_image_log_function + " " + LogUtils.Resources.StringResources.label_off;
                    }
                    History.Add(compile);
                    Type.Add(LogUtils.Resources.StringResources.label_update);
                    compile = "";
                }
            }
            else
            {
                // With no previous log mode, any nonzero IsEnabled logs on, and 0 logs nothing.
                if (ClassDataNew.LogMode.IsEnabled != 0)
                {
                    DateAndTime.Add(System.DateTime.Now.ToString());
                    compile = LogUtils.Resources.StringResources.label_image_log_function + " " + LogUtils.Resources.StringResources.label_on;
                    History.Add(compile);
                    Type.Add(LogUtils.Resources.StringResources.label_update);
                    compile = "";
                }
            }
            CheckEntryNumber();
            // Check if there's an update to the time settings
            // Current setting is different from old setting or if there's no old settings
            if (isSendingIntervalChanged(ClassDataNew.SendingInterval, ClassDataOld.SendingInterval)
                && ClassDataNew.LogMode.IsEnabled == 1)
            {
                // Requires IsEnabled to be exactly 1. The message lines are joined with CRLF:
                // label_new, interval, time and an optional day or date line, then label_old and
                // the same lines for the old interval.
                DateAndTime.Add(System.DateTime.Now.ToString());
                compile = LogUtils.Resources.StringResources.label_new;
                compile += "\r\n" + LogUtils.Resources.StringResources.label_sending_interval + DetermineSendingInterval(ClassDataNew.SendingInterval.IntervalModeIndex);
                compile += "\r\n" + LogUtils.Resources.StringResources.label_sending_time + ClassDataNew.SendingInterval.HourlyIndex + ":";
                // Minutes are padded to two digits but hours are not: hour 9 with minute 5 gives
                // 9:05, and minute 30 gives 9:30.
                if (ClassDataNew.SendingInterval.MinutesIndex < 10)
                {
                    compile += "0" + ClassDataNew.SendingInterval.MinutesIndex;
                }
                else
                {
                    compile += ClassDataNew.SendingInterval.MinutesIndex;
                }

                switch (ClassDataNew.SendingInterval.IntervalModeIndex)
                {
                    case (int)eIntervalMode.EveryWeek:
                        compile += "\r\n" + LogUtils.Resources.StringResources.label_sending_day + DetermineDays(ClassDataNew.SendingInterval.DayOfWeekIndex);
                        break;
                    case (int)eIntervalMode.EveryMonth:
                        // DateIndex is zero-based, so index 0 is shown as 1.
                        compile += "\r\n" + LogUtils.Resources.StringResources.label_sending_date + (ClassDataNew.SendingInterval.DateIndex + 1).ToString();
                        break;
                    case (int)eIntervalMode.OneCycle:
                    default:
                        break;
                }
                compile += "\r\n" + LogUtils.Resources.StringResources.label_old + "\r\n";
                compile += LogUtils.Resources.StringResources.label_sending_interval + DetermineSendingInterval(ClassDataOld.SendingInterval.IntervalModeIndex);
                compile += "\r\n" + LogUtils.Resources.StringResources.label_sending_time + ClassDataOld.SendingInterval.HourlyIndex + ":";
                if (ClassDataOld.SendingInterval.MinutesIndex < 10)
                {
                    compile += "0" + ClassDataOld.SendingInterval.MinutesIndex;
                }
                else
                {
                    compile += ClassDataOld.SendingInterval.MinutesIndex;
                }
                switch (ClassDataOld.SendingInterval.IntervalModeIndex)
                {
                    case (int)eIntervalMode.EveryWeek:
                        compile += "\r\n" + LogUtils.Resources.StringResources.label_sending_day + DetermineDays(ClassDataOld.SendingInterval.DayOfWeekIndex);
                        break;
                    case (int)eIntervalMode.EveryMonth:
                        compile += "\r\n" + LogUtils.Resources.StringResources.label_sending_date + (ClassDataOld.SendingInterval.DateIndex + 1).ToString();
                        break;
                    case (int)eIntervalMode.OneCycle:
                    default:
                        break;
                }
                History.Add(compile);
                Type.Add(LogUtils.Resources.StringResources.label_update);
                compile = "";
            }else if (ClassDataOld.SendingInterval == null && ClassDataNew.LogMode.IsEnabled == 1)
            {
                // Writes only the new interval block, with no label_old section, since there is no
                // old interval to show; ClassDataNew.SendingInterval must be non-null here.
                DateAndTime.Add(System.DateTime.Now.ToString());
                compile = LogUtils.Resources.StringResources.label_new;
                compile += "\r\n" + LogUtils.Resources.StringResources.label_sending_interval + DetermineSendingInterval(ClassDataNew.SendingInterval.IntervalModeIndex);
                compile += "\r\n" + LogUtils.Resources.StringResources.label_sending_time + ClassDataNew.SendingInterval.HourlyIndex + ":";
                if (ClassDataNew.SendingInterval.MinutesIndex < 10)
                {
                    compile += "0" + ClassDataNew.SendingInterval.MinutesIndex;
                }
                else
                {
                    compile += ClassDataNew.SendingInterval.MinutesIndex;
                }

                switch (ClassDataNew.SendingInterval.IntervalModeIndex)
                {
                    case (int)eIntervalMode.EveryWeek:
                        compile += "\r\n" + LogUtils.Resources.StringResources.label_sending_day + DetermineDays(ClassDataNew.SendingInterval.DayOfWeekIndex);
                        break;
                    case (int)eIntervalMode.EveryMonth:
                        compile += "\r\n" + LogUtils.Resources.StringResources.label_sending_date + (ClassDataNew.SendingInterval.DateIndex + 1).ToString();
                        break;
                    case (int)eIntervalMode.OneCycle:
                    default:
                        break;
                }
                History.Add(compile);
                Type.Add(LogUtils.Resources.StringResources.label_update);
                compile = "";
            }



            CheckEntryNumber();
            // If old settings is not empty 
            // OR if old log mode is empty but new log mode is enabled
            // Store size limit setting has changed
            if ((ClassDataOld.LogMode != null
                && ClassDataNew.LogMode.IsEnabled == 1
                && ClassDataNew.LogMode.SizeLimit != ClassDataOld.LogMode.SizeLimit
                ) ^ (ClassDataOld.LogMode == null && ClassDataNew.LogMode.IsEnabled == 1))
            {
                // The two sides of the ^ cannot both be true, one requiring an old LogMode and the
                // other none, so the XOR acts as an OR. Example: old limit 100, new limit 200 with
                // logging enabled gives label_storesizelimit followed by 200.
                DateAndTime.Add(System.DateTime.Now.ToString());
                History.Add(LogUtils.Resources.StringResources.label_storesizelimit + " " + ClassDataNew.LogMode.SizeLimit);
                Type.Add(LogUtils.Resources.StringResources.label_update);
            }
            CheckEntryNumber();
            // Server setting has to be changed and not empty
            if ((ClassDataOld.ServerSettings != null
                && CompareServerInputs(ClassDataNew.ServerSettings, ClassDataOld.ServerSettings)
                && ClassDataNew.LogMode.IsEnabled == 1
                && ValidateInputs(ClassDataNew.ServerSettings))
                ||
                (ClassDataOld.LogMode == null 
                && ClassDataNew.LogMode.IsEnabled == 1
                && ValidateInputs(ClassDataNew.ServerSettings)))
            {
                // The second alternative tests the old LogMode rather than the old ServerSettings,
                // so a first-time setup logs this entry whenever the new settings are complete.
                // Only the label is recorded, not the address, user name or password.
                DateAndTime.Add(System.DateTime.Now.ToString());
                History.Add(LogUtils.Resources.StringResources.label_server_setting);
                Type.Add(LogUtils.Resources.StringResources.label_update);
            }
            CheckEntryNumber();
            // Same XOR pattern as the size-limit check: the entry is added when an enabled
            // configuration switches format, or for an enabled first-time setup.
            if ((ClassDataOld.LogMode != null
                && ClassDataNew.LogMode.JobLogFormat != ClassDataOld.LogMode.JobLogFormat 
                && ClassDataNew.LogMode.IsEnabled == 1)
                ^ (ClassDataOld.LogMode == null && ClassDataNew.LogMode.IsEnabled == 1))
            {
                // For example, JobLogFormat 1 gives the label followed by CSV.
                compile = LogUtils.Resources.StringResources.label_joblogfileformat + " " + JobLogFileFormat[ClassDataNew.LogMode.JobLogFormat];
                DateAndTime.Add(System.DateTime.Now.ToString());
                History.Add(compile);
                Type.Add(LogUtils.Resources.StringResources.label_update);
                compile = "";
            }

            // The result is true on every path, so callers cannot tell from it whether any entry
            // was added.
            return true;
        }

        // This method is called when there is an update inside the log history
        // This will create a new XML file for the history
        public string CreateChangeHistoryXML()
        {
            string filename = "";
            string domainUser = "";
            List<LogHistoryXML> ChangeHistory = new List<LogHistoryXML>();

            filename = "EVENTLOG_";
            // Every part comes from the same moment.
            System.DateTime now = System.DateTime.Now;
            // The name is EVENTLOG_ followed by 14 digits (year, month, day, then hour on a
            // 24-hour clock, minute and second) and then .xml, so two calls within the same second
            // produce the same name.
            filename += now.ToString("yyyy");
            filename += now.ToString("MM");
            filename += now.ToString("dd");
            filename += now.ToString("HH");
            filename += now.ToString("mm");
            filename += now.ToString("ss") + ".xml";

            
            // Stored as domain and user name of the account running the process, in the first
            // element of the file, which carries no entry data.
            domainUser = Environment.UserDomainName + "\\" + Environment.UserName;

            // The file lists the entries newest first; the in-memory lists are turned back to
            // oldest first once the file is written.
            DateAndTime.Reverse();
            History.Reverse();
            Type.Reverse();

            LogHistoryXML element = new LogHistoryXML();
            {
                element.username = domainUser;
            }
            ChangeHistory.Add(element);

            // Index i reads the same position of all three reversed lists, so History and Type
            // must be at least as long as DateAndTime.
            for (int i = 0; i < DateAndTime.Count; i++)
            {
                LogHistoryXML entry = new LogHistoryXML();
                {
                    entry.DateAndTime = DateAndTime[i];
                    entry.History = History[i];
                    entry.Type = Type[i];
                }
                ChangeHistory.Add(entry);
            }

            // The order is restored before XMLSerializeToFile runs, so the in-memory lists are
            // oldest first again even if writing fails.
            DateAndTime.Reverse();
            History.Reverse();
            Type.Reverse();

            Utils.XMLSerializeToFile(ChangeHistory, Path.Combine(Defines.DIRECTORY_OUTPUT, filename));
            // Only the file name is returned; the file itself is under Defines.DIRECTORY_OUTPUT.
            return filename;
        }

        // Method for deleting the Log history
        public void DeleteLogHistory()
        {
            // The lists are cleared only when that file exists; if it is absent, the in-memory
            // history is kept.
            if (File.Exists(Defines.CHANGEHISTORY_FULLPATH))
            {
                File.Delete(Defines.CHANGEHISTORY_FULLPATH);
                DateAndTime = new List<string>();
                History = new List<string>();
                Type = new List<string>();
            }
        }
    }
}
