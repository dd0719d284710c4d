/*
 * Finds one print job among printers of the given models and builds a LogInfo from the job and
 * from the driver of that job's printer. It then names and writes the job log and prints the
 * report file name. Only after that does it check total storage against the limit. Exit codes are
 * 2 for a wrong argument count, 1 for a missing job or a failed write, and 0 otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LogUtils;

namespace JobLogExample
{
    /// <summary>
    /// Writes the job log of one print job as the print-logging service does, then checks the
    /// storage limit (over it, LogUtils starts the configuration tool). Runs in the working folder:
    /// JobLogExample JOBID PAGES xml|csv LIMIT_MB "MODEL[;MODEL...]"
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 5)
            {
                Console.WriteLine("usage: JobLogExample JOBID PAGES xml|csv LIMIT_MB \"MODEL[;MODEL...]\"");
                return 2;
            }
            // Splitting on ';' and trimming turns "A; B" into "A" and "B". The same list goes to
            // both the job lookup and the driver list.
            List<string> models = args[4].Split(';').Select(model => model.Trim()).ToList();

            PrintJobInfo job = LogInfo.GetPrintJobInfo(models, args[0]);
            if (job == null)
            {
                Console.WriteLine("There is no print job " + args[0] + " on a printer of a supported model.");
                return 1;
            }
            List<DriverInfo> drivers = LogInfo.GetDriverList(models);
            // First throws InvalidOperationException when no listed driver has the job's printer
            // name.
            DriverInfo driver = drivers.First(d => d.PrinterName == job.PrinterName);

            // int.Parse throws on a non-numeric page count. Any format but exactly "csv" gives 0,
            // so "xml" and "CSV" both give 0.
            LogInfo log = new LogInfo
            {
                JobID = job.JobID,
                PrintJobInfo = job,
                Drivers = drivers,
                SerialNumber = driver.DeviceSerialNumber,
                DeviceType = driver.DriverName,
                Hostname = Environment.MachineName,
                UserName = job.Owner,
                LogType = Defines.LOGTYPE_PRINT,
                StoreTime = DateTime.Now.ToString("yyyyMMddHHmmssfff"),
                PageNumber = int.Parse(args[1]),
                JobLogFormat = args[2] == "csv" ? 1 : 0,
            };
            log.FileName = log.GetImageLogFileName(null, Defines.LOGTYPE_PRINT);
            if (!log.GenerateJobLog())
            {
                Console.WriteLine("The job log could not be written.");
                return 1;
            }
            Console.WriteLine(log.LogReportFilename);

            // The limit is parsed only after the log is written, so a non-numeric LIMIT_MB throws
            // after the log already exists.
            LogInfo.CheckTotalFileSize(int.Parse(args[3]));
            return 0;
        }
    }
}
