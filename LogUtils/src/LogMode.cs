using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;

namespace LogUtils
{
    [Serializable]
    public class LogMode
    {
        /// <summary>
        /// 0 off | 1 on
        /// </summary>
        public int IsEnabled { get; set; }
        /// <summary>
        /// Storage size limit in MB
        /// </summary>
        public int SizeLimit { get; set; }
        /// <summary>
        /// 0 XML | 1 CSV
        /// </summary>
        public int JobLogFormat { get; set; }

        /// <summary>
        /// Sets KeepPrintedJobs on every installed printer of a supported model, so the spooled
        /// documents stay for the image log.
        /// </summary>
        /// <param name="keep"></param>
        /// <param name="supportedModels"></param>
        public void KeepPrintedDocuments(bool keep, List<string> supportedModels)
        {
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(new SelectQuery("Win32_Printer")))
                using (ManagementObjectCollection printers = searcher.Get())
                {
                    foreach (ManagementObject printer in printers)
                    {
                        string DriverName = printer.Properties["DriverName"].Value.ToString();
                        if (supportedModels.Where(x => x.Equals(DriverName, StringComparison.CurrentCultureIgnoreCase)).ToList().Count > 0)
                        {
                            printer.Properties["KeepPrintedJobs"].Value = keep;
                            printer.Put();
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Like GetDriverList, a machine without WMI or printers leaves the setting as it is.
            }
        }
    }
}
