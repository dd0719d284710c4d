/*
 * Turns the saved scheduling settings into Quartz triggers that run ScheduledJob. Start gets and
 * starts the default scheduler, then calls GetTrigger, which reloads settings through GetSettings
 * and so sets the mode. It then removes every existing trigger and schedules either that single
 * trigger or, for monthly sending, one trigger per expression from getCronExpressionList. Settings
 * live in instance fields except intervalMode, which is static, shared by all instances and kept
 * between loads. Errors in Start are only logged.
 */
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

        /// <summary>
        /// Starts as Daily before any load and keeps its last loaded value when a later settings
        /// load fails.
        /// </summary>
        private static int intervalMode = (int)SendingInterval.Daily;

        /// <summary>
        /// These hold the last loaded settings, or 0 if none loaded, which means midnight. second
        /// is never assigned, so every cron expression uses second 0.
        /// </summary>
        private int hour, minute, weekday, date, second;

        /// <summary>
        /// The names are used through ToString as Quartz month tokens. Their numeric values start
        /// at 0, so they are not Quartz month numbers (1 to 12).
        /// </summary>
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

                // Must run before the mode check, because GetTrigger loads the settings that set
                // intervalMode.
                ITrigger trigger = GetTrigger();

                if (intervalMode != (int)SendingInterval.Monthly)
                {
                    // Triggers reuse fixed keys such as ScheduledTrigger in group1, and Quartz
                    // refuses to schedule a trigger whose key already exists, so the old triggers
                    // are removed first.
                    UnschedleCurrentJobs(sched);

                    IJobDetail job = JobBuilder.Create<ScheduledJob>()
                        .Build();
                    sched.ScheduleJob(job, trigger).GetAwaiter().GetResult();
                    if (intervalMode == (int)SendingInterval.Daily)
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
                        // Each expression gets its own group, group0, group1 and so on, so the
                        // triggers have distinct keys while all sharing the name ScheduledTrigger.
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

        /// <summary>
        /// Removes every trigger in every group, including ones not created here. Quartz also
        /// deletes a non-durable job, such as those built in Start, once its last trigger is gone.
        /// </summary>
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

        /// <summary>
        /// When loading fails, the fields and intervalMode keep their previous values, but
        /// classData becomes null because LoadData sets its out value to default.
        /// </summary>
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

        /// <summary>
        /// Reloads the settings on each call and maps the interval to a trigger. With hour 8 and
        /// minute 30, daily gives "0 30 8 * * ?", and monthly with date 15 gives "0 30 8 15 * ?".
        /// An unknown interval falls back to the daily expression.
        /// </summary>
        public ITrigger GetTrigger()
        {
            // Quartz Cron Expression
            // Seconds Minutes Hours Day-of-Month Month Day-of-Week Year(optional)       
            GetSettings();

            switch (intervalMode)
            {
                case (int)SendingInterval.Daily:
                    cronSched = "0 " + minute.ToString() + " " + hour.ToString() + " * * ?";
                    return TriggerBuilder.Create()
                        .WithCronSchedule(cronSched)
                        .WithIdentity("ScheduledTrigger", "group1")
                        .StartNow()
                        .Build();

                case (int)SendingInterval.Weekly:
                    return TriggerBuilder.Create()
                        .WithIdentity("ScheduledTrigger", "group1")
                        .WithSchedule(CronScheduleBuilder.WeeklyOnDayAndHourAndMinute((DayOfWeek)weekday, hour, minute))
                        .Build();

                case (int)SendingInterval.Monthly:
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

        /// <summary>
        /// Builds the monthly cron set so that a chosen day beyond 28 still fires in shorter
        /// months. With date 31, hour 8 and minute 30 it yields "0 30 8 31 * ?" for 31-day months,
        /// "0 30 8 L FEB ?" for the last day of February and "0 30 8 L APR,JUN,SEP,NOV ?" for the
        /// 30-day months. Date 29 or 30 gives only the first two, and 28 or less only the first.
        /// </summary>
        public List<CronExpression> getCronExpressionList()
        {
            GetSettings();

            string lastDateMonth = Month.APR.ToString() + "," + Month.JUN.ToString() + "," + Month.SEP.ToString() + "," + Month.NOV.ToString();
            List<CronExpression> cronExpressionList = new List<CronExpression>();

            string initSeconds = string.Format("{0} {1} {2} ", second, minute, hour);
            string dateString = "{0} {1} {2}";

            string newCron = initSeconds + string.Format(dateString, date, "*", "?");
            cronExpressionList.Add(new CronExpression(newCron));

            if (date > 28)
            {
                var febCron = initSeconds + getFebruaryLastDayDateString(dateString);
                cronExpressionList.Add(new CronExpression(febCron));

                if (date == 31)
                {
                    string lastDayCron = initSeconds + string.Format(dateString, "L", lastDateMonth, "?");
                    cronExpressionList.Add(new CronExpression(lastDayCron));
                }
            }
            return cronExpressionList;
        }

        /// <summary>
        /// Passes the enum value itself; string.Format calls its ToString, which turns the "{0} {1}
        /// {2}" pattern into "L FEB ?".
        /// </summary>
        private string getFebruaryLastDayDateString(string dateString)
        {
            return string.Format(dateString, "L", Month.FEB, "?");
        }
    }
}
