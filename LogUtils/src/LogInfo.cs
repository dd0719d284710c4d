/*
 * Writes a single job log record to the output directory as XML or CSV, and gathers printer,
 * driver and job details for it through WMI. LogInfo inherits the report fields from LogReport and
 * adds job, driver and format data. GenerateJobLog copies only the inherited fields into a plain
 * LogReport and names the file from the serial number, log type and store time. The static helpers
 * return only printers or jobs whose driver name is in the supported list. CheckTotalFileSize sums
 * the output folder and launches a warning app once a size limit is reached.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.IO;
using CsvHelper;
using System.Linq;

namespace LogUtils
{
    /// <summary>
    /// Holds the report fields inherited from LogReport plus job-specific data; JobLogFormat picks
    /// the output format and must be set before GenerateJobLog runs.
    /// </summary>
    public class LogInfo : LogReport
    {
        /// <summary>
        /// Job ID
        /// </summary>
        public string JobID { get; set; }
        /// <summary>
        /// Log Report Filename including Path
        /// </summary>
        public string LogReportFilename { get; set; }
        /// <summary>
        /// PrintJob Information object
        /// </summary>
        public PrintJobInfo PrintJobInfo { get; set; }
        /// <summary>
        /// List of Driver Information object
        /// </summary>
        public List<DriverInfo> Drivers { get; set; }
        /// <summary>
        /// 0 XML | 1 CSV
        /// </summary>
        public int JobLogFormat { get; set; }

        /// <summary>
        /// Creates the Log file in XML or CSV
        /// </summary>
        /// <returns></returns>
        public bool GenerateJobLog()
        {
            bool success = false;

            try
            {
                // For the CSV path, WriteHeader<LogReport> and WriteRecord see only a LogReport,
                // so JobID, PrintJobInfo and Drivers are not written as columns.
                LogReport report = new LogReport();
                report.SerialNumber = this.SerialNumber;
                report.DeviceType = this.DeviceType;
                report.Hostname = this.Hostname;
                report.UserName = this.UserName;
                report.LogType = this.LogType;
                report.StoreTime = this.StoreTime;
                report.FileName = this.FileName;
                report.PageNumber = this.PageNumber;

                // 0 = XML
                if (JobLogFormat == 0)
                {
                    // If LogType matches neither the print nor the scan constant, the name has no
                    // prefix and is just ".xml".
                    this.LogReportFilename = System.IO.Path.Combine(Defines.DIRECTORY_OUTPUT, this.GetLogReportFilenameString());
                    success = Utils.XMLSerializeToFile(report, LogReportFilename);
                }

                // 1 = CSV
                if (JobLogFormat == 1)
                {
                    this.LogReportFilename = System.IO.Path.Combine(Defines.DIRECTORY_OUTPUT, this.GetLogReportFilenameString());
                    // StreamWriter replaces any file already at this path, so two jobs with the
                    // same serial number and store time end up as one file.
                    using (var writer = new StreamWriter(this.LogReportFilename))
                    using (var csv = new CsvWriter(writer, System.Globalization.CultureInfo.InvariantCulture, false))
                    {
                        // Writes the header row, then NextRecord ends that line, then a single
                        // data row follows; no NextRecord comes after the data row.
                        csv.WriteHeader<LogReport>();
                        csv.NextRecord();
                        csv.WriteRecord(report);
                    }

                    success = true;
                }

            }
            catch (Exception)
            {
                // Any failure, including a null LogType in the name builder, gives false;
                // LogReportFilename may already hold the name of a file that was never fully
                // written.
                return false;
            }

            // Stays false when JobLogFormat is neither 0 nor 1, because neither branch runs.
            return success;
        }

        /// <summary>
        /// Returns the Log File name
        /// </summary>
        /// <returns></returns>
        private string GetLogReportFilenameString()
        {
            string result = "";

            // Compares without regard to case; a null LogType throws here. Example: SerialNumber
            // "S1", StoreTime "T1", print type and format 0 give "S1_PR_T1.xml".
            if (this.LogType.Equals(Defines.LOGTYPE_PRINT, StringComparison.CurrentCultureIgnoreCase))
            {
                result = this.SerialNumber + "_PR_" + StoreTime;
            }

            if (this.LogType.Equals(Defines.LOGTYPE_SCAN, StringComparison.CurrentCultureIgnoreCase))
            {
                result = this.SerialNumber + "_SC_" + StoreTime;
            }

            // Any format value other than 0 gets ".csv", even though GenerateJobLog writes a file
            // only for 0 or 1.
            if (JobLogFormat == 0) { result = result + ".xml"; }
            else { result = result + ".csv"; }

            return result;
        }

        /// <summary>
        /// Returns the Image File name
        /// </summary>
        /// <param name="file"></param>
        /// <param name="JobType"></param>
        /// <returns></returns>
        public string GetImageLogFileName(FileInfo file, string JobType)
        {
            // Unlike the file-name builder, this check is case-sensitive. Print jobs always get
            // ".pdf"; every other type keeps the extension of the given file, dot included.
            if (JobType.Equals(Defines.LOGTYPE_PRINT))
            {
                return this.SerialNumber + "_PR_" + StoreTime + ".pdf";
            }
            else
            {
                return this.SerialNumber + "_SC_" + StoreTime + file.Extension;
            }
        }

        /// <summary>
        /// Pads the Job ID until 6 digits
        /// </summary>
        /// <param name="JobID"></param>
        /// <param name="IsJobScan"></param>
        /// <returns></returns>
        public string ProcessJobIDToSixDigits(string JobID, bool IsJobScan)
        {
            string result = JobID;
            // For scan jobs the numeric ID is raised by one before padding; int.Parse throws on
            // text that is not a number or is outside the int range.
            if (!string.IsNullOrEmpty(result) & IsJobScan)
            {
                int int_result = int.Parse(result);
                int_result = int_result + 1;
                result = int_result.ToString();
            }

            // Left-pads with zeros to six characters, so scan ID "42" becomes "43" and then
            // "000043"; a null JobID reaches this check and throws.
            if (result.Length < 6)
            {
                int limit = 6 - result.Length;
                for (int i = 0; i < limit; i++)
                {
                    result = "0" + result;
                }
            }

            // Keeps only the last six characters, so "1234567" becomes "234567", and scan ID
            // "999999" becomes "1000000" and then "000000".
            if (result.Length > 6)
            {
                int leftOutdigits = result.Length - 6;
                string remainingDigits = result.Substring(leftOutdigits);

                result = remainingDigits;
            }

            return result;
        }

        /// <summary>
        /// Returns all installed supported models from the local system
        /// </summary>
        /// <param name="supportedModels"></param>
        /// <returns></returns>
        public static List<DriverInfo> GetDriverList(List<string> supportedModels)
        {
            // The list comes back empty when no printer matches, and null when the WMI query or
            // any property read fails, for example on a null property value.
            List<DriverInfo> result = new List<DriverInfo>();
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(new SelectQuery("Win32_Printer")))
                using (ManagementObjectCollection printers = searcher.Get())
                {
                    foreach (ManagementObject printer in printers)
                    {
                        string DriverName = printer.Properties["DriverName"].Value.ToString();
                        // The driver name must equal a supported model name, ignoring case.
                        if (supportedModels.Where(x => x.Equals(DriverName, StringComparison.CurrentCultureIgnoreCase)).ToList().Count > 0)
                        {
                            DriverInfo driver = new DriverInfo();
                            driver.DriverName = DriverName;
                            driver.PrinterName = printer.Properties["Name"].Value.ToString();
                            string portName = printer.Properties["PortName"].Value.ToString();
                            driver.KeepPrintedJobs = (bool)printer.Properties["KeepPrintedJobs"].Value;

                            string StatMonPath = Path.Combine(Defines.REGISTRYPATH_STATMON, driver.PrinterName);
                            string DriverPath = Path.Combine(Defines.REGISTRYPATH_DRIVER, driver.PrinterName);
                            // Both registry lookups are keyed by printer name, under the
                            // status-monitor path and the driver path.
                            driver.DeviceSerialNumber = Utils.GetPrinterRegKey(Defines.REGKEY_SERIALNUMBER, StatMonPath, true);
                            driver.SpoolDirectory = Utils.GetPrinterRegKey(Defines.REGKEY_SPOOLDIRECTORY, DriverPath, true);
                            driver.PrinterStatus = printer.Properties["PrinterStatus"].Value.ToString();
                            // Falls back to the default spool directory when the registry has no
                            // value.
                            if (string.IsNullOrEmpty(driver.SpoolDirectory)) { driver.SpoolDirectory = Defines.DIRECTORY_EMF_FILE; }
                            // Port names containing a dot are kept as they are; any other port is
                            // recorded as "USB".
                            if (portName.Contains(".")) { driver.Port = portName; } else { driver.Port = "USB"; }
                            result.Add(driver);
                        }
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
            return result;
        }

        /// <summary>
        /// Retrieves the PrintJob Information
        /// </summary>
        /// <param name="SupportedModels"></param>
        /// <param name="jobID"></param>
        /// <returns></returns>
        public static PrintJobInfo GetPrintJobInfo(List<string> SupportedModels, string jobID)
        {
            // The result holds only the first job whose ID and driver both match, because the loop
            // breaks there; SpoolFile is never set.
            PrintJobInfo jobInfo = new PrintJobInfo();
            int count = 0;
            try
            {
                using (ManagementObjectSearcher objDevs = new ManagementObjectSearcher("SELECT * FROM Win32_PrintJob"))
                using (ManagementObjectCollection printerJobCollection = objDevs.Get())
                foreach (ManagementObject printerJob in printerJobCollection)
                {
                    string JobId = printerJob.Properties["JobId"].Value.ToString();
                    // Job IDs are compared as text, so "7" and "007" do not match.
                    if (JobId.Equals(jobID, StringComparison.CurrentCultureIgnoreCase))
                    {
                        string DriverName = printerJob.Properties["DriverName"].Value.ToString();
                        if (SupportedModels.Where(x => x.Equals(DriverName, StringComparison.CurrentCultureIgnoreCase)).ToList().Count > 0)
                        {
                            string Owner = printerJob.Properties["Owner"].Value.ToString();
                            // The printer name is taken as the part of Description before the
                            // first comma.
                            jobInfo.PrinterName = printerJob.Properties["Description"].Value.ToString().Split(new char[] { ',' })[0];
                            jobInfo.JobID = JobId;
                            jobInfo.DriverName = DriverName;
                            jobInfo.Owner = Owner;
                            count++;
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Unlike GetDriverList, WMI errors here reach the caller instead of becoming null.
                throw;
            }

            // Null tells the caller that no supported job with this ID was found.
            if (count == 0) { jobInfo = null; }
            return jobInfo;
        }

        /// <summary>
        /// Checks the total file sizes of the contents of the Local \Output folder and launch LogSettings if threshold is reached.
        /// </summary>
        /// <param name="SizeLimitMB"></param>
        public static void CheckTotalFileSize(int SizeLimitMB)
        {
            // Any error, such as a missing output directory, is ignored and no warning is
            // launched.
            try
            {
                DirectoryInfo directory = new DirectoryInfo(Defines.DIRECTORY_OUTPUT);
                // EnumerateFiles without options counts only files directly in the folder, not
                // subfolders.
                long folderSize = directory.EnumerateFiles().Sum(file => file.Length);

                // Sizes are in decimal megabytes, so 10 gives 10,000,000 bytes, computed as a long.
                long limit = SizeLimitMB * 1000000L;
                // The check includes equality, so a folder of exactly 10,000,000 bytes with a
                // limit of 10 triggers the warning.
                if (folderSize >= limit) { Utils.LaunchWarningApp(); }
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Print Job Details stored in the SOLUTION\Output\PRINT folder
    /// </summary>
    [Serializable]
	public class PrintJobInfo
	{
        /// <summary>
        /// Filled by code outside GetPrintJobInfo, which sets the other four properties.
        /// </summary>
        public string SpoolFile { get; set; }
        public string JobID { get; set; }
        public string PrinterName { get; set; }
        public string DriverName { get; set; }
        public string Owner { get; set; }
        public PrintJobInfo()
        {
        }
    }

    /// <summary>
    /// Log Report Class
    /// </summary>
    [Serializable]
    public class LogReport
    {
        /// <summary>
        /// Serial Number
        /// </summary>
        public string SerialNumber { get; set; }
        /// <summary>
        /// Device Model
        /// </summary>
        public string DeviceType { get; set; }
        /// <summary>
        /// Hostname
        /// </summary>
        public string Hostname { get; set; }
        /// <summary>
        /// Username
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// 0 | Print, 1 | Scan
        /// </summary>
        public string LogType { get; set; }
        /// <summary>
        /// YYYYMMDDHHMMSSTTT
        /// </summary>
        public string StoreTime { get; set; }
        /// <summary>
        /// Filename of the Spool file
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// Used for Multiple Page Jobs in Scan mode
        /// </summary>
        public int PageNumber { get; set; }
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to rebuild this type.
        /// </summary>
        public LogReport() { }
    }

    /// <summary>
    /// CSV Class Map for LogReport
    /// </summary>
    public class LogReportCSVMap : CsvHelper.Configuration.ClassMap<LogReport>
    {
        /// <summary>
        /// Fixes the column order and header text for LogReport, but only when this map is
        /// registered with a CsvHelper context.
        /// </summary>
        public LogReportCSVMap()
        {
            Map(m => m.SerialNumber).Index(0).Name("Serial Number");
            Map(m => m.DeviceType).Index(1).Name("Device Type");
            Map(m => m.Hostname).Index(2).Name("Hostname");
            Map(m => m.UserName).Index(3).Name("Username");
            Map(m => m.LogType).Index(4).Name("Log Type");
            Map(m => m.StoreTime).Index(5).Name("Store Time");
            Map(m => m.FileName).Index(6).Name("Filename");
            Map(m => m.PageNumber).Index(7).Name("Page Number");
        }
    }
}
