/*
 * Reads the sending interval from the stored settings, turns it into Quartz cron triggers and
 * registers ScheduledJob with the default scheduler. Start calls GetTrigger first because that
 * call loads the settings and sets the shared static intervalMode, which then picks the branch.
 * For non-monthly modes one trigger keyed ScheduledTrigger/group1 replaces any earlier one. For
 * the monthly mode, all earlier ScheduledTrigger triggers are removed and getCronExpressionList
 * supplies one to three expressions, each scheduled as its own job in group1, group2 and so on.
 */
using log4net;
using LogUtils;
using Quartz;
using Quartz.Impl;
using Quartz.Impl.Matchers;
using System;
using System.Collections.Generic;

namespace LogSettingsSmbFileSending
{
    public class ScheduledSending
    {
        internal static ILog logger = LogManager.GetLogger("LogSettings.log");

        /// <summary>
        /// Written by GetTrigger from the loaded settings; Start reads it only after calling
        /// GetTrigger.
        /// </summary>
        private static int intervalMode = (int)eIntervalMode.OneCycle;

        // 월 관련 리스트
        public enum Month
        {
            /// <summary>
            /// Only the names are used, turned by ToString into Quartz month abbreviations inside
            /// cron strings; the numeric values play no part there.
            /// </summary>
            JAN = 0,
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

        /// <summary>
        /// Quartz 관리자하고 스케줄링 트리거를 시작 및 등록하는 함수
        /// </summary>
        public void Start()
        {
            try
            {
                bool isExistTrigger = false;

                IScheduler scheduler = StdSchedulerFactory.GetDefaultScheduler().GetAwaiter().GetResult();
                scheduler.Start().GetAwaiter().GetResult();

                IReadOnlyCollection<TriggerKey> triggers = scheduler.GetTriggerKeys(GroupMatcher<TriggerKey>.AnyGroup()).GetAwaiter().GetResult();

                // Must come before the mode test below, since this call is what refreshes
                // intervalMode.
                ITrigger trigger = GetTrigger();

                if (intervalMode != (int)eIntervalMode.EveryMonth)
                {
                    foreach (var triggerKey in triggers)
                    {
                        ITrigger existTrigger = scheduler.GetTrigger(triggerKey).GetAwaiter().GetResult();
                        // Only a trigger named "ScheduledTrigger" is rescheduled; the new trigger
                        // reuses that key, so RescheduleJob swaps the schedule without adding a
                        // second job. The other groups of a monthly schedule are removed.
                        if (existTrigger.Key.Name.Equals("ScheduledTrigger"))
                        {
                            // Key equality needs both name and group to match, so only group1 is
                            // rescheduled; after an earlier monthly schedule with group1 to
                            // group3, group1 gets the new schedule and group2 and group3 are
                            // unscheduled.
                            if (existTrigger.Key.Equals(trigger.Key))
                            {
                                isExistTrigger = true;
                                scheduler.RescheduleJob(trigger.Key, trigger).GetAwaiter().GetResult();
                            }
                            else
                            {
                                scheduler.UnscheduleJob(existTrigger.Key).GetAwaiter().GetResult();
                            }
                        }
                    }

                    // Built on every run but scheduled only when no trigger was rescheduled;
                    // RescheduleJob keeps the job already attached to the trigger.
                    IJobDetail job = JobBuilder.Create<ScheduledJob>().Build();

                    if (!isExistTrigger)
                    {
                        scheduler.ScheduleJob(job, trigger).GetAwaiter().GetResult();
                    }
                }
                else
                {
                    List<CronExpression> cronExpressionList = getCronExpressionList();

                    // The earlier schedule's triggers are removed, so their keys can be used again.
                    foreach (var triggerKey in triggers)
                    {
                        if (triggerKey.Name.Equals("ScheduledTrigger"))
                        {
                            scheduler.UnscheduleJob(triggerKey).GetAwaiter().GetResult();
                        }
                    }

                    // Groups are numbered from 1, so the first monthly trigger reuses the group1
                    // key the other modes use; a day of 31 yields group1, group2 and group3.
                    int index = 1;
                    foreach (var cron in cronExpressionList)
                    {
                        ITrigger newTrigger = TriggerBuilder.Create()
                        .WithCronSchedule(cron.ToString())                                       // Quartz CronTrigger 객체 생성
                        .WithIdentity("ScheduledTrigger", "group" + index.ToString())     // 이름, 그룹 설정
                        .StartNow()                                                      // Quartz 관리자에 등록 시 즉시 반영
                        .Build();

                        IJobDetail job = JobBuilder.Create<ScheduledJob>().Build();

                        scheduler.ScheduleJob(job, newTrigger).GetAwaiter().GetResult();
                        index++;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged; any triggers scheduled before the failure stay
                // registered.
                logger.Debug("ScheduledSending.Start() error: " + ex.ToString());
            }
        }

        /// <summary>
        /// XML 파일에서 읽어온 시간 정보로 ITrigger를 생성하여 반환하는 함수
        /// </summary>
        /// <returns>ITrigger 반환</returns>
        public ITrigger GetTrigger()
        {
            // When the settings file cannot be loaded, the default SendingInterval values drive
            // the trigger.
            ImageLogClassData data = new ImageLogClassData();
            SendingInterval sendingInterval = new SendingInterval();


            if (Utils.LoadData<ImageLogClassData>(ref data, Defines.DATAFILENAME_FULLPATH))
            {
                sendingInterval = data.SendingInterval;
            }

            string format;


            int hour = sendingInterval.HourlyIndex;
            int minute = sendingInterval.MinutesIndex;
            // The stored index counts Monday as 0 and Sunday as 6, while DayOfWeek counts Sunday as
            // 0, so adding 1 and wrapping 7 to 0 maps the stored index to DayOfWeek.
            int day = (sendingInterval.DayOfWeekIndex + 1) % 7; // index 0 is SEN
            int date = sendingInterval.DateIndex;
            intervalMode = sendingInterval.IntervalModeIndex;

            // Cron hours run 0 to 23, so a stored 24 means midnight: hour 24 with minute 30 gives
            // 0 30 0 * * ?.
            if (hour == 24)
            {
                hour = 0;
            }

            // A stored index of 6 becomes (6 + 1) % 7 = 0, so the trigger fires weekly on Sunday
            // at the given hour and minute.
            if (intervalMode == (int)eIntervalMode.EveryWeek)
            {
                return TriggerBuilder.Create()
               .WithIdentity("ScheduledTrigger", "group1")
               .WithSchedule(CronScheduleBuilder.WeeklyOnDayAndHourAndMinute((DayOfWeek)day, hour, minute))
               .Build();
            }
            else
            {
                // Every other mode, including the monthly one whose trigger Start does not
                // schedule, gets a daily cron; hour 9 and minute 5 give 0 5 9 * * ?, firing each
                // day at 09:05:00.
                format = "0 " + minute.ToString() + " " + hour.ToString() + " * * ?";       // format 생성
                return TriggerBuilder.Create()
                    .WithCronSchedule(format)           // CRON Trigger 설정
                    .WithIdentity("ScheduledTrigger", "group1")    // Trigger ID 설정
                    .StartNow()
                    .Build();
            }
        }

        /// <summary>
        /// Loads the settings again on its own and returns one expression for the chosen day of
        /// month plus, for days 29 to 31, extra ones for months that are too short.
        /// </summary>
        public List<CronExpression> getCronExpressionList() 
        {
            ImageLogClassData data = new ImageLogClassData();
            SendingInterval sendingInterval = new SendingInterval();

            if (Utils.LoadData<ImageLogClassData>(ref data, Defines.DATAFILENAME_FULLPATH))
            {
                sendingInterval = data.SendingInterval;
            }

            int hour = sendingInterval.HourlyIndex;
            int minute = sendingInterval.MinutesIndex;
            int day = sendingInterval.DayOfWeekIndex;
            // DateIndex is treated as counting from 0, so a stored 0 becomes day 1 of the month.
            int date = sendingInterval.DateIndex + 1;
            int sec = 0;

            if (hour == 24)
            {
                hour = 0;
            }

            string monthsOtherThanFeb = (Month.APR.ToString() + "," + Month.JUN.ToString() + "," + Month.SEP.ToString() + "," + Month.NOV.ToString());

            List<CronExpression> cronExpressionList = new List<CronExpression>() { };

            //                     ss mm hh 일 월 요일
            string initialCron = string.Format("{0} {1} {2} ", sec, minute, hour);
            // The fields are day of month, month and day of week; Quartz needs one of the two day
            // fields to be ?, so day of week always is.
            string afterCron = "{0} {1} {2}";

            string date1ToMaxCron = initialCron + string.Format(afterCron, date, "*", "?");

            cronExpressionList.Add(new CronExpression(date1ToMaxCron));

            // A day of 31 at 9:00 yields 0 0 9 31 * ?, then 0 0 9 L FEB ? for the last day of
            // February, then 0 0 9 L APR,JUN,SEP,NOV ? for the 30-day months; a day of 29 or 30
            // adds only the February one.
            if (date > 28) 
            {
                string cron = initialCron + getFebruaryLastDayDateString(afterCron);
                cronExpressionList.Add(new CronExpression(cron));
                if (date == 31)
                {
                    string lastCron = initialCron + string.Format(afterCron, "L", monthsOtherThanFeb, "?");
                    cronExpressionList.Add(new CronExpression(lastCron));
                }
            }

            return cronExpressionList;
        }

        private string getFebruaryLastDayDateString(string afterCron)
        {
            return string.Format(afterCron, "L", Month.FEB, "?");
        }
    }
}
