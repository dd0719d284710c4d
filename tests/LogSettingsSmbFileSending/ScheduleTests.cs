/*
 * Checks how ScheduledSending turns the saved SendingInterval into Quartz cron triggers for daily,
 * weekly and monthly sending, and how Start replaces the triggers already scheduled. Each test
 * first saves the data file with SaveInterval, because the triggers follow what was saved.
 */
using System;
using System.Linq;
using LogSettingsSmbFileSending;
using LogUtils;
using Quartz;
using Quartz.Impl;
using Quartz.Impl.Matchers;
using Xunit;

namespace Tests.LogSettingsSmbFileSending
{
    public class ScheduleTests : WorkingFolder
    {
        private static void SaveInterval(SendingInterval interval)
        {
            // Only the interval is set; the rest of the data keeps its defaults.
            Assert.True(Utils.SaveData(new ImageLogClassData { SendingInterval = interval }, Defines.DATAFILENAME_FULLPATH));
        }

        [Fact]
        public void DailyTriggerFiresAtTheSavedTime()
        {
            // Quartz cron fields are seconds, minutes, hours, day of month, month and day of week.
            // HourlyIndex 2 and MinutesIndex 30 give 0 30 2 every day, with ? for no day of week.
            SaveInterval(new SendingInterval { IntervalModeIndex = 0, HourlyIndex = 2, MinutesIndex = 30 });

            ICronTrigger trigger = (ICronTrigger)new ScheduledSending().GetTrigger();

            Assert.Equal("0 30 2 * * ?", trigger.CronExpressionString);
            Assert.Equal("ScheduledTrigger", trigger.Key.Name);
        }

        [Fact]
        public void WeeklySundayTriggerFiresOnSunday()
        {
            // DayOfWeekIndex 6 is Sunday, matching index 4 for Friday elsewhere, so Monday is
            // index 0.
            SaveInterval(new SendingInterval { IntervalModeIndex = 1, DayOfWeekIndex = 6, HourlyIndex = 7, MinutesIndex = 15 });

            ICronTrigger trigger = (ICronTrigger)new ScheduledSending().GetTrigger();

            // The next valid time after now is converted to local time before its day, hour and
            // minute are compared.
            DateTimeOffset next = new CronExpression(trigger.CronExpressionString).GetNextValidTimeAfter(DateTimeOffset.Now).Value.ToLocalTime();
            Assert.Equal(DayOfWeek.Sunday, next.DayOfWeek);
            Assert.Equal(7, next.Hour);
            Assert.Equal(15, next.Minute);
        }

        [Fact]
        public void MonthlyDay31FiresOnTheLastDayOfShorterMonths()
        {
            // DateIndex 30 means the 31st, so the main trigger is joined by last-day triggers for
            // February and the 30-day months.
            SaveInterval(new SendingInterval { IntervalModeIndex = 2, DateIndex = 30, HourlyIndex = 23, MinutesIndex = 59 });

            string[] crons = new ScheduledSending().getCronExpressionList().Select(c => c.ToString()).ToArray();

            Assert.Equal(new[] { "0 59 23 31 * ?", "0 59 23 L FEB ?", "0 59 23 L APR,JUN,SEP,NOV ?" }, crons);
        }

        [Fact]
        public void StartSchedulesOneTriggerAndReschedulesIt()
        {
            // The default scheduler is shared across the process, so the finally block shuts it
            // down after the test.
            IScheduler scheduler = StdSchedulerFactory.GetDefaultScheduler().GetAwaiter().GetResult();
            try
            {
                SaveInterval(new SendingInterval { IntervalModeIndex = 0, HourlyIndex = 2, MinutesIndex = 30 });
                // Two calls to Start in a row leave one trigger with the later time, 04:45, so
                // Start replaces the trigger rather than adding another.
                new ScheduledSending().Start();
                SaveInterval(new SendingInterval { IntervalModeIndex = 0, HourlyIndex = 4, MinutesIndex = 45 });
                new ScheduledSending().Start();

                Assert.True(scheduler.IsStarted);
                TriggerKey key = Assert.Single(scheduler.GetTriggerKeys(GroupMatcher<TriggerKey>.AnyGroup()).GetAwaiter().GetResult());
                ICronTrigger trigger = (ICronTrigger)scheduler.GetTrigger(key).GetAwaiter().GetResult();
                Assert.Equal("0 45 4 * * ?", trigger.CronExpressionString);

                // Monthly replaces the daily trigger with its three; daily again leaves one.
                SaveInterval(new SendingInterval { IntervalModeIndex = 2, DateIndex = 30, HourlyIndex = 4, MinutesIndex = 45 });
                new ScheduledSending().Start();
                Assert.Equal(3, scheduler.GetTriggerKeys(GroupMatcher<TriggerKey>.AnyGroup()).GetAwaiter().GetResult().Count);
                SaveInterval(new SendingInterval { IntervalModeIndex = 0, HourlyIndex = 4, MinutesIndex = 45 });
                new ScheduledSending().Start();
                Assert.Single(scheduler.GetTriggerKeys(GroupMatcher<TriggerKey>.AnyGroup()).GetAwaiter().GetResult());
            }
            finally
            {
                scheduler.Shutdown().GetAwaiter().GetResult();
            }
        }
    }
}
