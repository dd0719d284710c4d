using Jalrovik.CounterFileSending.Controller;
using Jalrovik.CounterFileSending.ValueObjects;
using Jalrovik.CoreServices.Services.Configuration;
using log4net;
using Quartz;
using System;
using System.Collections.Generic;

namespace Jalrovik.CounterFileSending.Scheduler
{
    public class ScheduledSending
    {
        internal static ILog logger = LogManager.GetLogger("cntrMntr.log");

        CounterMonitorSettingsData classData = new CounterMonitorSettingsData();
        GeneralSettingsSchedulingValue generalSetting = new GeneralSettingsSchedulingValue();

        private static int intervalMode = 0;

        private int hour, minute, weekday, date, second;

        public enum Month
        {
            JAN,
            FEB,
            MAR,
            APR,
            MAY,
            JUN,
            JUL,
            AUG,
            SEP,
            OCT,
            NOV,
            DEC
        }

        private string cronSched;
        public void Start()
        {
            try
            {
                IScheduler sched = Quartz.Impl.StdSchedulerFactory.GetDefaultScheduler().GetAwaiter().GetResult();
                sched.Start().GetAwaiter().GetResult();

                ITrigger trigger = GetTrigger();

                if (intervalMode != 2)
                {
                    UnschedleCurrentJobs(sched);

                    IJobDetail job = JobBuilder.Create<ScheduledJob>()
                        .Build();
                    sched.ScheduleJob(job, trigger).GetAwaiter().GetResult();
                    if (intervalMode == 0)
                    {
                        logger.Debug("Schedule: Daily");
                    }
                    else
                    {
                        logger.Debug("Schedule: Weekly");
                    }
                    logger.Debug("Trigger: " + trigger.ToString());
                }
                else
                {
                    List<CronExpression> cronExpressionList = getCronExpressionList();
                    UnschedleCurrentJobs(sched);

                    var counter = 0;

                    foreach (var cron in cronExpressionList)
                    {
                        ITrigger newTrigger = TriggerBuilder.Create()
                            .WithCronSchedule(cron.ToString())
                            .WithIdentity("ScheduledTrigger", "group" + counter.ToString())
                            .StartNow()
                            .Build();

                        IJobDetail job = JobBuilder.Create<ScheduledJob>()
                            .Build();

                        sched.ScheduleJob(job, newTrigger).GetAwaiter().GetResult();
                        logger.Debug("Schedule: Weekly");
                        logger.Debug("Trigger: " + newTrigger.ToString() + " Count: " + counter.ToString());
                        counter = counter + 1;
                    }
                }
            }

            catch (Exception ex)
            {
                logger.Debug("ScheduledSending.Start() error: " + ex.ToString());
            }

        }

        public void UnschedleCurrentJobs(IScheduler scheduler)
        {
            var jobTriggers = scheduler.GetTriggerKeys(Quartz.Impl.Matchers.GroupMatcher<TriggerKey>.AnyGroup()).GetAwaiter().GetResult();
            if (jobTriggers.Count > 0)
            {
                foreach (var jobTrigger in jobTriggers)
                {
                    scheduler.UnscheduleJob(jobTrigger).GetAwaiter().GetResult();
                }
            }
        }

        private void GetSettings()
        {
            if (DataController.LoadData<CounterMonitorSettingsData>(out classData, FinalDefinition.APP_DATA + FinalDefinition.COUNTERMONITOR_SETTINGSDATA_FILENAME))
            {
                generalSetting = classData.GeneralSettingsSchedulingValue;
                hour = generalSetting.Hour;
                minute = generalSetting.Minute;
                weekday = (int)generalSetting.Day;
                date = generalSetting.Date;
                intervalMode = (int)generalSetting.SendingInterval;
            }
        }

        public ITrigger GetTrigger()
        {
            // Quartz Cron Expression
            // Seconds Minutes Hours Day-of-Month Month Day-of-Week Year(optional)       
            GetSettings();

            switch (intervalMode)
            {
                case 0:
                    cronSched = "0 " + minute.ToString() + " " + hour.ToString() + " * * ?";
                    return TriggerBuilder.Create()
                        .WithCronSchedule(cronSched)
                        .WithIdentity("ScheduledTrigger", "group1")
                        .StartNow()
                        .Build();

                case 1:
                    return TriggerBuilder.Create()
                        .WithIdentity("ScheduledTrigger", "group1")
                        .WithSchedule(CronScheduleBuilder.WeeklyOnDayAndHourAndMinute(((DayOfWeek)weekday), hour, minute))
                        .Build();

                case 2:
                    cronSched = "0 " + minute.ToString() + " " + hour.ToString() + " " + date.ToString() + " * ?";
                    return TriggerBuilder.Create()
                        .WithCronSchedule(cronSched)
                        .WithIdentity("ScheduledTrigger", "group1")
                        .StartNow()
                        .Build();

                default:
                    cronSched = "0 " + minute.ToString() + " " + hour.ToString() + " * * ?";
                    return TriggerBuilder.Create()
                        .WithCronSchedule(cronSched)
                        .WithIdentity("ScheduledTrigger", "group1")
                        .StartNow()
                        .Build();
            }
        }

        public List<CronExpression> getCronExpressionList()
        {
            GetSettings();

            string lastDateMonth = Month.APR.ToString() + "," + Month.JUN.ToString() + "," + Month.SEP.ToString() + "," + Month.NOV.ToString();
            List<CronExpression> cronExpressionList = new List<CronExpression>();

            string initSeconds = string.Format("{0} {1} {2} ", second, minute, hour, 0, 0, 0);
            string dateString = "{0} {1} {2}";
            string newCron = null;

            newCron = initSeconds + string.Format(dateString, date, "*", "?");
            cronExpressionList.Add(new CronExpression(newCron));

            if (date > 28)
            {
                var febCron = initSeconds + getFebruarLastDayDateString(dateString);
                cronExpressionList.Add(new CronExpression(febCron));

                if (date == 31)
                {
                    string newCron1 = initSeconds + string.Format(dateString, "L", lastDateMonth, "?");
                    cronExpressionList.Add(new CronExpression(newCron1));
                }
            }
            return cronExpressionList;
        }

        private string getFebruarLastDayDateString(string initialCron)
        {
            return string.Format(initialCron, "L", Month.FEB, "?");
        }
    }
}
