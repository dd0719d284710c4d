/*
 * Collects LDAP connection details (host, port, user DN, password, search base) and runs a login
 * through the shared User object on a BackgroundWorker, so the dialog stays responsive during the
 * login. OK checks the inputs and starts the worker, or asks a running worker to cancel. The
 * worker copies the form values into a DeepClone of User and passes that clone to User.Login. When
 * the worker finishes, the completion handler restores the controls and then either opens the
 * admin settings form or shows a failure message and keeps the dialog open. Cancel and Esc both
 * request cancellation and close the dialog with DialogResult.Cancel.
 */
using LogSettings.Resources;
using System;
using System.ComponentModel;
using System.Windows.Forms;

using ExtentionMethods;

using LogUtils;

namespace LogSettings
{
    public partial class FormLDAPSettings : Form
    {
        /// <summary>
        /// Replaced by the constructor argument, then passed on to FormLogSettingsAdmin after a
        /// successful admin login.
        /// </summary>
        private ImageLogClassData CImageLogClassData = new ImageLogClassData();
        /// <summary>
        /// Shared by the UI handlers and the worker thread; the completion handler reads the login
        /// outcome from it.
        /// </summary>
        private User User;

        private readonly BackgroundWorker LoginBW = new BackgroundWorker();

        #region constructor
        public FormLDAPSettings(ImageLogClassData ClassData)
        {
            InitializeComponent();
            label_VersionString.GetAppVersion(false);

            CImageLogClassData = ClassData;
            User = ClassData.User;

            textbox_Hostname.Text = User.Hostname;
            // A null Port falls back to 389, and a Port string that is not numeric makes int.Parse
            // throw here.
            numericUD_port.Value = (User.Port == null) ? 389 : int.Parse(User.Port);
            textbox_Userdn.Text = User.UserDN;
            textbox_Password.Text = User.Password;
            textbox_Searchbase.Text = User.Searchbase;

            // The fields are then emptied and the port is set to 389, so the dialog opens blank
            // whatever User held.
            textbox_Hostname.Clear();
            numericUD_port.Value = 389;
            textbox_Userdn.Clear();
            textbox_Password.Clear();
            textbox_Searchbase.Clear();

            pictureBox1.Visible = false;
            pictureBox1.Enabled = false;
            LoginBW.WorkerReportsProgress = true;
            // Cancellation support must be on, because CancelAsync throws
            // InvalidOperationException on a worker that does not support it.
            LoginBW.WorkerSupportsCancellation = true;
            LoginBW.DoWork += LoginBW_DoWork;
            LoginBW.RunWorkerCompleted += LoginBW_RunWorkerCompleted;
        }
        #endregion

        #region LoginBW
        /// <summary>
        /// Runs on a thread-pool thread and reads the field values at the moment it starts.
        /// </summary>
        private void LoginBW_DoWork(object sender, DoWorkEventArgs e)
        {
            var worker = sender as BackgroundWorker;
            var clonedUser = User.DeepClone();
            clonedUser.Hostname = textbox_Hostname.Text;
            clonedUser.Port = numericUD_port.Value.ToString();
            clonedUser.UserDN = textbox_Userdn.Text;
            clonedUser.Password = textbox_Password.Text;
            clonedUser.Searchbase = textbox_Searchbase.Text;
            // Cancellation is only noticed at this check and the one after Login, so a login that
            // has already started runs to the end and only its result is dropped.
            if (worker.CancellationPending)
            {
                e.Cancel = true;
                return;
            }
            User.Login(clonedUser);
            // Only IsAdmin is copied back from the clone, while the completion handler reads
            // IsLoginOK from User itself.
            User.IsAdmin = clonedUser.IsAdmin;

            if (worker.CancellationPending)
            {
                e.Cancel = true;
                return;
            }
        }


        /// <summary>
        /// BackgroundWorker raises this on the UI thread that started it. The UI is restored before
        /// the Cancelled check, so every outcome leaves the fields editable and the spinner hidden.
        /// </summary>
        private void LoginBW_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            btn_ok.Enabled = true;
            EnableAll();
            pictureBox1.Enabled = false;
            pictureBox1.Visible = false;

            if (e.Cancelled)
            {
                return;
            }

            // Both conditions are required, so a successful login whose IsAdmin is not 1 is
            // reported as a failure.
            if (User.IsAdmin == 1 && User.IsLoginOK)
            {
                // Right-to-left cultures get the same message with right-aligned RTL reading.
                if (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                {
                    MessageBox.Show(this, StringResources.msg_login_success, StringResources.dlg_name, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                }
                else
                {
                    MessageBox.Show(this, StringResources.msg_login_success, StringResources.dlg_name, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }

                DialogResult = DialogResult.OK;

                // The admin form opens at this dialog's position. This dialog is hidden while the
                // admin form is shown modally and is shown again from the admin form's FormClosing
                // handler.
                FormLogSettingsAdmin formLogSettingsAdmin = new FormLogSettingsAdmin(CImageLogClassData)
                {
                    Location = this.Location,
                    StartPosition = FormStartPosition.Manual
                };

                formLogSettingsAdmin.FormClosing += (s, args) =>
                {
                    Show();
                };
                Hide();
                formLogSettingsAdmin.ShowDialog();
            }
            else
            {
                if (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                {
                    MessageBox.Show(this, StringResources.msg_login_failed, StringResources.dlg_name, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                }
                else
                {
                    MessageBox.Show(this, StringResources.msg_login_failed, StringResources.dlg_name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }


                // None keeps the dialog open so the user can correct the fields and try again.
                DialogResult = DialogResult.None;
            }
        }
        #endregion

        #region GUI Control
        /// <summary>
        /// Opens the about dialog modally at this form's position.
        /// </summary>
        private void lbl_VersionString_Click(object sender, EventArgs e)
        {
            FormAbout aboutDlg = new FormAbout
            {
                Location = this.Location,
                StartPosition = FormStartPosition.Manual
            };
            aboutDlg.ShowDialog();
        }

        /// <summary>
        /// The inputs pass through User.ValidateInputs on a copy built the same way as in
        /// LoginBW_DoWork, even when the click is meant to cancel a running login.
        /// </summary>
        private void btn_ok_Click(object sender, EventArgs e)
        {
            var clonedUser = User.DeepClone();
            clonedUser.Hostname = textbox_Hostname.Text;
            clonedUser.Port = numericUD_port.Value.ToString();
            clonedUser.UserDN = textbox_Userdn.Text;
            clonedUser.Password = textbox_Password.Text;
            clonedUser.Searchbase = textbox_Searchbase.Text;
            if (User.ValidateInputs(clonedUser))
            {
                // While a login runs, OK acts as a cancel request and stays disabled until the
                // completion handler enables it again.
                if (LoginBW.IsBusy)      // キャンセル
                {
                    btn_ok.Enabled = false;
                    LoginBW.CancelAsync();
                }
                else        // ログイン
                {
                    btn_ok.Enabled = false;
                    DisableAll();
                    pictureBox1.Visible = true;
                    pictureBox1.Enabled = true;
                    LoginBW.RunWorkerAsync();

                }
            }
            else
            {
                if (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                {
                    MessageBox.Show(this, StringResources.msg_login_failed, StringResources.dlg_name, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                }
                else
                {
                    MessageBox.Show(this, StringResources.msg_login_failed, StringResources.dlg_name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }

                // As with a rejected login, None keeps the dialog open.
                DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// The dialog closes right away without waiting for the worker, and a worker that is still
        /// inside Login finishes in the background.
        /// </summary>
        private void btn_cancel_Click(object sender, EventArgs e)
        {
            if (LoginBW.IsBusy)      // キャンセル
            {
                LoginBW.CancelAsync();
            }

            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// KeyPreview is set on the form, so Esc reaches this handler even when a text box has
        /// focus.
        /// </summary>
        private void FormLDAPSettings_KeyDown(object sender, KeyEventArgs e)
        {
            // ESCキーが押されたら、Cancelボタンと同じ処理を行う
            if (e.KeyCode == Keys.Escape)
            {
                if (LoginBW.IsBusy)      // キャンセル
                {
                    LoginBW.CancelAsync();
                }
                DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Only the input labels and fields are disabled here, and the buttons are handled by the
        /// callers.
        /// </summary>
        private void DisableAll()
        {
            label_Hostname.Enabled = false;
            textbox_Hostname.Enabled = false;
            lbl_Port.Enabled = false;
            numericUD_port.Enabled = false;
            label_Userdn.Enabled = false;
            textbox_Userdn.Enabled = false;
            label_Password.Enabled = false;
            textbox_Password.Enabled = false;
            label_Searchbase.Enabled = false;
            textbox_Searchbase.Enabled = false;
        }

        private void EnableAll()
        {
            label_Hostname.Enabled = true;
            textbox_Hostname.Enabled = true;
            lbl_Port.Enabled = true;
            numericUD_port.Enabled = true;
            label_Userdn.Enabled = true;
            textbox_Userdn.Enabled = true;
            label_Password.Enabled = true;
            textbox_Password.Enabled = true;
            label_Searchbase.Enabled = true;
            textbox_Searchbase.Enabled = true;
        }

        /// <summary>
        /// Leave fires when focus moves off the port box. If the user has deleted the digits, the
        /// text is empty and the port is reset.
        /// </summary>
        private void numericUD_port_Leave(object sender, EventArgs e)
        {
            ValidatePortInput(numericUD_port.Text, numericUD_port);
        }
        /// <summary>
        /// The range in the message matches the control's Minimum of 1 and Maximum of 65535. After
        /// the message, the port box is reset to 1, the minimum.
        /// </summary>
        private void ValidatePortInput(string value, NumericUpDown control)
        {
            if (string.IsNullOrEmpty(value) || string.IsNullOrEmpty(control.Value.ToString()))
            {
                if (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                {
                    MessageBox.Show(this, string.Format(StringResources.msg_value_invalid, "1-65535"), StringResources.dlg_name, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                }
                else
                {
                    MessageBox.Show(this, string.Format(StringResources.msg_value_invalid, "1-65535"), StringResources.dlg_name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }

                numericUD_port.Value = 1;
                numericUD_port.Text = "1";
            }
        }
        #endregion
    }
}
