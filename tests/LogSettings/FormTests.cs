/*
 * Builds the LogSettings forms without showing them and drives them through private fields and
 * handlers found by reflection. The tests check argument parsing, the schedule combos, config file
 * browsing, saving and config generation. AnswerDialog uses a WinForms timer to catch the modal
 * dialog an action opens, and a callback then closes or fills it. ChooseFile types a path into a
 * file dialog and accepts it. Data builds the settings object most tests start from, with logging
 * on or off.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using LogSettings;
using LogUtils;
using Xunit;

namespace Tests.LogSettingsForms
{
    /// <summary>
    /// The forms are built as the program builds them and driven through their own handlers; a
    /// timer answers the modal dialogs they open.
    /// </summary>
    public class FormTests : WorkingFolder
    {
        /// <summary>
        /// Covers static and instance members, so Call works both for Program's static methods and
        /// for the forms' handlers.
        /// </summary>
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

        private static T Control<T>(Form form, string name)
        {
            // Reads a private field, which is how the forms' designer controls are reached.
            return (T)form.GetType().GetField(name, Private).GetValue(form);
        }

        private static object Call(Type type, object target, string method, params object[] args)
        {
            return type.GetMethod(method, Private).Invoke(target, args);
        }

        /// <summary>
        /// Runs action and hands the first modal dialog it opens to answer; returns its caption.
        /// </summary>
        private static string AnswerDialog(Action<Form> answer, Action action)
        {
            // The timer only ticks while a message loop runs, and the modal dialog opened by the
            // action provides that loop. The first tick that finds a modal form stops the timer,
            // records its caption and hands it to the callback. If no dialog opens, the caption
            // stays null.
            string caption = null;
            using (Timer timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form open in Application.OpenForms)
                    {
                        if (open.Modal)
                        {
                            timer.Stop();
                            caption = open.Text;
                            answer(open);
                            return;
                        }
                    }
                };
                timer.Start();
                action();
            }
            return caption;
        }

        private static void ChooseFile(Form fileDialog, string path)
        {
            // Fills the editable (DropDown) combo box with the path. The exact type match skips
            // subclasses of ComboBox.
            foreach (Control control in fileDialog.Controls)
            {
                if (control.GetType() == typeof(ComboBox) && ((ComboBox)control).DropDownStyle == ComboBoxStyle.DropDown)
                {
                    control.Text = path;
                }
            }
            ((Button)fileDialog.AcceptButton).PerformClick();
        }

        private static ImageLogClassData Data(int isEnabled)
        {
            // HourlyIndex 9 lets the form test check that the saved hour is selected when the form
            // opens.
            return new ImageLogClassData
            {
                LogMode = new LogMode { IsEnabled = isEnabled },
                ServerSettings = new ServerSettings { IPaddress = "127.0.0.1", FolderPath = "logs", Username = "user", Password = "pw", NetworkUri = @"\\127.0.0.1\logs" },
                SendingInterval = new SendingInterval { HourlyIndex = 9 },
            };
        }

        [Fact]
        public void ProgramSplitsSwitchesAndSwitchesTheCulture()
        {
            Type program = typeof(FormAbout).Assembly.GetType("LogSettings.Program");
            // The first argument is skipped and switches lose their slash. A repeated value for a
            // switch is kept once, and both values given for uiculture are kept.
            var args = (Dictionary<string, string[]>)Call(program, null, "processArgs", (object)new[] { "ignored", "/uiculture", "ja-JP", "/x", "a", "a", "/uiculture", "en-GB" });

            Assert.Equal(new[] { "uiculture", "x" }, args.Keys);
            Assert.Equal(new[] { "en-GB", "ja-JP" }, args["uiculture"]);
            Assert.Equal(new[] { "a" }, args["x"]);

            CultureInfo before = Application.CurrentCulture;
            try
            {
                // ChangeUICulture applies en-GB from the parsed switches.
                // Application.CurrentCulture is the thread's culture, so the finally block
                // restores it for later tests.
                Call(program, null, "ChangeUICulture", args);
                Assert.Equal("en-GB", Application.CurrentCulture.Name);

                // An unknown culture keeps the current one.
                Call(program, null, "ChangeUICulture", new Dictionary<string, string[]> { { "uiculture", new[] { "no-such-culture-x" } } });
                Assert.Equal("en-GB", Application.CurrentCulture.Name);
            }
            finally
            {
                Application.CurrentCulture = before;
            }
        }

        [Fact]
        public void LogSettingsCombosStoreTheIntervalAndEnableTheirFields()
        {
            ImageLogClassData data = Data(1);
            FormLogSettings form = new FormLogSettings(data);
            ComboBox interval = Control<ComboBox>(form, "comboBox_SendingInterval");
            ComboBox day = Control<ComboBox>(form, "comboBox_SendingDay");
            ComboBox date = Control<ComboBox>(form, "comboBox_SendingDate");
            Assert.Equal(9, Control<ComboBox>(form, "comboBox_SendingHour").SelectedIndex);

            // Setting SelectedIndex fires the form's handlers, which write into the same data
            // object passed to the constructor. Weekly (1) enables the day combo and disables the
            // date combo.
            interval.SelectedIndex = 1;
            day.SelectedIndex = 6;
            Assert.Equal(1, data.SendingInterval.IntervalModeIndex);
            Assert.Equal(6, data.SendingInterval.DayOfWeekIndex);
            Assert.True(day.Enabled);
            Assert.False(date.Enabled);

            // Monthly (2) reverses that and resets the day index to 0. DateIndex 30 stands for the
            // 31st.
            interval.SelectedIndex = 2;
            date.SelectedIndex = 30;
            Assert.Equal(30, data.SendingInterval.DateIndex);
            Assert.Equal(0, data.SendingInterval.DayOfWeekIndex);
            Assert.True(date.Enabled);
            Assert.False(day.Enabled);

            // Logging off disables the whole schedule and manual sending.
            FormLogSettings off = new FormLogSettings(Data(0));
            // With logging off (IsEnabled 0), every schedule combo and the send button start
            // disabled.
            foreach (string name in new[] { "comboBox_SendingInterval", "comboBox_SendingHour", "comboBox_SendingMinute", "comboBox_SendingDay", "comboBox_SendingDate" })
            {
                Assert.False(Control<ComboBox>(off, name).Enabled, name);
            }
            Assert.False(Control<Button>(off, "btn_send").Enabled);
        }

        [Fact]
        public void BrowseConfigSettingsPassesOnlyAFileThatLoads()
        {
            File.WriteAllText("broken.config", "not a data file");
            string good = Path.GetFullPath("good.config");
            Assert.True(Utils.SaveData(Data(1), good, false));

            // btn_ok_Click tries to load the chosen file. For a file that fails to load, it shows
            // a box captioned LogSettings and clears PassFileName; a file that loads is kept.
            FormBrowseConfigSettings form = new FormBrowseConfigSettings { PassFileName = Path.GetFullPath("broken.config") };
            Assert.Equal("LogSettings", AnswerDialog(box => box.Close(), () => Call(typeof(FormBrowseConfigSettings), form, "btn_ok_Click", null, EventArgs.Empty)));
            Assert.Equal("", form.PassFileName);

            form.PassFileName = good;
            AnswerDialog(box => box.Close(), () => Call(typeof(FormBrowseConfigSettings), form, "btn_ok_Click", null, EventArgs.Empty));
            Assert.Equal(good, form.PassFileName);

            // Closed by the window's close button, the dialog passes no path.
            FormBrowseConfigSettings closed = new FormBrowseConfigSettings { PassFileName = good };
            // Closing the dialog itself, rather than pressing OK, clears PassFileName.
            AnswerDialog(dialog => dialog.Close(), () => closed.ShowDialog());
            Assert.Equal("", closed.PassFileName);
        }

        [Fact]
        public void SavingKeepsTheEarlierIntervalChangesAndASendWithoutDataIsAnError()
        {
            // The form is built with logging off and one earlier change. AppDataStore saves to the
            // data file and appends a new change, so two changes load back with the earlier one
            // first.
            ImageLogClassData data = Data(0);
            data.ChangeHistory.SendingIntervalChanges.Add(new SendingIntervalChanges { User = "earlier" });
            FormLogSettings form = new FormLogSettings(data);
            Call(typeof(FormLogSettings), form, "AppDataStore");

            ImageLogClassData saved = new ImageLogClassData();
            Assert.True(Utils.LoadData(ref saved, Defines.DATAFILENAME_FULLPATH));
            Assert.Equal(2, saved.ChangeHistory.SendingIntervalChanges.Count);
            Assert.Equal("earlier", saved.ChangeHistory.SendingIntervalChanges[0].User);

            // The static manualSendResult is set to SUCCESS first, so only ManualSend, running
            // without a data file, can turn it into FAILED_ERROR.
            File.Delete(Defines.DATAFILENAME_FULLPATH);
            typeof(FormLogSettings).GetField("manualSendResult", Private).SetValue(null, (int)Defines.ManaulSendingResult.SUCCESS);
            form.ManualSend();
            Assert.Equal((int)Defines.ManaulSendingResult.FAILED_ERROR, typeof(FormLogSettings).GetField("manualSendResult", Private).GetValue(null));
        }

        [Fact]
        public void AdminGeneratesAConfigFileWithTheServerSettingsAndLogMode()
        {
            ImageLogClassData data = Data(0);
            FormLogSettingsAdmin form = new FormLogSettingsAdmin(data);
            // Index 1 on the admin's function combo sets LogMode.IsEnabled to 1 in the same data
            // object.
            Control<ComboBox>(form, "comboBox_ImageLogFunction_Admin").SelectedIndex = 1;
            Assert.Equal(1, data.LogMode.IsEnabled);
            string file = Path.GetFullPath("generated.config");

            // The handler opens a save dialog, which ChooseFile answers with the target path. The
            // config file is then written there.
            AnswerDialog(dialog => ChooseFile(dialog, file), () => Call(typeof(FormLogSettingsAdmin), form, "button_GenerateConfig_Click", null, EventArgs.Empty));

            ImageLogClassData loaded = new ImageLogClassData();
            Assert.True(Utils.LoadData(ref loaded, file));
            Assert.Equal(@"\\127.0.0.1\logs", loaded.ServerSettings.NetworkUri);
            Assert.Equal("pw", loaded.ServerSettings.Password);
            Assert.Equal(1, loaded.LogMode.IsEnabled);
            // Only the server settings and the log mode are carried; the schedule is a default one
            // that the upload can store.
            Assert.Equal(0, loaded.SendingInterval.HourlyIndex);
            Assert.Empty(loaded.ChangeHistory.SendingIntervalChanges);
        }
    }
}
