using System;
using System.IO;
using LogUtils;

// The product keeps its data in fixed folders, and WinForms under Mono needs one form at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Runs each test in a new empty working folder holding the product's output and app-data
    /// folders (on Linux the Windows paths are folder names in the working folder).
    /// </summary>
    public abstract class WorkingFolder : IDisposable
    {
        private readonly string previous = Directory.GetCurrentDirectory();
        protected readonly string Root = Path.Combine(Path.GetTempPath(), "logsettings-tests-" + Guid.NewGuid().ToString("N"));

        protected WorkingFolder()
        {
            Directory.CreateDirectory(Root);
            Directory.SetCurrentDirectory(Root);
            Directory.CreateDirectory(Defines.DIRECTORY_OUTPUT);
            Directory.CreateDirectory(Defines.DIRECTORY_APPDATA);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(previous);
            Directory.Delete(Root, true);
        }
    }
}
