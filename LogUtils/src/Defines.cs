using System.IO;

namespace LogUtils
{
    /// <summary>
    /// Folders, file names, registry paths and names shared by LogSettings, the LogService and the
    /// print-logging code.
    /// </summary>
    public static class Defines
    {
        /// <summary>
        /// Job logs and image logs waiting to be sent; SendFileController sends from this folder.
        /// </summary>
        public const string DIRECTORY_OUTPUT = @"C:\Logs\LogService\";
        public const string DIRECTORY_APPDATA = @"C:\Logs\LogService\AppData\";
        public const string DIRECTORY_SCANOUTPUT = @"C:\Logs\LogService\Scan\";
        /// <summary>
        /// Spool folder used when the registry gives none for a printer.
        /// </summary>
        public const string DIRECTORY_EMF_FILE = @"C:\Windows\System32\spool\PRINTERS\";

        public static readonly string DATAFILENAME_FULLPATH = Path.Combine(DIRECTORY_APPDATA, "LogSettings.dat");
        public static readonly string CHANGEHISTORY_FULLPATH = Path.Combine(DIRECTORY_APPDATA, "ChangeHistory.dat");

        /// <summary>
        /// Maximum number of sending interval changes kept in the data file.
        /// </summary>
        public const int MAX_HISTORY = 200;

        public const string SERVICENAME = "LogService";
        /// <summary>
        /// App.config appSettings key of the supported models, separated by ';'.
        /// </summary>
        public const string APPCONFIG_KEY = "SupportedModels";

        /// <summary>
        /// LogReport.LogType: 0 | Print, 1 | Scan
        /// </summary>
        public const string LOGTYPE_PRINT = "0";
        public const string LOGTYPE_SCAN = "1";

        public const string REGISTRYPATH_STATMON = @"SOFTWARE\LogService\StatusMonitor";
        public const string REGISTRYPATH_DRIVER = @"SYSTEM\CurrentControlSet\Control\Print\Printers";
        public const string REGKEY_SERIALNUMBER = "SerialNumber";
        public const string REGKEY_SPOOLDIRECTORY = "SpoolDirectory";

        /// <summary>
        /// Result codes of SendFileController.ManualSending
        /// </summary>
        public enum ManaulSendingResult
        {
            SUCCESS = 0,
            FAILED_EMPTY = 1,
            FAILED_ERROR = 2
        }
    }

    /// <summary>
    /// SendingInterval.IntervalModeIndex
    /// </summary>
    public enum eIntervalMode
    {
        OneCycle = 0,   // daily
        EveryWeek = 1,
        EveryMonth = 2
    }

    public enum eTypeManualScheduled
    {
        Manual,
        Scheduled
    }

    /// <summary>
    /// The values LogHistory.EventLogRecord(int) records as SendingFailed and LogsSent.
    /// </summary>
    public enum eEventLogResultType
    {
        Error = 3,
        Success = 4
    }
}
