using System;
using System.Collections.Generic;

namespace LogUtils
{
    /// <summary>
    /// The settings LogSettings saves to the data file and the LogService reads. A null LogMode or
    /// ServerSettings means it was never set; the other parts start empty, so a generated
    /// configuration file, which carries only those two, loads with a schedule, user and history.
    /// </summary>
    [Serializable]
    public class ImageLogClassData
    {
        public LogMode LogMode { get; set; }
        public SendingInterval SendingInterval { get; set; } = new SendingInterval();
        public ServerSettings ServerSettings { get; set; }
        public User User { get; set; } = new User();
        public List<string> SupportedModels { get; set; }
        public ChangeHistory ChangeHistory { get; set; } = new ChangeHistory();
    }

    /// <summary>
    /// Sending schedule as the indexes of LogSettings' combo boxes.
    /// </summary>
    [Serializable]
    public class SendingInterval
    {
        /// <summary>
        /// 0 daily | 1 weekly | 2 monthly
        /// </summary>
        public int IntervalModeIndex { get; set; }
        /// <summary>
        /// Hour 0-23
        /// </summary>
        public int HourlyIndex { get; set; }
        /// <summary>
        /// Minute 0-59
        /// </summary>
        public int MinutesIndex { get; set; }
        /// <summary>
        /// 0 Monday ... 6 Sunday
        /// </summary>
        public int DayOfWeekIndex { get; set; }
        /// <summary>
        /// 0-30 for day 1-31
        /// </summary>
        public int DateIndex { get; set; }
    }

    /// <summary>
    /// Network share the logs are sent to.
    /// </summary>
    [Serializable]
    public class ServerSettings
    {
        public string IPaddress { get; set; }
        public string FolderPath { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// \\IPaddress\FolderPath
        /// </summary>
        public string NetworkUri { get; set; }
    }

    [Serializable]
    public class ChangeHistory
    {
        public List<SendingIntervalChanges> SendingIntervalChanges { get; set; } = new List<SendingIntervalChanges>();
    }

    [Serializable]
    public class SendingIntervalChanges
    {
        public SendingInterval OldSettings { get; set; }
        public SendingInterval NewSettings { get; set; }
        public string ModificationTime { get; set; }
        public string User { get; set; }
    }
}
