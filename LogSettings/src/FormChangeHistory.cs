using ExtentionMethods;
using LogUtils;
using System;
using System.Windows.Forms;

namespace LogSettings
{
    /// <summary>
    /// Lists the sending interval changes of a ChangeHistory: time, user, old and new interval.
    /// </summary>
    public partial class FormChangeHistory : Form
    {
        public FormChangeHistory(ChangeHistory cChangeHistory)
        {
            InitializeComponent();
            label_VersionString.GetAppVersion();

            foreach (SendingIntervalChanges change in cChangeHistory.SendingIntervalChanges)
            {
                listView_History.Items.Add(new ListViewItem(new string[] { change.ModificationTime, change.User, IntervalText(change.OldSettings), IntervalText(change.NewSettings) }));
            }
        }

        /// <summary>
        /// The interval, its day or date, and the time, for example "Weekly Monday 9:05"; empty when
        /// no interval was recorded.
        /// </summary>
        private static string IntervalText(SendingInterval interval)
        {
            if (interval == null)
            {
                return "";
            }

            LogHistory names = new LogHistory();
            string text = names.DetermineSendingInterval(interval.IntervalModeIndex);
            if (interval.IntervalModeIndex == (int)eIntervalMode.EveryWeek)
            {
                text += " " + names.DetermineDays(interval.DayOfWeekIndex);
            }
            else if (interval.IntervalModeIndex == (int)eIntervalMode.EveryMonth)
            {
                // DateIndex is zero-based, so index 0 is day 1.
                text += " " + (interval.DateIndex + 1);
            }
            return string.Format("{0} {1}:{2:00}", text, interval.HourlyIndex, interval.MinutesIndex);
        }

        private void lbl_VersionString_Click(object sender, EventArgs e)
        {
            FormAbout dlg = new FormAbout();
            dlg.Location = this.Location;
            dlg.StartPosition = FormStartPosition.Manual;
            dlg.ShowDialog();
        }
    }
}
