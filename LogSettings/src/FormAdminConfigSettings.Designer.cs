namespace LogSettings
{
    partial class FormAdminConfigSettings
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAdminConfigSettings));
            this.btn_cancel = new System.Windows.Forms.Button();
            this.label_VersionString = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btn_ServerSettings_Admin = new System.Windows.Forms.Button();
            this.btn_UploadConfigFile = new System.Windows.Forms.Button();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.label_LogSetting_Description = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btn_cancel
            // 
            resources.ApplyResources(this.btn_cancel, "btn_cancel");
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.UseVisualStyleBackColor = true;
            this.btn_cancel.Click += new System.EventHandler(this.btn_cancel_Click);
            // 
            // label_VersionString
            // 
            resources.ApplyResources(this.label_VersionString, "label_VersionString");
            this.label_VersionString.Name = "label_VersionString";
            this.label_VersionString.Click += new System.EventHandler(this.lbl_VersionString_Click);
            // 
            // label1
            // 
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btn_ServerSettings_Admin
            // 
            resources.ApplyResources(this.btn_ServerSettings_Admin, "btn_ServerSettings_Admin");
            this.btn_ServerSettings_Admin.Name = "btn_ServerSettings_Admin";
            this.btn_ServerSettings_Admin.UseVisualStyleBackColor = true;
            this.btn_ServerSettings_Admin.Click += new System.EventHandler(this.button_ServerSettings_Admin_Click);
            // 
            // btn_UploadConfigFile
            // 
            resources.ApplyResources(this.btn_UploadConfigFile, "btn_UploadConfigFile");
            this.btn_UploadConfigFile.Name = "btn_UploadConfigFile";
            this.btn_UploadConfigFile.UseVisualStyleBackColor = true;
            this.btn_UploadConfigFile.Click += new System.EventHandler(this.button_UploadConfigFile_Click);
            // 
            // saveFileDialog
            // 
            resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
            // 
            // openFileDialog
            // 
            resources.ApplyResources(this.openFileDialog, "openFileDialog");
            this.openFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.openFileDialog_FileOk);
            // 
            // label_LogSetting_Description
            // 
            resources.ApplyResources(this.label_LogSetting_Description, "label_LogSetting_Description");
            this.label_LogSetting_Description.Name = "label_LogSetting_Description";
            this.label_LogSetting_Description.Click += new System.EventHandler(this.LogSetting_Description_Click);
            // 
            // FormAdminConfigSettings
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label_LogSetting_Description);
            this.Controls.Add(this.btn_UploadConfigFile);
            this.Controls.Add(this.btn_ServerSettings_Admin);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btn_cancel);
            this.Controls.Add(this.label_VersionString);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAdminConfigSettings";
            this.Load += new System.EventHandler(this.FormAdminConfigSettings_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormAdminConfigSettings_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label_VersionString;
        private System.Windows.Forms.Button btn_cancel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btn_ServerSettings_Admin;
        private System.Windows.Forms.Button btn_UploadConfigFile;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.Label label_LogSetting_Description;
    }
}
