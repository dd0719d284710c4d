/*
 * Edits the server connection settings (host, shared folder, user name, password) of the
 * ImageLogClassData passed in, and writes them back only after a connection test succeeds. OK and
 * Change both check that every field is filled, then start a BackgroundWorker whose DoWork runs
 * Test off the UI thread. RunWorkerCompleted re-enables the controls and, depending on which
 * button started the run, either saves and closes with OK or only reports success. The static
 * isTestButton and isConnected fields carry that choice and the result from the click handlers,
 * through the worker, to the completion handler. Browse fills the host and folder boxes from a UNC
 * path picked in a folder dialog.
 */
using ExtentionMethods;
using LogUtils;
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace LogSettings
{
    public partial class FormServerSettings : Form
    {
        /// <summary>
        /// These fields are static, so every instance of the form shares them. isConnected is
        /// written on the worker thread and read in RunWorkerCompleted after the worker finishes.
        /// </summary>
        private static bool isConnected = false;
        private static bool isOk = false;
        private static bool isTestButton = false;
        private static string folderPath = "";

        /// <summary>
        /// The field created in the designer is replaced by the caller's object, and the text boxes
        /// are filled from its ServerSettings, so the dialog opens showing the stored values.
        /// </summary>
        public FormServerSettings(ImageLogClassData classData)
        {
            InitializeComponent();
            label_VersionString.GetAppVersion(false);

            cImageLogClassData = classData;

            textBox_IPAddress.Text = cImageLogClassData.ServerSettings.IPaddress;
            textBox_FolderPath.Text = cImageLogClassData.ServerSettings.FolderPath;
            textBox_LoginUsername.Text = cImageLogClassData.ServerSettings.Username;
            textBox_LoginPassword.Text = cImageLogClassData.ServerSettings.Password;

            pictureBox1.Visible = false;
            pictureBox1.Enabled = false;

            // CancelAsync throws InvalidOperationException unless WorkerSupportsCancellation is
            // true. The handlers are attached once here, so each later RunWorkerAsync reuses them.
            TestConnBW.WorkerReportsProgress = true;
            TestConnBW.WorkerSupportsCancellation = true;
            TestConnBW.DoWork += new DoWorkEventHandler(this.TestConnBW_DoWork);
            TestConnBW.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.TestConnBW_RunWorkerCompleted);
        }


        /// <summary>
        /// StartPosition must be Manual, or the Location copied from this form is ignored and the
        /// About dialog opens at its default position.
        /// </summary>
        private void lbl_VersionString_Click(object sender, EventArgs e)
        {
            FormAbout dlg = new FormAbout();
            dlg.Location = this.Location;
            dlg.StartPosition = FormStartPosition.Manual;
            dlg.ShowDialog();
        }

        private void btn_ok_Click(object sender, EventArgs e)
        {
            // Set before the worker starts so that RunWorkerCompleted takes the save-and-close
            // branch instead of the test-only message.
            isTestButton = false;

            bool isInputs = ValidateInputs();

            if (isInputs == true)
            {
                // RunWorkerAsync throws if the worker is still running, so a busy worker gets a
                // cancellation request instead of a second start.
                if (TestConnBW.IsBusy) //Cancel checking IO process
                {
                    btn_ok.Enabled = false;
                    TestConnBW.CancelAsync();
                }
                else //Start checking IO process
                {
                    btn_ok.Enabled = false;
                    DisableAll();
                    pictureBox1.Visible = true;
                    pictureBox1.Enabled = true;
                    TestConnBW.RunWorkerAsync();
                }
            }
            else
            {
                // In a right-to-left UI culture the box gets RightAlign and RtlReading so the
                // translated text lays out correctly. Empty fields are reported with the same
                // connection-failed text as a failed test.
                if (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                {
                    MessageBox.Show(this, LogSettings.Resources.StringResources.msg_connection_failed,
                        LogSettings.Resources.StringResources.dlg_name, MessageBoxButtons.OK, MessageBoxIcon.Error,
                        MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                }
                else
                {
                    MessageBox.Show(this, LogSettings.Resources.StringResources.msg_connection_failed,
                        LogSettings.Resources.StringResources.dlg_name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                // Setting None keeps the modal dialog open so the user can correct the fields.
                DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// Only empty strings are rejected, so a field holding just a space passes and is left for
        /// the connection test to reject.
        /// </summary>
        private bool ValidateInputs()
        {
            if (String.IsNullOrEmpty(textBox_IPAddress.Text)) return false;
            if (String.IsNullOrEmpty(textBox_FolderPath.Text)) return false;
            if (String.IsNullOrEmpty(textBox_LoginUsername.Text)) return false;
            if (String.IsNullOrEmpty(textBox_LoginPassword.Text)) return false;

            return true;
        }

        /// <summary>
        /// The dialog closes at once and does not wait for the worker. Test is not interrupted, so
        /// the completion handler still runs later.
        /// </summary>
        private void btn_cancel_Click(object sender, EventArgs e)
        {
            if (TestConnBW.IsBusy)
            {
                TestConnBW.CancelAsync();
            }
            DialogResult = DialogResult.Cancel;
        }

        private void FormServerSettings_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape) //Cancel
            {
                if (TestConnBW.IsBusy)
                {
                    TestConnBW.CancelAsync();
                }
                DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. Cancellation is checked only after Test returns, so a
        /// cancel request ends the run no sooner than the test itself does. A cancelled run still
        /// leaves its result in isConnected, but the completion handler ignores it.
        /// </summary>
        private void TestConnBW_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;

            isConnected = Test();

            if (worker.CancellationPending)
            {
                e.Cancel = true;

                return;
            }
        }

        /// <summary>
        /// Raised on the UI thread because the worker was started from it. The controls are
        /// restored before any branch, so the form is usable again after a cancel, a failure or a
        /// test-only run.
        /// </summary>
        private void TestConnBW_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            btn_ok.Enabled = true;
            EnableAll();
            pictureBox1.Enabled = false;
            pictureBox1.Visible = false;

            // A cancelled run saves nothing and shows no message.
            if (e.Cancelled)
            {
                return;
            }

            if (isConnected)
            {
                if (!isTestButton)
                {
                    cImageLogClassData.ServerSettings.IPaddress = textBox_IPAddress.Text;
                    cImageLogClassData.ServerSettings.FolderPath = textBox_FolderPath.Text;
                    cImageLogClassData.ServerSettings.Username = textBox_LoginUsername.Text;
                    cImageLogClassData.ServerSettings.Password = textBox_LoginPassword.Text;

                    // Built the same way as in Test, so the stored URI matches the path that was
                    // tested; for example, "srv" and "share\sub" give \\srv\share\sub.
                    string uri = @"\\" + textBox_IPAddress.Text + @"\" + textBox_FolderPath.Text;
                    cImageLogClassData.ServerSettings.NetworkUri = uri;

                    // Assigning OK closes the modal dialog and returns OK to the caller.
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    if (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                    {
                        MessageBox.Show(this, LogSettings.Resources.StringResources.msg_connection_success,
                            LogSettings.Resources.StringResources.dlg_name, MessageBoxButtons.OK, MessageBoxIcon.Information,
                            MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                    }
                    else
                    {
                        MessageBox.Show(this, LogSettings.Resources.StringResources.msg_connection_success,
                             LogSettings.Resources.StringResources.dlg_name, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                        
                }
            }
            else
            {
                pictureBox1.Enabled = false;
                pictureBox1.Visible = false;

                if (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                {
                    MessageBox.Show(this, LogSettings.Resources.StringResources.msg_connection_failed,
                        LogSettings.Resources.StringResources.dlg_name, MessageBoxButtons.OK, MessageBoxIcon.Error,
                        MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                }
                else
                {
                    MessageBox.Show(this, LogSettings.Resources.StringResources.msg_connection_failed,
                        LogSettings.Resources.StringResources.dlg_name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                // None keeps the dialog open after a failed test so the values can be edited and
                // tried again.
                DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// Locks the inputs while the worker runs so the values Test reads cannot change during a
        /// test. The cancel button stays enabled, so the user can still abort.
        /// </summary>
        private void DisableAll()
        {
            label_IPAddress.Enabled = false;
            textBox_IPAddress.Enabled = false;
            btnBrowse.Enabled = false;

            label_FolderPath.Enabled = false;
            textBox_FolderPath.Enabled = false;

            label_LoginUsername.Enabled = false;
            textBox_LoginUsername.Enabled = false;

            label_LoginPassword.Enabled = false;
            textBox_LoginPassword.Enabled = false;

            btn_Change.Enabled = false;
            btn_ok.Enabled = false;
        }

        /// <summary>
        /// Mirrors DisableAll and is called from RunWorkerCompleted once every run ends.
        /// </summary>
        private void EnableAll()
        {
            label_IPAddress.Enabled = true;
            textBox_IPAddress.Enabled = true;

            label_FolderPath.Enabled = true;
            textBox_FolderPath.Enabled = true;
            btnBrowse.Enabled = true;

            label_LoginUsername.Enabled = true;
            textBox_LoginUsername.Enabled = true;

            label_LoginPassword.Enabled = true;
            textBox_LoginPassword.Enabled = true;

            btn_Change.Enabled = true;
            btn_ok.Enabled = true;
        }

        /// <summary>
        /// A test-only run: with isTestButton true, a successful result shows a message and leaves
        /// ServerSettings and the dialog result untouched. Invalid input shows the error without
        /// changing DialogResult, since this button never closes the form.
        /// </summary>
        private async void btn_Change_Click(object sender, EventArgs e)
        {
            bool isInputs = ValidateInputs();

            if (isInputs == true)
            {
                isTestButton = true;

                btn_Change.Enabled = false;
                DisableAll();

                // In the busy branch the controls stay disabled until RunWorkerCompleted
                // re-enables them.
                if (TestConnBW.IsBusy) //Cancel checking IO process
                {
                    btn_Change.Enabled = false;
                    TestConnBW.CancelAsync();
                }
                else //Start checking IO process
                {
                    pictureBox1.Visible = true;
                    pictureBox1.Enabled = true;
                    TestConnBW.RunWorkerAsync();
                }
            }
            else
            {
                if (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                {
                    MessageBox.Show(this, LogSettings.Resources.StringResources.msg_connection_failed,
                        LogSettings.Resources.StringResources.dlg_name, MessageBoxButtons.OK, MessageBoxIcon.Error,
                        MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                }
                else
                {
                    MessageBox.Show(this, LogSettings.Resources.StringResources.msg_connection_failed,
                        LogSettings.Resources.StringResources.dlg_name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Called on the worker thread, which reads the text boxes through the UI thread. The user
        /// name is trimmed for the test only, while the saved value is the text as typed.
        /// </summary>
        private bool Test()
        {
            LogSettingsSmbFileSending.SendFileController sendFileController = new LogSettingsSmbFileSending.SendFileController();
            // Invoke blocks the worker until the UI thread has copied the four texts, because
            // controls must not be read from another thread. The array order is host, folder, user
            // name, password.
            string[] inputs = (string[])Invoke(new Func<string[]>(() => new[] { textBox_IPAddress.Text, textBox_FolderPath.Text, textBox_LoginUsername.Text, textBox_LoginPassword.Text }));

            string fullPath = @"\\" + inputs[0] + @"\" + inputs[1];

            return sendFileController.TestConnection(fullPath, inputs[2].Trim(), inputs[3]);
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            bool convert = false;

            // Any exception from the reflection step or the dialog ends the handler silently, and
            // the text boxes keep their earlier values.
            try
            {
                // The using block disposes the dialog even when the handler returns early.
                using (FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog())
                {
                    //Starts browsing at the network root
                    folderBrowserDialog.GetType()
                        .GetField("rootFolder", BindingFlags.NonPublic | BindingFlags.Instance)
                        .SetValue(folderBrowserDialog, 18);

                    string networkPath = "";
                    if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                    {
                        // The selection is stored in the static field shared by all instances of
                        // the form.
                        folderPath = folderBrowserDialog.SelectedPath;
                        // Everything after the server is kept as the folder, e.g. \\srv\share\sub
                        // gives "share\sub".
                        networkPath = String.Join(@"\", folderPath.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries).Skip(1));

                        // Set only when the user confirms, so closing the dialog with Cancel
                        // changes nothing.
                        convert = true;
                    }

                    if (convert)
                    {
                        // After the message the text boxes keep their values.
                        if (String.IsNullOrEmpty(networkPath))
                        {
                            // An empty folder part means the selection had a single segment, such
                            // as \\srv, so there is no share to store.
                            if (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                            {
                                MessageBox.Show(this, LogSettings.Resources.StringResources.msg_not_shared_folder,
                                    LogSettings.Resources.StringResources.dlg_name, MessageBoxButtons.OK, MessageBoxIcon.Error,
                                    MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                            }
                            else
                            {
                                MessageBox.Show(this, LogSettings.Resources.StringResources.msg_not_shared_folder,
                                    LogSettings.Resources.StringResources.dlg_name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                        else
                        {
                            textBox_FolderPath.Text = networkPath;
                            // The first non-empty segment is the server; for example,
                            // \\srv\share\sub gives "srv".
                            textBox_IPAddress.Text = folderPath.Split(new [] { '\\' },StringSplitOptions.RemoveEmptyEntries).FirstOrDefault();
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Returns the last segment after splitting on the platform separator; for example, "a\b\c"
        /// gives "c". With a trailing separator, as in "a\b\", the last element is empty and "" is
        /// returned, and a path without a separator comes back whole.
        /// </summary>
        public string GetFolder(string path)
        {
            string[] pathParts = path.Split(new Char[] { System.IO.Path.DirectorySeparatorChar });
            int count = 0;
            foreach (string s in pathParts)
            {
                count = count + 1;
                if (count == pathParts.Length)
                {
                    return s;
                }
            }
            return "";
        }
    }
}
