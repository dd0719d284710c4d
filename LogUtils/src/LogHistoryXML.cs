using System;

namespace LogUtils
{
    /// <summary>
    /// One element of the change history file sent to the server: the first holds the user name,
    /// the others one entry each.
    /// </summary>
    [Serializable]
    public class LogHistoryXML
    {
        public string username { get; set; }
        public string DateAndTime { get; set; }
        public string History { get; set; }
        public string Type { get; set; }
    }
}
