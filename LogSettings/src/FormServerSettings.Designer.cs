namespace LogSettings
{
    partial class FormServerSettings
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogSettings.FormServerSettings));
            this.label_ServerSettings = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btn_ok = new System.Windows.Forms.Button();
            this.btn_cancel = new System.Windows.Forms.Button();
            this.label_VersionString = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.textBox_IPAddress = new System.Windows.Forms.TextBox();
            this.textBox_FolderPath = new System.Windows.Forms.TextBox();
            this.textBox_LoginUsername = new System.Windows.Forms.TextBox();
            this.textBox_LoginPassword = new System.Windows.Forms.TextBox();
            this.label_IPAddress = new System.Windows.Forms.Label();
            this.label_FolderPath = new System.Windows.Forms.Label();
            this.label_LoginUsername = new System.Windows.Forms.Label();
            this.label_LoginPassword = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btn_Change = new System.Windows.Forms.Button();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // label_ServerSettings
            // 
            resources.ApplyResources(this.label_ServerSettings, "label_ServerSettings");
            this.label_ServerSettings.Name = "label_ServerSettings";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.label_ServerSettings);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // btn_ok
            // 
            resources.ApplyResources(this.btn_ok, "btn_ok");
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.UseVisualStyleBackColor = true;
            this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
            // 
            // btn_cancel
            // 
            this.btn_cancel.CausesValidation = false;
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
            // textBox_IPAddress
            // 
            resources.ApplyResources(this.textBox_IPAddress, "textBox_IPAddress");
            this.textBox_IPAddress.ForeColor = System.Drawing.SystemColors.WindowText;
            this.textBox_IPAddress.Name = "textBox_IPAddress";
            // 
            // textBox_FolderPath
            // 
            resources.ApplyResources(this.textBox_FolderPath, "textBox_FolderPath");
            this.textBox_FolderPath.Name = "textBox_FolderPath";
            // 
            // textBox_LoginUsername
            // 
            resources.ApplyResources(this.textBox_LoginUsername, "textBox_LoginUsername");
            this.textBox_LoginUsername.Name = "textBox_LoginUsername";
            // 
            // textBox_LoginPassword
            // 
            resources.ApplyResources(this.textBox_LoginPassword, "textBox_LoginPassword");
            this.textBox_LoginPassword.Name = "textBox_LoginPassword";
            // 
            // label_IPAddress
            // 
            resources.ApplyResources(this.label_IPAddress, "label_IPAddress");
            this.label_IPAddress.Name = "label_IPAddress";
            // 
            // label_FolderPath
            // 
            resources.ApplyResources(this.label_FolderPath, "label_FolderPath");
            this.label_FolderPath.Name = "label_FolderPath";
            // 
            // label_LoginUsername
            // 
            resources.ApplyResources(this.label_LoginUsername, "label_LoginUsername");
            this.label_LoginUsername.Name = "label_LoginUsername";
            // 
            // label_LoginPassword
            // 
            resources.ApplyResources(this.label_LoginPassword, "label_LoginPassword");
            this.label_LoginPassword.Name = "label_LoginPassword";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::LogSettings.Properties.Resources.loading_36;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.InitialImage = global::LogSettings.Properties.Resources.loading_36;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // btn_Change
            // 
            resources.ApplyResources(this.btn_Change, "btn_Change");
            this.btn_Change.Name = "btn_Change";
            this.btn_Change.UseVisualStyleBackColor = true;
            this.btn_Change.Click += new System.EventHandler(this.btn_Change_Click);
            // 
            // btnBrowse
            // 
            resources.ApplyResources(this.btnBrowse, "btnBrowse");
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // FormServerSettings
            // 
            this.AcceptButton = this.btn_ok;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.btn_Change);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label_LoginPassword);
            this.Controls.Add(this.label_LoginUsername);
            this.Controls.Add(this.label_FolderPath);
            this.Controls.Add(this.label_IPAddress);
            this.Controls.Add(this.textBox_LoginPassword);
            this.Controls.Add(this.textBox_LoginUsername);
            this.Controls.Add(this.textBox_FolderPath);
            this.Controls.Add(this.textBox_IPAddress);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btn_cancel);
            this.Controls.Add(this.btn_ok);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label_VersionString);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormServerSettings";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormServerSettings_KeyDown);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private LogUtils.ImageLogClassData cImageLogClassData = new LogUtils.ImageLogClassData();
        private System.Windows.Forms.Label label_ServerSettings;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label_VersionString;
        private System.Windows.Forms.Button btn_ok;
        private System.Windows.Forms.Button btn_cancel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBox_IPAddress;
        private System.Windows.Forms.TextBox textBox_FolderPath;
        private System.Windows.Forms.TextBox textBox_LoginUsername;
        private System.Windows.Forms.TextBox textBox_LoginPassword;
        private System.Windows.Forms.Label label_IPAddress;
        private System.Windows.Forms.Label label_FolderPath;
        private System.Windows.Forms.Label label_LoginUsername;
        private System.Windows.Forms.Label label_LoginPassword;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.ComponentModel.BackgroundWorker TestConnBW = new System.ComponentModel.BackgroundWorker();
        private LogUtils.ServerSettings cServerSettings = new LogUtils.ServerSettings();

        private System.Windows.Forms.Button btn_Change;
        private System.Windows.Forms.Button btnBrowse;
    }
}
