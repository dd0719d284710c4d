using System;
using System.IO;
using System.Threading;
using LogUtils;
using Xunit;

namespace Tests.LogServiceHost
{
    /// <summary>
    /// Controls the built LogService through Utils and the service-manager stand-in, which runs it
    /// with mono-service in the working folder, where the service writes LogService.log.
    /// </summary>
    public class ServiceTests : WorkingFolder
    {
        /// <summary>
        /// Derives the LogService build path from the test's own bin folder, keeping the same
        /// configuration and framework folder names.
        /// </summary>
        public ServiceTests()
        {
            // tests/bin/CONFIGURATION/net48 -> LogService/bin/CONFIGURATION/net48
            DirectoryInfo bin = new DirectoryInfo(Path.GetDirectoryName(typeof(ServiceTests).Assembly.Location));
            string logService = Path.Combine(bin.Parent.Parent.Parent.Parent.FullName, "LogService", "bin", bin.Parent.Name, bin.Name, "LogService.exe");
            File.WriteAllText("services.conf", "LogService = " + logService + "\n");
        }

        [Fact]
        public void OnlyARegisteredServiceExists()
        {
            // Only the service registered in services.conf is reported as existing; an
            // unregistered name is not.
            Assert.True(Utils.ServiceExists(Defines.SERVICENAME));
            Assert.False(Utils.ServiceExists("NoSuchService"));
        }

        [Fact]
        public void RestartRestartsARunningLogServiceAndLeavesAStoppedOneStopped()
        {
            // RestartService brings a running service back up, leaving the lock file present, and
            // leaves a stopped service stopped.
            global::LogSettingsSmbFileSending.SendFileController controller = new global::LogSettingsSmbFileSending.SendFileController();
            Utils.StartService(Defines.SERVICENAME);
            controller.RestartService(10000);
            Assert.True(File.Exists("LogService.lock"));

            // As the OK with logging off leaves it: stopped, then restarted.
            Utils.StopService(Defines.SERVICENAME);
            controller.RestartService(10000);
            Assert.False(File.Exists("LogService.lock"));
        }

        [Fact]
        public void StartedLogServiceSchedulesTheSavedIntervalUntilStopped()
        {
            // IntervalModeIndex 1 is weekly and DayOfWeekIndex 4 is Friday, which is what the loop
            // below searches for.
            SendingInterval friday = new SendingInterval { IntervalModeIndex = 1, DayOfWeekIndex = 4, HourlyIndex = 10, MinutesIndex = 30 };
            Assert.True(Utils.SaveData(new ImageLogClassData { SendingInterval = friday }, Defines.DATAFILENAME_FULLPATH));
            DateTime next = DateTime.Today.AddHours(10).AddMinutes(30);
            // Finds the first Friday 10:30 strictly after now. For example, if it is Friday 11:00,
            // the loop moves on a full week.
            while (next.DayOfWeek != DayOfWeek.Friday || next <= DateTime.Now)
            {
                next = next.AddDays(1);
            }

            Utils.StartService(Defines.SERVICENAME);
            Assert.True(File.Exists("LogService.lock"));
            string expected = "group1.ScheduledTrigger next fires at " + next.ToString("yyyy-MM-dd HH:mm");
            // Polls for up to about 10 s until the service logs the expected next fire time. The
            // service is stopped before the assert, so the lock file is removed either way.
            for (int wait = 0; wait < 100 && !(File.Exists("LogService.log") && File.ReadAllText("LogService.log").Contains(expected)); wait++)
            {
                Thread.Sleep(100);
            }
            Utils.StopService(Defines.SERVICENAME);

            Assert.Contains(expected, File.ReadAllText("LogService.log"));
            Assert.False(File.Exists("LogService.lock"));
        }
    }
}
