/*
 * Round-trips settings through Utils.SaveData and Utils.LoadData at the data file path. It also
 * checks that a load from a missing file, or from a file of another type, returns false and leaves
 * the caller's reference untouched.
 */
using System.Collections.Generic;
using LogUtils;
using Xunit;

namespace Tests.LogUtils
{
    public class DataFileTests : WorkingFolder
    {
        [Fact]
        public void SavedSettingsLoadBackAndOverwriteTheFile()
        {
            ImageLogClassData data = new ImageLogClassData
            {
                LogMode = new LogMode { IsEnabled = 1, SizeLimit = 10, JobLogFormat = 1 },
                SendingInterval = new SendingInterval { IntervalModeIndex = 1, DayOfWeekIndex = 6, HourlyIndex = 2, MinutesIndex = 30 },
                ServerSettings = new ServerSettings { IPaddress = "127.0.0.1", FolderPath = "logs", NetworkUri = @"\\127.0.0.1\logs" },
                User = new User { UserDN = "admin" },
                SupportedModels = new List<string> { "Model A", "Model B" },
                ChangeHistory = new ChangeHistory(),
            };
            // The full settings object is saved, then read back into a fresh instance to compare a
            // field from each part.
            Assert.True(Utils.SaveData(data, Defines.DATAFILENAME_FULLPATH));

            ImageLogClassData loaded = new ImageLogClassData();
            Assert.True(Utils.LoadData(ref loaded, Defines.DATAFILENAME_FULLPATH));
            Assert.Equal(1, loaded.LogMode.IsEnabled);
            Assert.Equal(6, loaded.SendingInterval.DayOfWeekIndex);
            Assert.Equal(@"\\127.0.0.1\logs", loaded.ServerSettings.NetworkUri);
            Assert.Equal(new[] { "Model A", "Model B" }, loaded.SupportedModels);

            // A smaller object saved over the hidden file loads as itself.
            Assert.True(Utils.SaveData(new LogHistory(), Defines.DATAFILENAME_FULLPATH));
            // The reference starts as null; a successful load replaces it, so History is an empty
            // list rather than a null reference.
            LogHistory history = null;
            Assert.True(Utils.LoadData(ref history, Defines.DATAFILENAME_FULLPATH));
            Assert.Empty(history.History);
        }

        [Fact]
        public void MissingOrForeignFileAnswersFalseAndKeepsTheObject()
        {
            ImageLogClassData data = new ImageLogClassData();
            // The original reference is kept so that Assert.Same can prove the ref argument was
            // not reassigned.
            ImageLogClassData before = data;

            // The working folder is new, so no data file exists yet and the load fails.
            Assert.False(Utils.LoadData(ref data, Defines.DATAFILENAME_FULLPATH));
            Assert.Same(before, data);

            // An object of an unrelated class is saved at the same path. Loading it through an
            // object-typed ref still fails.
            Assert.True(Utils.SaveData(new Jalrovik.CounterFileSending.ValueObjects.ServerSettingsData(), Defines.DATAFILENAME_FULLPATH));
            object foreign = data;
            Assert.False(Utils.LoadData(ref foreign, Defines.DATAFILENAME_FULLPATH));
            Assert.Same(before, foreign);
        }
    }
}
