/*
 * Exercises the counter tool's controllers against the working folder from WorkingFolder: string
 * lookup, CSV and XML export, saved settings and event history, LDAP login, and the Quartz cron
 * triggers built from a saved schedule. The constructor creates the app-data and documents folders
 * and sets the driver name, serial number and model flag in the static ApplicationData. Export
 * uses those values for its file names and rows. The schedule tests write the settings file with
 * SaveSchedule before building a ScheduledSending, because the triggers follow whatever was saved
 * there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Jalrovik.CoreServices.Common;
using Jalrovik.CoreServices.Services.Configuration;
using Jalrovik.CounterFileSending.Controller;
using Jalrovik.CounterFileSending.Scheduler;
using Jalrovik.CounterFileSending.ValueObjects;
using Jalrovik.CounterTool.Controller;
using Jalrovik.Device.Controller.DeviceController;
using Quartz;
using Xunit;

namespace Tests.Counters
{
    public class CounterFileTests : WorkingFolder
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the folders exist and the static
        /// ApplicationData values are reset before every save or export.
        /// </summary>
        public CounterFileTests()
        {
            Directory.CreateDirectory(FinalDefinition.APP_DATA);
            Directory.CreateDirectory(FinalDefinition.COUNTERMONITOR_MYDOCUMENTS_PATH);
            ApplicationData.DriverName = "SR-M154 PCL6";
            ApplicationData.SerialNumber = "SN42";
            ApplicationData.IsPrinterModel = false;
        }

        /// <summary>
        /// Writes a settings file that holds only a CSV schedule at 10:30 with the given day and
        /// date, plus empty server settings. Weekly uses the day and monthly uses the date, as the
        /// trigger test shows.
        /// </summary>
        private static void SaveSchedule(SendingInterval interval, DayOfWeek day, int date)
        {
            GeneralSettingsSchedulingValue scheduling = new GeneralSettingsSchedulingValue(FileFormat.CSV, interval, 10, 30, day, date);
            Assert.True(DataController.SaveData(new CounterMonitorSettingsData { GeneralSettingsSchedulingValue = scheduling, ServerSettings = new ServerSettingsData() },
                FinalDefinition.APP_DATA + FinalDefinition.COUNTERMONITOR_SETTINGSDATA_FILENAME));
        }

        /// <summary>
        /// The lookup works in both directions: GetString maps a text to its id, and GetStringId
        /// maps an id back to its text. An unknown text yields an empty string rather than null.
        /// </summary>
        [Fact]
        public void StringIdsAndTextsMapBothWays()
        {
            Assert.Equal("value_sending_interval_weekly", StringController.GetString("Weekly"));
            Assert.Equal("Weekly", StringController.GetStringId("value_sending_interval_weekly"));
            Assert.Equal("Generate configuration file", StringController.GetStringId("event_log_export_configfile"));
            Assert.Equal("", StringController.GetString("Unknown"));
        }

        [Fact]
        public void CountersAreExportedAsCsvAndXml()
        {
            // Both exports take the printed and scanned counts as strings and return the path of
            // the file they wrote.
            string csv = new ExportController("CSV").StartExport(new List<string> { "12", "34" }, false);
            string xml = new ExportController("XML").StartExport(new List<string> { "12", "34" }, false);

            // The CSV is written to the documents folder, and its name starts with CM_ and the
            // serial number set in the constructor.
            Assert.StartsWith(Path.Combine(FinalDefinition.COUNTERMONITOR_MYDOCUMENTS_PATH, "CM_SN42_"), csv);
            string[] lines = File.ReadAllLines(csv);
            Assert.Equal("Model name,Serial number,Printed pages,Scanned pages,Date", lines[0]);
            // Every field is quoted, and the row ends with a date that varies, so only the start
            // of the row is compared.
            Assert.StartsWith("\"SR-M154 PCL6\",\"SN42\",\"12\",\"34\",\"", lines[1]);
            using (StreamReader reader = new StreamReader(xml))
            {
                // The XML file reads back as CounterInformation, with the counts parsed into
                // integers (12 and 34).
                CounterInformation counters = (CounterInformation)new XmlSerializer(typeof(CounterInformation)).Deserialize(reader);
                Assert.Equal("SN42", counters.SerialNumber);
                Assert.Equal(12, counters.Print);
                Assert.Equal(34, counters.Scan);
            }

            // The XmlException is swallowed so that the only thing checked is that a failing
            // SaveDocument leaves the existing file's contents unchanged.
            File.WriteAllText("kept.txt", "kept");
            try { new ExportController("XML").SaveDocument("kept.txt", "document.xml"); } catch (System.Xml.XmlException) { }
            Assert.Equal("kept", File.ReadAllText("kept.txt"));
        }

        [Fact]
        public void SettingsAndEventsAreSavedAndLoaded()
        {
            // The schedule round-trips through the settings file. A missing file makes LoadData
            // return false instead of throwing.
            SaveSchedule(SendingInterval.Weekly, DayOfWeek.Friday, 1);
            Assert.True(DataController.LoadData(out CounterMonitorSettingsData loaded, FinalDefinition.APP_DATA + FinalDefinition.COUNTERMONITOR_SETTINGSDATA_FILENAME));
            Assert.Equal(DayOfWeek.Friday, loaded.GeneralSettingsSchedulingValue.Day);
            Assert.False(DataController.LoadData(out loaded, "missing.dat"));

            // GetEntries returns the recorded events in the order they were written, so Success
            // comes before Failed.
            Assert.True(DataController.LogEventRecord(new LogEvent { Type = LogEvent.EventType.Send, Result = "Success" }));
            Assert.True(DataController.LogEventRecord(new LogEvent { Type = LogEvent.EventType.Export, Result = "Failed" }));
            Assert.Equal(new[] { "Success", "Failed" }, DataController.GetEntries().LogEventHistory.Select(e => e.Result));

            // The constant ends with a separator and GetDirectoryName does not, so it is trimmed
            // before the two folder names are compared.
            string eventLog = DataController.GenerateEventLogFile();
            Assert.Equal(FinalDefinition.COUNTERMONITOR_MYDOCUMENTS_PATH.TrimEnd(Path.DirectorySeparatorChar), Path.GetDirectoryName(eventLog));
            Assert.Contains("Failed", File.ReadAllText(eventLog));
        }

        [Fact]
        public void ForeignOrBrokenDataIsNeitherLoadedNorOverwritten()
        {
            // Saving a LogUtils.ServerSettings succeeds, but loading that same file back fails, so
            // data of another type is not taken for counter data.
            string foreign = FinalDefinition.APP_DATA + "foreign.dat";
            Assert.True(DataController.SaveData(new global::LogUtils.ServerSettings(), foreign));
            Assert.False(DataController.LoadData(out object loaded, foreign));

            string logFile = FinalDefinition.APP_DATA + FinalDefinition.COUNTERMONITOR_LOGEVENTSHISTORYDATA;
            // A history file that cannot be read makes LogEventRecord return false and leaves the
            // file untouched rather than replacing it.
            File.WriteAllText(logFile, "unreadable");
            Assert.False(DataController.LogEventRecord(new LogEvent { Type = LogEvent.EventType.Send, Result = "Success" }));
            Assert.Equal("unreadable", File.ReadAllText(logFile));

            // Once the unreadable file is gone, recording starts a new history. With the documents
            // folder removed, GenerateEventLogFile returns an empty string instead of a path.
            File.Delete(logFile);
            Assert.True(DataController.LogEventRecord(new LogEvent { Type = LogEvent.EventType.Send, Result = "Success" }));
            Directory.Delete(FinalDefinition.COUNTERMONITOR_MYDOCUMENTS_PATH);
            Assert.Equal("", DataController.GenerateEventLogFile());
        }

        [Fact]
        public void AnAdministratorLogsInByAccountNameAndNoPasswordIsShown()
        {
            // LoginLdap takes the value by ref and fills in IsAdmin, which is 1 for this account.
            // Neither ToString output may contain the password.
            UserValue admin = new UserValue { Hostname = "localhost", Port = "389", UserDN = "logadmin", Password = "admin-pass", Searchbase = "DC=example,DC=local" };
            Assert.True(UserController.LoginLdap(ref admin));
            Assert.Equal(1, admin.IsAdmin);
            Assert.DoesNotContain("admin-pass", admin.ToString());
            Assert.DoesNotContain("admin-pass", new ServerSettingsData { Password = "admin-pass" }.ToString());
        }

        [Fact]
        public void TriggersFollowTheSavedSchedule()
        {
            // The next fire time after now, in local time, must fall on a Friday at 10:30.
            SaveSchedule(SendingInterval.Weekly, DayOfWeek.Friday, 1);
            DateTimeOffset next = ((ICronTrigger)new ScheduledSending().GetTrigger()).GetFireTimeAfter(DateTimeOffset.Now).Value.ToLocalTime();
            Assert.Equal(DayOfWeek.Friday, next.DayOfWeek);
            Assert.Equal(10, next.Hour);
            Assert.Equal(30, next.Minute);

            // Day 31 gives the main expression. getCronExpressionList adds L (last day of month)
            // triggers for February and the 30-day months, which have no 31st.
            SaveSchedule(SendingInterval.Monthly, DayOfWeek.Sunday, 31);
            Assert.Equal("0 30 10 31 * ?", ((ICronTrigger)new ScheduledSending().GetTrigger()).CronExpressionString);
            Assert.Equal(new[] { "0 30 10 31 * ?", "0 30 10 L FEB ?", "0 30 10 L APR,JUN,SEP,NOV ?" },
                new ScheduledSending().getCronExpressionList().Select(c => c.ToString()));
        }
    }
}
