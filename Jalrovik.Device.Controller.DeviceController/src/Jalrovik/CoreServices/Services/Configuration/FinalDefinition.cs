using System.IO;

namespace Jalrovik.CoreServices.Services.Configuration
{
    /// <summary>
    /// Fixed folders and file names of the counter tool. The folders end with a separator, because
    /// callers append file names to them directly; built with the platform's separator, so the
    /// files land inside the folders off Windows too.
    /// </summary>
    public static class FinalDefinition
    {
        public static readonly string APP_DATA = Path.Combine(@"C:\", "ProgramData", "CounterMonitor") + Path.DirectorySeparatorChar;
        public const string COUNTERMONITOR_SETTINGSDATA_FILENAME = "CounterMonitorSettings.dat";
        public const string COUNTERMONITOR_LOGEVENTSHISTORYDATA = "LogEventsHistory.dat";
        public static readonly string COUNTERMONITOR_MYDOCUMENTS_PATH = Path.Combine(@"C:\", "Users", "Public", "Documents", "CounterMonitor") + Path.DirectorySeparatorChar;
    }
}
