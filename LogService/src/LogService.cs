using System.ServiceProcess;
using log4net;
using log4net.Config;
using LogSettingsSmbFileSending;
using LogUtils;
using Quartz;
using Quartz.Impl;
using Quartz.Impl.Matchers;

namespace LogService
{
    /// <summary>
    /// The service LogSettings starts, stops and restarts: it sends the logs on the schedule the
    /// data file holds, reading the file again at each start.
    /// </summary>
    public class LogService : ServiceBase
    {
        internal static ILog logger = LogManager.GetLogger("LogService.log");

        public LogService()
        {
            ServiceName = Defines.SERVICENAME;
        }

        static void Main()
        {
            // Log4netの設定
            XmlConfigurator.Configure();
            ServiceBase.Run(new LogService());
        }

        /// <summary>
        /// Schedules the sending and logs when each trigger fires next.
        /// </summary>
        protected override void OnStart(string[] args)
        {
            new ScheduledSending().Start();

            IScheduler scheduler = StdSchedulerFactory.GetDefaultScheduler().GetAwaiter().GetResult();
            foreach (TriggerKey key in scheduler.GetTriggerKeys(GroupMatcher<TriggerKey>.AnyGroup()).GetAwaiter().GetResult())
            {
                logger.Info(key + " next fires at " + scheduler.GetTrigger(key).GetAwaiter().GetResult().GetNextFireTimeUtc()?.ToLocalTime().ToString("yyyy-MM-dd HH:mm"));
            }
        }

        protected override void OnStop()
        {
            StdSchedulerFactory.GetDefaultScheduler().GetAwaiter().GetResult().Shutdown().GetAwaiter().GetResult();
        }
    }
}
