using System.ServiceProcess;
using LogSettingsSmbFileSending;
using LogUtils;
using Quartz.Impl;

namespace LogService
{
    /// <summary>
    /// The service LogSettings starts, stops and restarts: it sends the logs on the schedule the
    /// data file holds, reading the file again at each start.
    /// </summary>
    public class LogService : ServiceBase
    {
        public LogService()
        {
            ServiceName = Defines.SERVICENAME;
        }

        static void Main()
        {
            ServiceBase.Run(new LogService());
        }

        protected override void OnStart(string[] args)
        {
            new ScheduledSending().Start();
        }

        protected override void OnStop()
        {
            StdSchedulerFactory.GetDefaultScheduler().GetAwaiter().GetResult().Shutdown().GetAwaiter().GetResult();
        }
    }
}
