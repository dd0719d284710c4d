/*
 * Runs the administrator's config-file workflow. Initialize creates hidden folders and loads the
 * saved settings, or builds empty ones. When a saved file exists, it first hands off to the
 * settings form, and it snapshots the sending interval for later history. Uploading goes through
 * the browse dialog and loads the chosen file over the current settings. It then records the
 * change in the history log, saves through AppDataStore, restarts the file-sending service and
 * ends the process. logMode is shared by the combo-box handler, the upload and the config
 * generator.
 */
using ExtentionMethods;
using LogSettingsSmbFileSending;
using LogUtils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Windows.Forms;

namespace LogSettings
{
    /// <summary>
    /// Admin tool of ipp log settings
    /// </summary>
    public partial class FormAdminConfigSettings : Form
    {
        #region fields
        /// <summary>
        /// Current settings; replaced as a whole by Initialize's load or fallback, and by an
        /// uploaded config file.
        /// </summary>
        private ImageLogClassData cImageLogClassData = new ImageLogClassData();
        /// <summary>
        /// Settings read back from the data file during an upload. They are compared with the new
        /// ones for the history event and supply the carried-over ChangeHistory.
        /// </summary>
        private ImageLogClassData cImageLogClassDataOld = new ImageLogClassData();
        private LogUtils.ServerSettings cServerSettings = new LogUtils.ServerSettings();
        /// <summary>
        /// One history record. Its OldSettings are captured in Initialize; its NewSettings, time
        /// and user are filled in by AppDataStore before it is appended.
        /// </summary>
        private SendingIntervalChanges cSendingIntervalChanges = new SendingIntervalChanges();
        /// <summary>
        /// Stays false if Initialize throws, so the combo-box handler then leaves logMode
        /// untouched.
        /// </summary>
        private bool isInitComplete = false;
        /// <summary>
        /// Set to 0 or 1 by the combo-box handler and by an upload, and written to
        /// LogMode.IsEnabled by the generate-config button.
        /// </summary>
        private int logMode;
        #endregion

        /// <summary>
        /// Admin tool of ipp log settings constructor
        /// </summary>
        public FormAdminConfigSettings()
        {
            InitializeComponent();
            Initialize();
        }

        #region Initialize
        /// <summary>
        /// Initialize Admin Tool and create directory
        /// </summary>
        private void Initialize()
        {
            try
            {
                label_VersionString.GetAppVersion(false);
                // CreateDirectory also succeeds when the folder already exists, so the hidden
                // attribute is set again on every start.
                System.IO.Directory.CreateDirectory(Defines.DIRECTORY_OUTPUT).Attributes = FileAttributes.Hidden;
                System.IO.Directory.CreateDirectory(Defines.DIRECTORY_APPDATA).Attributes = FileAttributes.Hidden;
                System.IO.Directory.CreateDirectory(Defines.DIRECTORY_SCANOUTPUT).Attributes = FileAttributes.Hidden;

                #region  load appdata for the setting value
                // A failed load falls back to defaults with a fresh object for each part, so
                // SendingInterval.DeepClone below and the ChangeHistory list in AppDataStore don't
                // start from null.
                if (!Utils.LoadData<ImageLogClassData>(ref cImageLogClassData, Defines.DATAFILENAME_FULLPATH))
                {
                    cImageLogClassData = new ImageLogClassData();
                    cImageLogClassData.LogMode = new LogMode();
                    cImageLogClassData.SendingInterval = new SendingInterval();
                    cImageLogClassData.ServerSettings = new LogUtils.ServerSettings();
                    cImageLogClassData.User = new User();
                    cImageLogClassData.SupportedModels = new List<string>();
                    cImageLogClassData.ChangeHistory = new ChangeHistory();
                }
                else
                {
                    // With saved settings present, the settings form opens modally at the same
                    // spot. This form is hidden, and the FormClosing delegate shows it again.
                    // Because this runs inside the constructor, the rest of Initialize waits until
                    // that form closes.
                    FormLogSettings cFormLogSettings = new FormLogSettings(cImageLogClassData)
                    {
                        Location = this.Location,
                        StartPosition = FormStartPosition.Manual
                    };
                    cFormLogSettings.FormClosing += delegate { Show(); };
                    this.Hide();
                    cFormLogSettings.ShowDialog();
                }
                #endregion

                // Taken after the load, so the history record's old value is the interval as it
                // stood at start-up.
                cSendingIntervalChanges.OldSettings = cImageLogClassData.SendingInterval.DeepClone();   // for control changes
                cImageLogClassData.SupportedModels = GetSupportedModelsFromAppConfig();  // Fetch Supported model from App.config

                isInitComplete = true;
            }
            catch (Exception)
            {
                // Any failure skips the remaining steps and leaves isInitComplete false.
                return;
            }
        }

        private void lbl_VersionString_Click(object sender, EventArgs e)
        {
            FormAbout cFormAbout = new FormAbout()
            {
                Location = this.Location,
                StartPosition = FormStartPosition.Manual
            };
            cFormAbout.ShowDialog();
        }
        #endregion

        #region Supported Models
        /// <summary>
        /// Fetch Supported model form app.Config
        /// </summary>
        private List<string> GetSupportedModelsFromAppConfig()
        {
            List<string> trimmedModels = new List<string>();
            try
            {
                // Splits on ';' and trims spaces, tabs and line breaks from each piece: "A; B;C"
                // gives A, B and C, and a trailing ';' adds an empty entry. A missing key makes
                // AppSettings return null, Split then throws, and the method returns null.
                List<string> supportedModel = new List<string>(ConfigurationManager.AppSettings[Defines.APPCONFIG_KEY].Split(';'));
                char[] charsToTrim = { ' ', '\t', '\r', '\n' };

                foreach (string s in supportedModel)
                {
                    trimmedModels.Add(s.Trim(charsToTrim));
                }
            }
            catch (Exception)
            {
                return null;
            }
            return trimmedModels;
        }
        private void FormAdminConfigSettings_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }
        #endregion

        #region Buttons
        /// <summary>
        /// Generate .config file with Register Server function only.
        /// </summary>
        private void button_GenerateConfig_Click(object sender, EventArgs e)
        {
            // Only ServerSettings and the logMode flag are set on the generated data; no other
            // part is filled here.
            if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                ImageLogClassData data = new ImageLogClassData()
                {
                    ServerSettings = cImageLogClassData.ServerSettings,
                    LogMode = new LogMode { IsEnabled = logMode }
                };

                #region create data file
                Utils.SaveData(data, saveFileDialog.FileName, false);
                #endregion
            }
        }

        /// <summary>
        /// Browse to point out .config file. Replace the .config file information to the logsettings tool.
        /// </summary>
        private void button_UploadConfigFile_Click(object sender, EventArgs e)
        {
            FormBrowseConfigSettings cFormBrowseConfigSettings = new FormBrowseConfigSettings()
            {
                Location = this.Location,
                StartPosition = FormStartPosition.Manual
            };
            cFormBrowseConfigSettings.ShowDialog();
            var fileSelectionPath = cFormBrowseConfigSettings.PassFileName;

            // A cancelled or closed browse dialog yields an empty path, which fails this substring
            // test, so nothing changes. Any path containing .config anywhere passes.
            if (fileSelectionPath.Contains(".config"))
            {
                // The file is loaded straight into the current settings. From here on, the
                // previous values exist only on disk until cImageLogClassDataOld reads them back
                // below.
                if (Utils.LoadData<ImageLogClassData>(ref this.cImageLogClassData, fileSelectionPath))
                {
                    logMode = this.cImageLogClassData.LogMode.IsEnabled;

                    #region WriteHistory
                    LogHistory lh = new LogHistory();
                    // A missing or unreadable change history starts a fresh log instead of
                    // stopping the upload.
                    if (!LogUtils.Utils.LoadData<LogHistory>(ref lh, LogUtils.Defines.CHANGEHISTORY_FULLPATH))
                    {
                        lh = new LogHistory();
                    }

                    if (!Utils.LoadData<ImageLogClassData>(ref cImageLogClassDataOld, Defines.DATAFILENAME_FULLPATH))
                    {
                        cImageLogClassDataOld = new ImageLogClassData();
                    }

                    // A difference is logged as an UploadConfig event; the history file is saved
                    // either way.
                    if (cImageLogClassData != cImageLogClassDataOld)
                    {
                        lh.EventLogRecord(cImageLogClassData, cImageLogClassDataOld, (int)LogHistory.EventType.UploadConfig);
                    }

                    Utils.SaveData(lh, Defines.CHANGEHISTORY_FULLPATH, true);
                    #endregion

                    // The saved data is read as the old settings above before the upload replaces
                    // it, and its sending interval history goes on.
                    cImageLogClassData.ChangeHistory = cImageLogClassDataOld.ChangeHistory ?? cImageLogClassData.ChangeHistory;
                    AppDataStore();

                    SendFileController smbFileSendingController = new SendFileController();
                    // Passes 5000 to the service restart. The process then ends with exit code 0,
                    // so nothing after this runs and the forms are not closed through their normal
                    // events.
                    smbFileSendingController.RestartService(5000);
                    Environment.Exit(0);
                }
            }
        }

        private void button_ServerSettings_Admin_Click(object sender, EventArgs e)
        {
            FormLDAPSettings cFormLDAPSettings = new FormLDAPSettings(cImageLogClassData)
            {
                Location = this.Location,
                StartPosition = FormStartPosition.Manual
            };
            cFormLDAPSettings.FormClosing += (o, p) =>
            {
                Show();
            };
            this.Hide();
            cFormLDAPSettings.ShowDialog();
        }

        private void comboBox_ImageLogFunction_Admin_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignores selections made before Initialize finishes; index 0 maps to 0 and every
            // other index to 1.
            if (isInitComplete)
            {
                if (((ComboBox)sender).SelectedIndex == 0)
                {
                    logMode = 0;
                }
                else
                {
                    logMode = 1;
                }
            }
        }

        private void btn_ok_Click(object sender, EventArgs e)
        {
            cImageLogClassData = null;
            cSendingIntervalChanges = null;
            Close();
        }

        private void btn_cancel_Click(object sender, EventArgs e)
        {
            Close();
        }
        #endregion

        #region UI events
        private void LogSetting_Description_Click(object sender, EventArgs e)
        {

        }

        private void FormAdminConfigSettings_Load(object sender, EventArgs e)
        {

        }
        private void openFileDialog_FileOk(object sender, CancelEventArgs e)
        {
        }
        #endregion
        /// <summary>
        /// Save changes of Logsettings to Appdata folder.
        /// </summary>
        private void AppDataStore()
        {
            // Loaded data may lack the list, so it is created before the count check and Add.
            cImageLogClassData.ChangeHistory.SendingIntervalChanges = cImageLogClassData.ChangeHistory.SendingIntervalChanges ?? new List<SendingIntervalChanges>();
            cSendingIntervalChanges.NewSettings = cImageLogClassData.SendingInterval.DeepClone();
            // Stores 24-hour time, then month, day and year; '/' in a custom format becomes the
            // current culture's date separator.
            cSendingIntervalChanges.ModificationTime = System.DateTime.Now.ToString("HH:mm MM/dd/yyyy");
            cSendingIntervalChanges.User = cImageLogClassData.User.UserDN;
            // Removes at most one oldest entry per call, and only when the count exceeds
            // MAX_HISTORY. A list starting at MAX_HISTORY therefore grows to MAX_HISTORY + 1 and
            // stays there.
            if (cImageLogClassData.ChangeHistory.SendingIntervalChanges.Count > Defines.MAX_HISTORY)
            {
                cImageLogClassData.ChangeHistory.SendingIntervalChanges.RemoveAt(0);
            }
            cImageLogClassData.ChangeHistory.SendingIntervalChanges.Add(cSendingIntervalChanges);
            

            #region KeepPrintedDocuments event
            // Convert.ToBoolean maps any nonzero IsEnabled to true, while the service check below
            // starts the service only for exactly 1 and stops it for any other value.
            cImageLogClassData.LogMode.KeepPrintedDocuments(Convert.ToBoolean(cImageLogClassData.LogMode.IsEnabled), cImageLogClassData.SupportedModels);
            #endregion

            #region create data file
            // The settings are written before the service is started or stopped.
            Utils.SaveData(cImageLogClassData, Defines.DATAFILENAME_FULLPATH, true);
            #endregion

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
    }
}
