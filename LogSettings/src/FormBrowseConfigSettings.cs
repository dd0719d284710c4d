/*
 * Lets the user pick a settings file and checks that it loads as ImageLogClassData before handing
 * its path back through PassFileName. Only the browse button sets the path. OK validates it and
 * reports the result in a message box, mirrored for right-to-left cultures. It closes with
 * DialogResult.OK only on success, and every other way out leaves the path empty.
 */
using LogUtils;
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Windows.Forms;

namespace LogSettings
{
    /// <summary>
    /// Config Settings Dialog Box
    /// </summary>
    public partial class FormBrowseConfigSettings : Form
    {
        #region public properties
        /// <summary>
        /// Public property  of sFileName
        /// </summary>
        public string PassFileName
        {
            // Returns sFileName as it stands when read; after the dialog closes it is empty unless
            // OK succeeded.
            get { return sFileName; }
            set
            {
                sFileName = value;
            }
        }
        #endregion

        #region fields
        private string sFileName = "";
        private ImageLogClassData cImageLogClassData = new ImageLogClassData();
        #endregion

        public FormBrowseConfigSettings()
        {
            InitializeComponent();
            // Closed in any other way than by a successful OK, the dialog passes no path.
            FormClosing += (o, e) => { if (DialogResult != DialogResult.OK) { sFileName = ""; } };
        }

        #region UI events
        private void btn_browse_Click(object sender, EventArgs e)
        {

        }
        private void openFileDialog_FileOk(object sender, CancelEventArgs e)
        {
        }
        /// <summary>
        /// Browse which contains .config file 
        /// </summary>
        private void btn_browse_Click_1(object sender, EventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            // The filter string comes from the string resources under label_configfiletype.
            // FilterIndex is 1-based, so the first filter pair is preselected.
            fileDialog.Filter = resmgr.GetString("label_configfiletype");
            fileDialog.FilterIndex = 1;
            fileDialog.Multiselect = false;

            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                // This is the only place a picked path reaches sFileName; text typed into the box
                // is shown but not read.
                sFileName = fileDialog.FileName;
                textbox_path.Text = sFileName;
            };
        }
        private void textbox_path_TextChanged(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Load the selected .config file.
        /// </summary>
        private void btn_ok_Click(object sender, EventArgs e)
        {
            PassFileName = sFileName;

            if (sFileName != "")
            {
                // Loading here only checks that the file parses. The loaded data stays in this
                // form, and the caller loads the file again from the returned path.
                if (!Utils.LoadData<ImageLogClassData>(ref cImageLogClassData, sFileName))
                {
                    // On failure the path is cleared and the dialog stays open, so another file
                    // can be chosen.
                    sFileName = "";

                    // Right-to-left UI cultures get RightAlign and RtlReading so the message text
                    // runs the right way.
                    if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                    {
                        MessageBox.Show(this, Resources.StringResources.msg_import_fail, Resources.StringResources.dlg_name, MessageBoxButtons.OK, MessageBoxIcon.Error,
                            MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                    }
                    else
                    {
                        MessageBox.Show(this, Resources.StringResources.msg_import_fail, Resources.StringResources.dlg_name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    return;
                }
                else
                {
                    if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                    {
                        MessageBox.Show(this, Resources.StringResources.msg_import_success, Resources.StringResources.dlg_name, MessageBoxButtons.OK, MessageBoxIcon.Information,
                            MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                    }
                    else
                    {
                        MessageBox.Show(this, Resources.StringResources.msg_import_success, Resources.StringResources.dlg_name, MessageBoxButtons.OK, MessageBoxIcon.Information);

                    }
                    // Setting DialogResult to OK is what lets the FormClosing handler keep the
                    // path.
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
            else
            {
                // With nothing browsed, the same failure message is shown and the dialog stays
                // open.
                if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                {
                    MessageBox.Show(this, Resources.StringResources.msg_import_fail, Resources.StringResources.dlg_name, MessageBoxButtons.OK, MessageBoxIcon.Error,
                        MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                }
                else
                {
                    MessageBox.Show(this, Resources.StringResources.msg_import_fail, Resources.StringResources.dlg_name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return;
            }
        }
        /// <summary>
        /// Close FormBrowseConfigSettings form
        /// </summary>
        private void btn_cancel_Click(object sender, EventArgs e)
        {
            // Clearing here gives the same result as the FormClosing handler does for any result
            // other than OK.
            sFileName = "";

            Close();
        }
        #endregion

        #region Resource File
        /// <summary>
        /// Resource manager for the string resources.
        /// </summary>
        public static System.Resources.ResourceManager resmgr =
            new System.Resources.ResourceManager("LogSettings.Resources.StringResources", Assembly.GetExecutingAssembly());
        #endregion
    }
}
