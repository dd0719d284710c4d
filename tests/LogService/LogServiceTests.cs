using System;
using System.Reflection;
using LogUtils;
using Quartz;
using Quartz.Impl;
using Xunit;

namespace Tests.LogServiceHost
{
    public class LogServiceTests : WorkingFolder
    {
        private static void Call(global::LogService.LogService service, string method, params object[] args)
        {
            typeof(global::LogService.LogService).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, args);
        }

        [Fact]
        public void StartSchedulesTheSavedIntervalAndStopShutsTheSchedulerDown()
        {
            SendingInterval friday = new SendingInterval { IntervalModeIndex = 1, DayOfWeekIndex = 4, HourlyIndex = 10, MinutesIndex = 30 };
            Assert.True(Utils.SaveData(new ImageLogClassData { SendingInterval = friday }, Defines.DATAFILENAME_FULLPATH));
            global::LogService.LogService service = new global::LogService.LogService();
            Assert.Equal(Defines.SERVICENAME, service.ServiceName);

            Call(service, "OnStart", (object)new string[0]);
            IScheduler scheduler = StdSchedulerFactory.GetDefaultScheduler().GetAwaiter().GetResult();
            ICronTrigger trigger = (ICronTrigger)scheduler.GetTrigger(new TriggerKey("ScheduledTrigger", "group1")).GetAwaiter().GetResult();
            Call(service, "OnStop");

            DateTimeOffset next = trigger.GetFireTimeAfter(DateTimeOffset.Now).Value.ToLocalTime();
            Assert.Equal(DayOfWeek.Friday, next.DayOfWeek);
            Assert.Equal(10, next.Hour);
            Assert.Equal(30, next.Minute);
            Assert.True(scheduler.IsShutdown);
        }
    }
}
