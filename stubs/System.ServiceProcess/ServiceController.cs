// Stand-in for the Windows service manager off Windows, where Mono's ServiceController throws
// NotImplementedException: an assembly named System.ServiceProcess holding only the members the log
// libraries call. The services are those named in services.conf in the working folder (none without
// it; stubs/host.sh copies it there from stubs/). Start runs the service's program with Debian's
// mono-service, which hosts its ServiceBase in the caller's working folder and writes its pid to
// <name>.lock there; Stop sends that process SIGTERM, on which mono-service stops the service;
// Status is Running while that process lives.
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        StartPending = 2,
        StopPending = 3,
        Running = 4,
        ContinuePending = 5,
        PausePending = 6,
        Paused = 7
    }

    public class TimeoutException : SystemException
    {
        public TimeoutException(string message) : base(message)
        {
        }
    }

    public class ServiceController : IDisposable
    {
        private const string ServicesFile = "services.conf";

        public ServiceController(string name)
        {
            ServiceName = name;
        }

        public string ServiceName { get; set; }

        private string LockFile
        {
            get { return Path.GetFullPath(ServiceName + ".lock"); }
        }

        public ServiceControllerStatus Status
        {
            get
            {
                Program();
                return ServicePid() > 0 ? ServiceControllerStatus.Running : ServiceControllerStatus.Stopped;
            }
        }

        public static ServiceController[] GetServices()
        {
            return Registered().Keys.Select(name => new ServiceController(name)).ToArray();
        }

        public void Start()
        {
            string program = Program();
            if (ServicePid() > 0)
            {
                throw new InvalidOperationException("Service " + ServiceName + " is already running.");
            }
            // Not daemonized (mono-service forks unreliably from a running Mono program); the host
            // process outlives the caller.
            Process.Start(new ProcessStartInfo("mono-service", string.Format("--no-daemon -d:\"{0}\" -l:\"{1}\" \"{2}\"", Directory.GetCurrentDirectory(), LockFile, program)) { UseShellExecute = false }).Dispose();
        }

        public void Stop()
        {
            int pid = ServicePid();
            if (pid == 0)
            {
                throw new InvalidOperationException("Service " + ServiceName + " is not running.");
            }
            using (Process kill = Process.Start(new ProcessStartInfo("kill", "-TERM " + pid) { UseShellExecute = false }))
            {
                kill.WaitForExit();
            }
        }

        public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
        {
            DateTime end = DateTime.Now + timeout;
            while (Status != desiredStatus)
            {
                if (DateTime.Now >= end)
                {
                    throw new TimeoutException("Time out has expired and the operation has not been completed.");
                }
                Thread.Sleep(100);
            }
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// The registered program of this service; an unknown name throws as the service manager does.
        /// </summary>
        private string Program()
        {
            if (!Registered().TryGetValue(ServiceName, out string program))
            {
                throw new InvalidOperationException("Service " + ServiceName + " was not found on computer '.'.");
            }
            return program;
        }

        /// <summary>
        /// The pid mono-service recorded for this service while that process runs, else 0. A lock
        /// whose process has ended is removed: mono-service refuses to start while one exists, and
        /// it leaves one behind when SIGTERM comes during OnStart, before its signal handlers are
        /// set up, and ends it at once.
        /// </summary>
        private int ServicePid()
        {
            if (!File.Exists(LockFile) || !int.TryParse(File.ReadAllText(LockFile).Trim(), out int pid))
            {
                return 0;
            }
            try
            {
                if (!Process.GetProcessById(pid).HasExited)
                {
                    return pid;
                }
            }
            catch (ArgumentException)
            {
            }
            File.Delete(LockFile);
            return 0;
        }

        /// <summary>
        /// The "name = program" lines of the working folder's services.conf.
        /// </summary>
        private static Dictionary<string, string> Registered()
        {
            Dictionary<string, string> services = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (File.Exists(ServicesFile))
            {
                foreach (string line in File.ReadAllLines(ServicesFile).Where(l => !l.TrimStart().StartsWith("#") && l.Contains("=")))
                {
                    int equals = line.IndexOf('=');
                    services[line.Substring(0, equals).Trim()] = Path.GetFullPath(line.Substring(equals + 1).Trim());
                }
            }
            return services;
        }
    }
}
