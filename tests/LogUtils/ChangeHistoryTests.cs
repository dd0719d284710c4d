/*
 * Checks LogHistory's three parallel lists: DateAndTime, History and Type. It covers the entries
 * added by comparing new settings with old ones, trimming the lists to the newest 200, and writing
 * them as an event log XML in the output folder. Settings builds settings objects that differ only
 * in the logging switch and the sending interval.
 */
using System.Collections.Generic;
using System.IO;
using LogUtils;
using Xunit;

namespace Tests.LogUtils
{
    public class ChangeHistoryTests : WorkingFolder
    {
        private static ImageLogClassData Settings(int enabled, SendingInterval interval)
        {
            return new ImageLogClassData
            {
                LogMode = new LogMode { IsEnabled = enabled, SizeLimit = 10 },
                SendingInterval = interval,
                ServerSettings = new ServerSettings(),
            };
        }

        [Fact]
        public void ComparingSettingsRecordsTheSwitchAndTheIntervalChange()
        {
            // The old interval is mode 0 at hour 10, minute 0, expected as DAILY 10:00. The new
            // one is mode 1, day index 6, hour 2, minute 5, expected as WEEKLY, SUNDAY and 2:05.
            ImageLogClassData oldData = Settings(0, new SendingInterval { IntervalModeIndex = 0, HourlyIndex = 10, MinutesIndex = 0 });
            ImageLogClassData newData = Settings(1, new SendingInterval { IntervalModeIndex = 1, DayOfWeekIndex = 6, HourlyIndex = 2, MinutesIndex = 5 });
            LogHistory history = new LogHistory();

            history.CompareCurrentPrevious(newData, oldData);

            // The switch entry comes first. A single second entry then holds both the new and the
            // old interval.
            Assert.Equal("IMAGE LOG FUNCTION ON", history.History[0]);
            string interval = history.History[1];
            Assert.Contains("NEW", interval);
            Assert.Contains("WEEKLY", interval);
            Assert.Contains("2:05", interval);
            Assert.Contains("SUNDAY", interval);
            Assert.Contains("OLD", interval);
            Assert.Contains("DAILY", interval);
            Assert.Contains("10:00", interval);
            // Each recorded change adds to all three lists, so their lengths must stay equal.
            Assert.Equal(history.History.Count, history.DateAndTime.Count);
            Assert.Equal(history.History.Count, history.Type.Count);
        }

        [Fact]
        public void CheckEntryNumberKeepsTheNewest200()
        {
            LogHistory history = new LogHistory();
            // Entries 0 through 200 in each list make 201, one over the limit.
            for (int i = 0; i < 201; i++)
            {
                history.DateAndTime.Add(i.ToString());
                history.History.Add(i.ToString());
                history.Type.Add(i.ToString());
            }

            history.CheckEntryNumber();

            // The oldest entry, "0", is dropped from the front, so index 0 holds "1" and the last
            // Type holds "200".
            Assert.Equal(200, history.History.Count);
            Assert.Equal("1", history.History[0]);
            Assert.Equal("200", history.Type[199]);
        }

        [Fact]
        public void ChangeHistoryFileListsTheEntriesNewestFirst()
        {
            LogHistory history = new LogHistory();
            foreach (string entry in new[] { "first", "second", "third" })
            {
                history.DateAndTime.Add(entry);
                history.History.Add(entry);
                history.Type.Add(entry);
            }

            // Only the file name comes back; the file itself is written in DIRECTORY_OUTPUT.
            string fileName = history.CreateChangeHistoryXML();

            Assert.StartsWith("EVENTLOG_", fileName);
            List<LogHistoryXML> written;
            Assert.True(Utils.XMLDeserializeFromFile(out written, Path.Combine(Defines.DIRECTORY_OUTPUT, fileName)));
            Assert.False(string.IsNullOrEmpty(written[0].username));
            // Element 0 is a header holding the user name. The entries follow newest first, while
            // the in-memory list keeps its insertion order.
            Assert.Equal(new[] { "third", "second", "first" }, new[] { written[1].History, written[2].History, written[3].History });
            Assert.Equal(new[] { "first", "second", "third" }, history.History);
        }
    }
}
