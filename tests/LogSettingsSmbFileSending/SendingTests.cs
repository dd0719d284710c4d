/*
 * Runs log sending end to end and checks what reaches the share folder and what stays behind. Each
 * test first saves server settings and a change history, then puts job logs in the output folder,
 * then runs SendFileController or ScheduledJob. The constructor creates the share folder and its
 * account file. SaveSettings must run before any sending, so that the controller has settings and
 * a history to read. WriteLogs returns only the three job logs, and its extra notes.txt checks
 * that other files are left alone.
 */
using System.IO;
using System.Linq;
using LogSettingsSmbFileSending;
using LogUtils;
using LogUtils.Resources;
using Xunit;

namespace Tests.LogSettingsSmbFileSending
{
    /// <summary>
    /// Sends through the mpr.dll stand-in: the share is a folder of its name in the working folder,
    /// with its account file beside it.
    /// </summary>
    public class SendingTests : WorkingFolder
    {
        private const string Share = @"\\localhost\logs";

        public SendingTests()
        {
            Directory.CreateDirectory(Share);
            // The second line matches SaveSettings("secret"). The "wrong" password in the second
            // test gives the refused-share result instead.
            File.WriteAllText(Share + ".account", "sender\nsecret\n");
        }

        private static void SaveSettings(string password)
        {
            ServerSettings server = new ServerSettings { IPaddress = "localhost", FolderPath = "logs", Username = "sender", Password = password, NetworkUri = Share };
            // Recording a GenerateConfig event gives the sent event log a known label, which the
            // first test then looks for in the file on the share.
            Assert.True(Utils.SaveData(new ImageLogClassData { ServerSettings = server }, Defines.DATAFILENAME_FULLPATH));
            LogHistory history = new LogHistory();
            history.EventLogRecord((int)LogHistory.EventType.GenerateConfig);
            Assert.True(Utils.SaveData(history, Defines.CHANGEHISTORY_FULLPATH));
        }

        private static string[] WriteLogs()
        {
            // The job log names join serial, type code and store time. The .emf shares its stem
            // with the .xml, while notes.txt matches neither pattern and must stay.
            string[] logs = { "SN1_PR_20261213101010123.xml", "SN1_SC_20261213101010124.csv", "SN1_PR_20261213101010123.emf" };
            foreach (string log in logs.Concat(new[] { "notes.txt" }))
            {
                File.WriteAllText(Path.Combine(Defines.DIRECTORY_OUTPUT, log), log);
            }
            return logs;
        }

        private static LogHistory History()
        {
            LogHistory history = new LogHistory();
            Assert.True(Utils.LoadData(ref history, Defines.CHANGEHISTORY_FULLPATH));
            return history;
        }

        [Fact]
        public void ManualSendingMovesTheLogsAndTheHistoryToTheShare()
        {
            SaveSettings("secret");
            string[] logs = WriteLogs();
            SendFileController controller = new SendFileController();

            // 0 means success. The second test shows that 1 means an empty output folder and 2
            // means a refused share.
            Assert.Equal(0, controller.ManualSending());

            foreach (string log in logs)
            {
                Assert.Equal(log, File.ReadAllText(Path.Combine(Share, log)));
                Assert.False(File.Exists(Path.Combine(Defines.DIRECTORY_OUTPUT, log)));
            }
            Assert.Equal(new[] { "notes.txt" }, Directory.GetFiles(Defines.DIRECTORY_OUTPUT).Select(Path.GetFileName));
            // Only the three job logs count here. The event log that is written and sent is not
            // counted, and neither is notes.txt.
            Assert.Equal(3, controller.GetDeletedFilesCount());
            // Single fails the test if no event log, or more than one, reached the share.
            string eventLog = Directory.GetFiles(Share, "EVENTLOG_*.xml").Single();
            Assert.Contains(StringResources.label_generateconfigfile, File.ReadAllText(eventLog));
            // The sent history is cleared; only the success entry stays.
            Assert.Equal(new[] { StringResources.msg_logs_send_success }, History().History);
        }

        [Fact]
        public void ManualSendingReportsAnEmptyFolderAndARefusedShare()
        {
            SaveSettings("secret");
            // Nothing has been written to the output folder yet, so sending reports 1.
            Assert.Equal(1, new SendFileController().ManualSending());

            SaveSettings("wrong");
            string[] logs = WriteLogs();
            // The logs exist but the password is refused, so sending reports 2. The lines below
            // confirm that nothing moved and that the failure is the last history entry.
            Assert.Equal(2, new SendFileController().ManualSending());

            Assert.All(logs, log => Assert.True(File.Exists(Path.Combine(Defines.DIRECTORY_OUTPUT, log))));
            Assert.Empty(Directory.GetFiles(Share));
            Assert.Equal(StringResources.msg_sending_failed_error, History().History.Last());

            // A history file that cannot be copied to the share stays.
            File.WriteAllText(Path.Combine(Defines.DIRECTORY_OUTPUT, "EVENTLOG_1.xml"), "history");
            // DeleteEventLog is private, so it is reached by reflection and given a share folder
            // that does not exist.
            typeof(SendFileController).GetMethod("DeleteEventLog", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(new SendFileController(), new object[] { @"\\localhost\missing", "EVENTLOG_1.xml" });
            Assert.True(File.Exists(Path.Combine(Defines.DIRECTORY_OUTPUT, "EVENTLOG_1.xml")));
        }

        [Fact]
        public void ScheduledJobSendsTheLogs()
        {
            SaveSettings("secret");
            string[] logs = WriteLogs();

            // Execute returns a task, and Wait blocks until sending has finished so that the
            // asserts see the files on the share.
            new ScheduledJob().Execute(null).Wait();

            Assert.All(logs, log => Assert.True(File.Exists(Path.Combine(Share, log))));
        }
    }
}
