/*
 * Plain data holder for one printer's settings and state: names, port, device serial, spool
 * directory, job-retention flag and status text.
 */
namespace LogUtils
{
    public class DriverInfo
    {
        public string PrinterName { get; set; }
        public string DriverName { get; set; }
        public string Port { get; set; }
        public string DeviceSerialNumber { get; set; }
        public string SpoolDirectory { get; set; }
        public bool KeepPrintedJobs { get; set; }
        public string PrinterStatus { get; set; }
    }
}
