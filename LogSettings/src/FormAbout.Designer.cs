namespace LogSettings
{
    partial class FormAbout
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAbout));
            this.lbl_VersionString = new System.Windows.Forms.Label();
            this.lbl_Copyright = new System.Windows.Forms.Label();
            this.lbl_logsettings = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lbl_VersionString
            // 
            resources.ApplyResources(this.lbl_VersionString, "lbl_VersionString");
            this.lbl_VersionString.Name = "lbl_VersionString";
            // 
            // lbl_Copyright
            // 
            resources.ApplyResources(this.lbl_Copyright, "lbl_Copyright");
            this.lbl_Copyright.Name = "lbl_Copyright";
            // 
            // lbl_logsettings
            // 
            resources.ApplyResources(this.lbl_logsettings, "lbl_logsettings");
            this.lbl_logsettings.Name = "lbl_logsettings";
            // 
            // FormAbout
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::LogSettings.Properties.Resources.about_log_settings;
            this.Controls.Add(this.lbl_logsettings);
            this.Controls.Add(this.lbl_Copyright);
            this.Controls.Add(this.lbl_VersionString);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAbout";
            this.ShowIcon = false;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormAbout_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lbl_VersionString;
        private System.Windows.Forms.Label lbl_Copyright;
        private System.Windows.Forms.Label lbl_logsettings;
    }
}
