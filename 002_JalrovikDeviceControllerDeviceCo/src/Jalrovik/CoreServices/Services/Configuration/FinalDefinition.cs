namespace Jalrovik.CoreServices.Services.Configuration
{
    /// <summary>
    /// Fixed folders and file names of the counter tool. The folders end with a separator, because
    /// callers append file names to them directly.
    /// </summary>
    public static class FinalDefinition
    {
        public const string APP_DATA = @"C:\ProgramData\CounterMonitor\";
        public const string COUNTERMONITOR_SETTINGSDATA_FILENAME = "CounterMonitorSettings.dat";
        public const string COUNTERMONITOR_LOGEVENTSHISTORYDATA = "LogEventsHistory.dat";
        public const string COUNTERMONITOR_MYDOCUMENTS_PATH = @"C:\Users\Public\Documents\CounterMonitor\";
    }
}
