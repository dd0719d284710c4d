using ExtentionMethods;
using LogUtils;
using System;
using System.Windows.Forms;

namespace LogSettings
{
    /// <summary>
    /// Administrator settings, opened by FormLDAPSettings after an administrator logs in. Every
    /// change is made on the caller's data object.
    /// </summary>
    public partial class FormLogSettingsAdmin : Form
    {
        private ImageLogClassData cImageLogClassData;

        public FormLogSettingsAdmin(ImageLogClassData ClassData)
        {
            InitializeComponent();
            label_VersionString.GetAppVersion(false);

            cImageLogClassData = ClassData;
            comboBox_ImageLogFunction_Admin.SelectedIndex = cImageLogClassData.LogMode.IsEnabled;
        }

        private void lbl_VersionString_Click(object sender, EventArgs e)
        {
            FormAbout dlg = new FormAbout();
            dlg.Location = this.Location;
            dlg.StartPosition = FormStartPosition.Manual;
            dlg.ShowDialog();
        }

        private void comboBox_ImageLogFunction_Admin_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 turns logging off, index 1 on.
            cImageLogClassData.LogMode.IsEnabled = ((ComboBox)sender).SelectedIndex;
        }

        private void btn_ServerSettings_Click(object sender, EventArgs e)
        {
            FormServerSettings dlg = new FormServerSettings(cImageLogClassData);
            dlg.Location = this.Location;
            dlg.StartPosition = FormStartPosition.Manual;
            dlg.ShowDialog();
        }

        /// <summary>
        /// Generate .config file with Register Server function only.
        /// </summary>
        private void button_GenerateConfig_Click(object sender, EventArgs e)
        {
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                // The export carries only the server settings and the log mode.
                ImageLogClassData data = new ImageLogClassData()
                {
                    ServerSettings = cImageLogClassData.ServerSettings,
                    LogMode = new LogMode { IsEnabled = cImageLogClassData.LogMode.IsEnabled }
                };

                Utils.SaveData(data, saveFileDialog.FileName, false);
            }
        }
    }
}
