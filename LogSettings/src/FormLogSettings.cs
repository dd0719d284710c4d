/*
 * Shows and edits the automatic log-sending schedule (interval mode, hour, minute, weekday, day of
 * month) held in an ImageLogClassData object, and saves it to the data file along with change
 * history. Each combo box handler writes its selection into cImageLogClassData.SendingInterval and
 * calls UpdateConstraints, which enables, clears or refills the controls from that object;
 * isInitComplete gates both. On Load, Initialize creates the output folders and reloads the data
 * file. OK and a successful upload compare the live object with the copy on disk, write history,
 * save, start or stop the service and restart the sending service; OK, Cancel and closing then end
 * the process with Environment.Exit. Manual sending runs ManualSend inside a ProgressDlg and
 * reports through result fields shared with btn_send_Click.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Windows.Forms;

using LogUtils;
using ExtentionMethods;
using LogSettings.Resources;
using LogSettingsSmbFileSending;

namespace LogSettings
{
    public partial class FormLogSettings : Form
    {
        #region Members

        /// <summary>
        /// Live settings that the combo box handlers edit and that OK and upload save; Initialize
        /// and btn_upload_Click can replace it through LoadData's ref argument.
        /// </summary>
        private ImageLogClassData cImageLogClassData = new ImageLogClassData();
        /// <summary>
        /// Reloaded from the data file just before each history comparison, so it holds what is on
        /// disk rather than what the user has edited.
        /// </summary>
        private ImageLogClassData cImageLogClassDataOld = new ImageLogClassData();
        /// <summary>
        /// Single pending change entry: Initialize fills OldSettings, and OK or AppDataStore fills
        /// the new settings, time and user before adding it to the history list.
        /// </summary>
        private SendingIntervalChanges cSendingIntervalChanges = new SendingIntervalChanges();
        private ServerSettings cServerSettings = new ServerSettings();
        /// <summary>
        /// Static, so it is shared by every instance of the form; ManualSend writes it and
        /// btn_send_Click reads it after the progress dialog closes.
        /// </summary>
        private static int manualSendResult;
        /// <summary>
        /// While false, UpdateConstraints and every combo box handler do nothing, so control
        /// changes made during setup are not copied into the data.
        /// </summary>
        private bool isInitComplete; // End of Init flag
        /// <summary>
        /// IsEnabled value of an uploaded file, read in btn_upload_Click to choose between a final
        /// send and restoring the schedule controls.
        /// </summary>
        private int logMode;
        /// <summary>
        /// Counts from the last ManualSend run; btn_send_Click shows them as deleted/total.
        /// </summary>
        private int deletedFiles;
        private int totalFiles;

        #endregion

        #region Constructor and Destructor

        /// <summary>
        /// Uses the caller's data for the first UpdateConstraints; the Load event later runs
        /// Initialize, which reloads the data file into the same field.
        /// </summary>
        public FormLogSettings(ImageLogClassData ClassData)
        {
            #region Startup      

            InitializeComponent();

            ExtentionMethods.Extentions.GetAppVersion(this.label_VersionString);
            cImageLogClassData = ClassData;

            // Update constraints
            isInitComplete = true;
            // isInitComplete must be set first, because UpdateConstraints returns at once while it
            // is false.
            UpdateConstraints();

            #endregion
        }

        /// <summary>
        /// Drops the references to the settings and the pending change just before each
        /// Environment.Exit call.
        /// </summary>
        private void DisposeObjects()
        {
            cImageLogClassData = null;
            cSendingIntervalChanges = null;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Runs from the Load event. Any exception ends it silently at the step where it occurs, so
        /// later steps such as the OldSettings snapshot and the model list are then skipped.
        /// </summary>
        private void Initialize()
        {
            try
            {
                ExtentionMethods.Extentions.GetAppVersion(this.label_VersionString);

                // Check Output Directories
                DirectoryInfo outputDirectory = Directory.CreateDirectory(Defines.DIRECTORY_OUTPUT);
                // Directory.CreateDirectory returns the existing folder when it is already there,
                // so the Hidden attribute is applied again on every start.
                outputDirectory.Attributes = FileAttributes.Hidden;
                DirectoryInfo appDataDirectory = Directory.CreateDirectory(Defines.DIRECTORY_APPDATA);
                appDataDirectory.Attributes = FileAttributes.Hidden;
                DirectoryInfo scanOutputDirectory = Directory.CreateDirectory(Defines.DIRECTORY_SCANOUTPUT);
                scanOutputDirectory.Attributes = FileAttributes.Hidden;

                // Check that the data file exist and load temporary log data
                if (!Utils.LoadData(ref cImageLogClassData, Defines.DATAFILENAME_FULLPATH))
                {
                    // When no data file can be loaded, every sub-object is created here so that
                    // later code reading LogMode, SendingInterval, User or ChangeHistory finds
                    // them set.
                    cImageLogClassData = new ImageLogClassData();
                    cImageLogClassData.LogMode = new LogMode();
                    cImageLogClassData.SendingInterval = new SendingInterval();
                    cImageLogClassData.ServerSettings = new ServerSettings();
                    cImageLogClassData.User = new User();
                    cImageLogClassData.SupportedModels = new List<string>();
                    cImageLogClassData.ChangeHistory = new ChangeHistory();
                }

                // Captured before any edit, so the change entry written on OK or upload records
                // the schedule as it was when the form opened.
                cSendingIntervalChanges.OldSettings = ExtentionMethods.Extentions.DeepClone<SendingInterval>(cImageLogClassData.SendingInterval);

                //Get Supported Models from App.config
                cImageLogClassData.SupportedModels = GetSupportedModelsFromAppConfig();

                // Update constraints
                isInitComplete = true;
                // UpdateConstraints runs again here so the controls show the data just loaded
                // rather than what the constructor was given.
                UpdateConstraints();
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Order matters: the saved data is read back before SaveData overwrites the data file
        /// further down, otherwise the history comparison would see the new settings on both sides.
        /// </summary>
        private void btn_ok_Click(object sender, EventArgs e)
        {
            // 1. Write History
            LogHistory LogHist = new LogHistory();

            // A missing or unreadable history file starts a new, empty history instead of stopping
            // the save.
            if (!Utils.LoadData(ref LogHist, Defines.CHANGEHISTORY_FULLPATH))
            {
                LogHist = new LogHistory();
            }

            // Check Onload Object
            if (!Utils.LoadData(ref cImageLogClassDataOld, Defines.DATAFILENAME_FULLPATH))
            {
                cImageLogClassDataOld = new ImageLogClassData();
            }

            if(cImageLogClassData != cImageLogClassDataOld)
            {
                // CompareCurrentPrevious receives the edited data first and the saved data second.
                LogHist.CompareCurrentPrevious(cImageLogClassData, cImageLogClassDataOld);
            }

            Utils.SaveData(LogHist, Defines.CHANGEHISTORY_FULLPATH);

            // 2. Save Task Scheduler

            // The earlier entries are kept; the oldest goes once the list passes MAX_HISTORY.
            cImageLogClassData.ChangeHistory.SendingIntervalChanges = cImageLogClassData.ChangeHistory.SendingIntervalChanges ?? new List<SendingIntervalChanges>();

            // The current schedule becomes NewSettings, and the entry is stamped with the time in
            // HH:mm MM/dd/yyyy form and the logged-in user's UserDN.
            cSendingIntervalChanges.NewSettings = cImageLogClassData.SendingInterval.DeepClone<SendingInterval>();
            cSendingIntervalChanges.ModificationTime = DateTime.Now.ToString("HH:mm MM/dd/yyyy");
            cSendingIntervalChanges.User = cImageLogClassData.User.UserDN;

            // Worked example: with MAX_HISTORY at N and N+1 entries stored, one is removed and one
            // added, leaving N+1; at most one entry is removed per save.
            if (cImageLogClassData.ChangeHistory.SendingIntervalChanges.Count > Defines.MAX_HISTORY)
            {
                // Remove first item if bigger than the maximum
                cImageLogClassData.ChangeHistory.SendingIntervalChanges.RemoveAt(0);
            }

            // Add new Entry
            cImageLogClassData.ChangeHistory.SendingIntervalChanges.Add(cSendingIntervalChanges);
            // Convert.ToBoolean turns IsEnabled 1 into true and 0 into false; any other non-zero
            // value also counts as true.
            cImageLogClassData.LogMode.KeepPrintedDocuments(Convert.ToBoolean(cImageLogClassData.LogMode.IsEnabled), cImageLogClassData.SupportedModels);
            Utils.SaveData(cImageLogClassData, Defines.DATAFILENAME_FULLPATH);

            /* end Save Task Scheduler*/

            // Enable/Disable service
            if (cImageLogClassData.LogMode.IsEnabled == 1)
            {
                // The service is started or stopped only when it exists, so a machine without it
                // skips this step.
                if (Utils.ServiceExists(Defines.SERVICENAME))
                {
                    Utils.StartService(Defines.SERVICENAME);
                }
            }
            else
            {
                if (Utils.ServiceExists(Defines.SERVICENAME))
                {
                    Utils.StopService(Defines.SERVICENAME);
                }
            }

            SendFileController c = new SendFileController();
            // The sending service is restarted only after the data file has been saved, and the
            // process ends right after.
            c.RestartService(5000);

            DisposeObjects();
            Environment.Exit(0);
        }

        /// <summary>
        /// Reads the semicolon-separated model list from App.config under Defines.APPCONFIG_KEY.
        /// Example: "A; B\r\n;C" gives A, B and C after trimming spaces, tabs and line breaks. An
        /// empty entry between two semicolons stays as an empty string. A missing key makes Split
        /// throw, and the catch then returns null instead of a list.
        /// </summary>
        private List<string> GetSupportedModelsFromAppConfig()
        {
            List<string> res = new List<string>();
            try
            {
                var appSupportedPrinterModels = ConfigurationManager.AppSettings[Defines.APPCONFIG_KEY];

                List<string> result = new List<string>(appSupportedPrinterModels.Split(';'));

                char[] charsToTrim = { ' ', '\t', '\r', '\n' };
                foreach (string ss in result)
                {
                    // Trim the string
                    string trimmedString = ss.Trim(charsToTrim);
                    res.Add(trimmedString);
                }
            }
            catch (Exception ex)
            {
                return null;
            }
            return res;
        }

        #endregion

        /// <summary>
        /// Opens the About dialog at this form's position; StartPosition must be Manual for the
        /// Location to be used.
        /// </summary>
        private void lbl_VersionString_Click(object sender, EventArgs e)
        {
            FormAbout dlg = new FormAbout();
            dlg.Location = this.Location;
            dlg.StartPosition = FormStartPosition.Manual;
            dlg.ShowDialog();
        }

        /// <summary>
        /// Hides this form while the LDAP settings dialog works on the same data object; the
        /// FormClosing delegate shows this form again, and UpdateConstraints then refreshes the
        /// controls from that object.
        /// </summary>
        private void button_AdminConfig_Click(object sender, EventArgs e)
        {
            this.Hide();
            FormLDAPSettings dlg = new FormLDAPSettings(cImageLogClassData);
            dlg.Location = this.Location;
            dlg.StartPosition = FormStartPosition.Manual;

            dlg.FormClosing += delegate { this.Show(); };

            dlg.ShowDialog();
            UpdateConstraints();
        }

        private void button_ChangeHistory_Click(object sender, EventArgs e)
        {
            FormChangeHistory dlg = new FormChangeHistory(cImageLogClassData.ChangeHistory);

            dlg.Location = this.Location;
            dlg.StartPosition = FormStartPosition.Manual;
            dlg.ShowDialog();
        }

        private void button_Login_Click(object sender, EventArgs e)
        {
            this.Hide();

            FormLDAPSettings dlg = new FormLDAPSettings(cImageLogClassData);
            dlg.Location = this.Location;
            dlg.StartPosition = FormStartPosition.Manual;

            dlg.FormClosing += delegate { this.Show(); };
            DialogResult result = dlg.ShowDialog();

            if (result == DialogResult.OK || result == DialogResult.Cancel)
            {
                UpdateConstraints();
            }
        }

        /// <summary>
        /// Any close ends the whole process with exit code 0, whether or not OK saved anything.
        /// </summary>
        private void FormLogSettings_FormClosing(object sender, FormClosingEventArgs e)
        {
            DisposeObjects();
            Environment.Exit(0);
        }

        /// <summary>
        /// Cancel saves nothing: edits held in memory are lost when the process exits.
        /// </summary>
        private void btn_cancel_Click(object sender, EventArgs e)
        {
            DisposeObjects();
            Environment.Exit(0);
        }

        /// <summary>
        /// Stores the selected interval mode and reruns UpdateConstraints, which enables or clears
        /// the weekday and day-of-month controls to match.
        /// </summary>
        private void comboBox_SendingInterval_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only detect changes after the init
            if (isInitComplete)
            {
                ComboBox comboBox = (ComboBox)sender;
                cImageLogClassData.SendingInterval.IntervalModeIndex = comboBox.SelectedIndex;
                UpdateConstraints();
            }

        }

        /// <summary>
        /// Writes the chosen hour index, 0 to 23 from the 24-item list, into the data. Setting
        /// SelectedIndex from code also lands here, so UpdateConstraints can run nested inside
        /// itself.
        /// </summary>
        private void comboBox_SendingHour_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only detect changes after the init
            if (isInitComplete)
            {
                ComboBox comboBox = (ComboBox)sender;
                cImageLogClassData.SendingInterval.HourlyIndex = comboBox.SelectedIndex;
                UpdateConstraints();
            }
        }

        /// <summary>
        /// Minute index 0 to 59 from the 60-item list; like the other handlers it rewrites the data
        /// and reruns UpdateConstraints.
        /// </summary>
        private void comboBox_SendingMinute_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only detect changes after the init
            if (isInitComplete)
            {
                ComboBox comboBox = (ComboBox)sender;
                cImageLogClassData.SendingInterval.MinutesIndex = comboBox.SelectedIndex;
                UpdateConstraints();
            }
        }

        /// <summary>
        /// Weekday index 0 to 6 from the seven-item list.
        /// </summary>
        private void comboBox_SendingDay_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only detect changes after the init
            if (isInitComplete)
            {
                ComboBox comboBox = (ComboBox)sender;
                cImageLogClassData.SendingInterval.DayOfWeekIndex = comboBox.SelectedIndex;
                UpdateConstraints();
            }
        }

        /// <summary>
        /// Day-of-month index 0 to 30 from the 31-item list.
        /// </summary>
        private void comboBox_SendingDate_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only detect changes after the init
            if (isInitComplete)
            {
                ComboBox comboBox = (ComboBox)sender;
                cImageLogClassData.SendingInterval.DateIndex = comboBox.SelectedIndex;
                UpdateConstraints();
            }
        }

        private void comboBox_ImageLogFunction_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only detect changes after the init
            if (isInitComplete)
            {
                ComboBox comboBox = (ComboBox)sender;

                if (comboBox.SelectedIndex == 0)
                {
                    cImageLogClassData.LogMode.IsEnabled = 0;
                }

                if (comboBox.SelectedIndex == 1)
                {
                    cImageLogClassData.LogMode.IsEnabled = 1;
                }

                UpdateConstraints();
            }
        }

        /// <summary>
        /// A SelectedIndex of -1 means no interval is chosen, which UpdateSendingInterval sets when
        /// logging is disabled; in that case, as in one-cycle and monthly modes, the weekday
        /// control is disabled and cleared.
        /// </summary>
        private void UpdateSendingDay()
        {
            if (comboBox_SendingInterval.SelectedIndex == -1 || comboBox_SendingInterval.SelectedIndex == (int)eIntervalMode.OneCycle || comboBox_SendingInterval.SelectedIndex == (int)eIntervalMode.EveryMonth)
            {
                comboBox_SendingDay.Enabled = false;
                label_SendingDay.Enabled = false;
                comboBox_SendingDay.SelectedIndex = -1;

                // The data is reset after the control is cleared, because clearing it can fire the
                // weekday handler, which writes -1 into DayOfWeekIndex; the 0 written here
                // replaces that value.
                cImageLogClassData.SendingInterval.DayOfWeekIndex = 0;
            }

            if (comboBox_SendingInterval.SelectedIndex == (int)eIntervalMode.EveryWeek)
            {
                comboBox_SendingDay.Enabled = true;
                label_SendingDay.Enabled = true;
                // Restores the stored weekday into the re-enabled control.
                comboBox_SendingDay.SelectedIndex = cImageLogClassData.SendingInterval.DayOfWeekIndex;
            }
        }

        /// <summary>
        /// Works like UpdateSendingDay, but for the day-of-month control, which is enabled only in
        /// monthly mode.
        /// </summary>
        private void UpdateSendingDate()
        {
            if (comboBox_SendingInterval.SelectedIndex == -1 || comboBox_SendingInterval.SelectedIndex == (int)eIntervalMode.OneCycle || comboBox_SendingInterval.SelectedIndex == (int)eIntervalMode.EveryWeek)
            {
                comboBox_SendingDate.Enabled = false;
                label_SendingDate.Enabled = false;
                comboBox_SendingDate.SelectedIndex = -1;

                cImageLogClassData.SendingInterval.DateIndex = 0;
            }

            if (comboBox_SendingInterval.SelectedIndex == (int)eIntervalMode.EveryMonth)
            {
                comboBox_SendingDate.Enabled = true;
                label_SendingDate.Enabled = true;
                comboBox_SendingDate.SelectedIndex = cImageLogClassData.SendingInterval.DateIndex;
            }
        }

        /// <summary>
        /// Enabled logging turns on the interval and time controls and copies the stored hour,
        /// minute and interval indexes into them.
        /// </summary>
        private void UpdateSendingInterval()
        {
            if (cImageLogClassData.LogMode.IsEnabled == 1)
            {
                label_SendingInterval.Enabled = true;
                comboBox_SendingInterval.Enabled = true;
                label_SendingTime.Enabled = true;
                comboBox_SendingHour.Enabled = true;
                comboBox_SendingMinute.Enabled = true;

                comboBox_SendingHour.SelectedIndex = cImageLogClassData.SendingInterval.HourlyIndex;
                comboBox_SendingMinute.SelectedIndex = cImageLogClassData.SendingInterval.MinutesIndex;
                comboBox_SendingInterval.SelectedIndex = cImageLogClassData.SendingInterval.IntervalModeIndex;
            }
            else
            {
                label_SendingInterval.Enabled = false;
                comboBox_SendingInterval.Enabled = false;
                label_SendingTime.Enabled = false;
                comboBox_SendingHour.Enabled = false;
                comboBox_SendingMinute.Enabled = false;

                comboBox_SendingHour.SelectedIndex = -1;
                comboBox_SendingMinute.SelectedIndex = -1;
                comboBox_SendingInterval.SelectedIndex = -1;

                // These defaults are written after the controls are cleared, because clearing
                // fires the handlers that copy -1 into these fields. Disabled logging therefore
                // saves one-cycle mode, hour index 10 and minute index 0.
                cImageLogClassData.SendingInterval.IntervalModeIndex = (int)eIntervalMode.OneCycle;
                cImageLogClassData.SendingInterval.HourlyIndex = 10;
                cImageLogClassData.SendingInterval.MinutesIndex = 0;
            }
        }

        private void UpdateAdminSettings()
        {
            if (cImageLogClassData.User.IsAdmin == 1)
            {
                button_AdminConfig.Enabled = true;
            }
        }

        /// <summary>
        /// UpdateSendingInterval runs first because UpdateSendingDay and UpdateSendingDate read
        /// comboBox_SendingInterval.SelectedIndex, which it has just set. The Send button follows
        /// IsEnabled: 1 enables it, and any other value disables it.
        /// </summary>
        private void UpdateConstraints()
        {
            // Only detect changes after the init
            if (isInitComplete)
            {
                UpdateSendingInterval();
                UpdateSendingDay();
                UpdateSendingDate();

                if (cImageLogClassData.LogMode.IsEnabled == 1)
                {
                    btn_send.Enabled = true;
                }
                else
                {
                    btn_send.Enabled = false;
                }
            }
        }

        private void label6_Click(object sender, EventArgs e)
        {

        }

        private void label6_Click_1(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Initialize runs on Load, after the constructor's first UpdateConstraints.
        /// </summary>
        private void FormLogSettings_Load(object sender, EventArgs e)
        {
            Initialize();
        }

        /// <summary>
        /// Only a chosen path that contains ".config" is processed; any other name does nothing.
        /// </summary>
        private void btn_upload_Click(object sender, EventArgs e)
        {
            FormBrowseConfigSettings dlg = new FormBrowseConfigSettings();
            dlg.Location = this.Location;
            dlg.StartPosition = FormStartPosition.Manual;

            dlg.ShowDialog();
            string sPassFileName =dlg.PassFileName;

            if (sPassFileName.Contains(".config"))
            {
                // Keeps the reference held before LoadData, so the logging state that was active
                // before the upload can be checked below.
                ImageLogClassData cImageLogClassData_tmp = cImageLogClassData;



                if (Utils.LoadData(ref cImageLogClassData, sPassFileName))
                {
                    // Example: an upload with IsEnabled 0 while the previous data had 1 first
                    // updates the controls and then sends once through ManualSend. ManualSend
                    // reads the data file, which still holds the pre-upload settings, because
                    // AppDataStore saves only afterwards.
                    logMode = cImageLogClassData.LogMode.IsEnabled;
                    // 1. Write History
                    LogHistory LogHist = new LogHistory();

                    if (!Utils.LoadData(ref LogHist, Defines.CHANGEHISTORY_FULLPATH))
                    {
                        LogHist = new LogHistory();
                    }

                    // Check Onload Object
                    if (!Utils.LoadData(ref cImageLogClassDataOld, Defines.DATAFILENAME_FULLPATH))
                    {
                        cImageLogClassDataOld = new ImageLogClassData();
                    }

                    if (cImageLogClassData != cImageLogClassDataOld)
                    {
                        // Records the change with EventLogRecord and the UploadConfig event type,
                        // not with the CompareCurrentPrevious call that OK uses.
                        LogHist.EventLogRecord(cImageLogClassData, cImageLogClassDataOld, (int)LogHistory.EventType.UploadConfig);
                    }
                    // The sending interval history of the saved data goes on after the upload.
                    cImageLogClassData.ChangeHistory = cImageLogClassDataOld.ChangeHistory ?? cImageLogClassData.ChangeHistory;

                    Utils.SaveData(LogHist, Defines.CHANGEHISTORY_FULLPATH);

                    if (logMode == 0)
                    {
                        // if the job log are diabled

                        if (cImageLogClassData_tmp.LogMode.IsEnabled == 1)
                        {
                            UpdateConstraints();
                            using (var progressDlg = new ProgressDlg(ManualSend))
                            {
                                progressDlg.updateCaption(Resources.StringResources.msg_sending);
                                progressDlg.ShowDialog(this);
                            }
                        }

                    }
                    if (logMode == 1 )
                    {

                        // With logging enabled, each stored index is pushed into its control;
                        // every assignment that changes the selection goes through its handler,
                        // which writes the index back and reruns UpdateConstraints.
                        comboBox_SendingDate.SelectedIndex = cImageLogClassData.SendingInterval.DateIndex;
                        comboBox_SendingDay.SelectedIndex = cImageLogClassData.SendingInterval.DayOfWeekIndex;
                        comboBox_SendingHour.SelectedIndex = cImageLogClassData.SendingInterval.HourlyIndex;
                        comboBox_SendingMinute.SelectedIndex = cImageLogClassData.SendingInterval.MinutesIndex;
                        comboBox_SendingInterval.SelectedIndex = cImageLogClassData.SendingInterval.IntervalModeIndex;

                    }
                    else
                    {
                        // Disabled logging clears the schedule controls and resets the schedule
                        // fields through UpdateConstraints.
                        UpdateConstraints();
                    }

                    // Saves the uploaded data and starts or stops the service as OK does, but the
                    // form stays open afterwards.
                    AppDataStore();
                    
                    
                    SendFileController controller = new SendFileController();
                    controller.RestartService(5000);
                }

            }

        }

        /// <summary>
        /// Export runs only when JobLogs reports a non-zero record count; an empty log shows the
        /// same failure message as a failed export.
        /// </summary>
        private void btn_export_Click(object sender, EventArgs e)
        {
            if (JobLogs.GetRecordsCount() != 0)
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "PDF files (*.pdf)|*.pdf";
                saveFileDialog.DefaultExt = "pdf";
                saveFileDialog.AddExtension = true;
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    if (JobLogs.ExportJobLogsToPDF(saveFileDialog.FileName))
                    {

                        // Right-to-left UI cultures get RtlReading and RightAlign so the message
                        // reads in the right direction; every message box in this form follows the
                        // same pattern.
                        if (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                        {
                            MessageBox.Show(Resources.StringResources.msg_logs_export_success, Resources.StringResources.dlg_name, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign);
                        }
                        else
                        {
                            MessageBox.Show(Resources.StringResources.msg_logs_export_success, Resources.StringResources.dlg_name, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                    else
                    {
                        if (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                        {
                            MessageBox.Show(Resources.StringResources.msg_logs_export_fail, Resources.StringResources.dlg_name, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign);
                        }
                        else
                        {
                            MessageBox.Show(Resources.StringResources.msg_logs_export_fail, Resources.StringResources.dlg_name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
            }
            else
            {
                if (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                {
                    MessageBox.Show(Resources.StringResources.msg_logs_export_fail, Resources.StringResources.dlg_name, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign);
                }
                else
                {
                    MessageBox.Show(Resources.StringResources.msg_logs_export_fail, Resources.StringResources.dlg_name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void DisableSettings()
        {
            comboBox_SendingDate.Enabled = false;
            comboBox_SendingDay.Enabled = false;
            comboBox_SendingHour.Enabled = false;
            comboBox_SendingInterval.Enabled = false;
            comboBox_SendingMinute.Enabled = false;
           

            comboBox_SendingDate.SelectedIndex =-1 ;
            comboBox_SendingDay.SelectedIndex = -1;
            comboBox_SendingHour.SelectedIndex = -1;
            comboBox_SendingMinute.SelectedIndex = -1;
            comboBox_SendingInterval.SelectedIndex = -1;


        }

        private void EnableSettings()
        {
            comboBox_SendingDate.Enabled = true;
            comboBox_SendingDay.Enabled = true;
            comboBox_SendingHour.Enabled = true;
            comboBox_SendingInterval.Enabled = true;
            comboBox_SendingMinute.Enabled = true;
            comboBox_SendingDate.SelectedIndex = 0;
            comboBox_SendingDay.SelectedIndex = 0;
            comboBox_SendingHour.SelectedIndex = 9;
            comboBox_SendingMinute.SelectedIndex = 0;
            comboBox_SendingInterval.SelectedIndex = 0;
        }


        /// <summary>
        /// Runs the same save steps as btn_ok_Click, without the LogHistory comparison, the service
        /// restart and the exit; btn_upload_Click restarts the service itself after calling it.
        /// </summary>
        private void AppDataStore()
        {


            // 2. Save Task Scheduler

            cImageLogClassData.ChangeHistory.SendingIntervalChanges = cImageLogClassData.ChangeHistory.SendingIntervalChanges ?? new List<SendingIntervalChanges>();

            cSendingIntervalChanges.NewSettings = cImageLogClassData.SendingInterval.DeepClone<SendingInterval>();
            cSendingIntervalChanges.ModificationTime = DateTime.Now.ToString("HH:mm MM/dd/yyyy");
            cSendingIntervalChanges.User = cImageLogClassData.User.UserDN;

            if (cImageLogClassData.ChangeHistory.SendingIntervalChanges.Count > Defines.MAX_HISTORY)
            {
                // Remove first item if bigger than the maximum
                cImageLogClassData.ChangeHistory.SendingIntervalChanges.RemoveAt(0);
            }

            // Add new Entry
            cImageLogClassData.ChangeHistory.SendingIntervalChanges.Add(cSendingIntervalChanges);
            cImageLogClassData.LogMode.KeepPrintedDocuments(Convert.ToBoolean(cImageLogClassData.LogMode.IsEnabled), cImageLogClassData.SupportedModels);
            Utils.SaveData(cImageLogClassData, Defines.DATAFILENAME_FULLPATH);

            /* end Save Task Scheduler*/

            // Enable/Disable service
            if (cImageLogClassData.LogMode.IsEnabled == 1)
            {
                if (Utils.ServiceExists(Defines.SERVICENAME))
                {
                    Utils.StartService(Defines.SERVICENAME);
                }
            }
            else
            {
                if (Utils.ServiceExists(Defines.SERVICENAME))
                {
                    Utils.StopService(Defines.SERVICENAME);
                }
            }

        }

        /// <summary>
        /// The progress dialog is modal, so the result fields are read only after ManualSend has
        /// finished.
        /// </summary>
        private void btn_send_Click(object sender, EventArgs e)
        {
            string resultDisplayString;

         

            using (var dlg = new ProgressDlg(ManualSend))
            {
                dlg.updateCaption(Resources.StringResources.msg_sending);
                dlg.ShowDialog(this);
            }

            // Built before the branches but shown only in the last one. Example: 3 deleted of 5
            // gives the success message followed by " 3/5".
            resultDisplayString = String.Format(Resources.StringResources.msg_sending_success+" {0}/{1}", deletedFiles.ToString(), totalFiles.ToString());
            if(manualSendResult == (int)Defines.ManaulSendingResult.FAILED_EMPTY )
            {
                if (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                {
                    MessageBox.Show(this, Resources.StringResources.msg_sending_failed_empty, LogSettings.Resources.StringResources.dlg_name, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign);
                }
                else
                {
                    MessageBox.Show(this, Resources.StringResources.msg_sending_failed_empty, LogSettings.Resources.StringResources.dlg_name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else if(manualSendResult == (int)Defines.ManaulSendingResult.SUCCESS)
            {
                if (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                {
                    MessageBox.Show(this, Resources.StringResources.msg_sending_success, LogSettings.Resources.StringResources.dlg_name, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign);
                }
                else
                {
                    MessageBox.Show(this, Resources.StringResources.msg_sending_success, LogSettings.Resources.StringResources.dlg_name, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else
            {
                // Any result other than FAILED_EMPTY or SUCCESS lands here; it is still shown as
                // an information message when at least one file was deleted.
                if(deletedFiles > 0)
                {
                    if (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                    {
                        MessageBox.Show(this, resultDisplayString, LogSettings.Resources.StringResources.dlg_name, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign);
                    }
                    else
                    {
                        MessageBox.Show(this, resultDisplayString, LogSettings.Resources.StringResources.dlg_name, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    if (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                    {
                        MessageBox.Show(this, Resources.StringResources.msg_sending_failed_error, LogSettings.Resources.StringResources.dlg_name, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign);
                    }
                    else
                    {
                        MessageBox.Show(this, Resources.StringResources.msg_sending_failed_error, LogSettings.Resources.StringResources.dlg_name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// This runs inside ProgressDlg. Its results go into fields that btn_send_Click reads only
        /// after the dialog has closed. Loading the data file into a local variable only decides
        /// whether sending is tried; until a send reports, the result is an error with no files.
        /// </summary>
        public void ManualSend()
        {
            ImageLogClassData cImageLogClassData = new ImageLogClassData();
            manualSendResult = (int)Defines.ManaulSendingResult.FAILED_ERROR;
            totalFiles = 0;
            deletedFiles = 0;


            if (Utils.LoadData(ref cImageLogClassData, Defines.DATAFILENAME_FULLPATH))
            {
                //Log results
                SendFileController controller = new SendFileController();
                // btn_send_Click compares the returned value with the ManaulSendingResult values,
                // and both counts are read from the same controller after it returns.
                manualSendResult = controller.ManualSending();
                totalFiles = controller.GetFilesToBeCopiedCount();
                deletedFiles = controller.GetDeletedFilesCount();
            }

        }
    }
}
