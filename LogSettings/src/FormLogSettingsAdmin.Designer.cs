namespace LogSettings
{
    partial class FormLogSettingsAdmin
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormLogSettingsAdmin));
            this.panel1 = new System.Windows.Forms.Panel();
            this.label_AdminSettings = new System.Windows.Forms.Label();
            this.label_ImageLogFunction = new System.Windows.Forms.Label();
            this.comboBox_ImageLogFunction_Admin = new System.Windows.Forms.ComboBox();
            this.label_ServerSettings = new System.Windows.Forms.Label();
            this.btn_ServerSettings = new System.Windows.Forms.Button();
            this.label_GenerateConfig = new System.Windows.Forms.Label();
            this.btn_GenerateConfig = new System.Windows.Forms.Button();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.label1 = new System.Windows.Forms.Label();
            this.btn_ok = new System.Windows.Forms.Button();
            this.btn_cancel = new System.Windows.Forms.Button();
            this.label_VersionString = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.label_AdminSettings);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // label_AdminSettings
            // 
            resources.ApplyResources(this.label_AdminSettings, "label_AdminSettings");
            this.label_AdminSettings.Name = "label_AdminSettings";
            // 
            // label_ImageLogFunction
            // 
            resources.ApplyResources(this.label_ImageLogFunction, "label_ImageLogFunction");
            this.label_ImageLogFunction.Name = "label_ImageLogFunction";
            // 
            // comboBox_ImageLogFunction_Admin
            // 
            this.comboBox_ImageLogFunction_Admin.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_ImageLogFunction_Admin, "comboBox_ImageLogFunction_Admin");
            this.comboBox_ImageLogFunction_Admin.Items.AddRange(new object[] {
            resources.GetString("comboBox_ImageLogFunction_Admin.Items"),
            resources.GetString("comboBox_ImageLogFunction_Admin.Items1")});
            this.comboBox_ImageLogFunction_Admin.Name = "comboBox_ImageLogFunction_Admin";
            this.comboBox_ImageLogFunction_Admin.SelectedIndexChanged += new System.EventHandler(this.comboBox_ImageLogFunction_Admin_SelectedIndexChanged);
            // 
            // label_ServerSettings
            // 
            resources.ApplyResources(this.label_ServerSettings, "label_ServerSettings");
            this.label_ServerSettings.Name = "label_ServerSettings";
            // 
            // btn_ServerSettings
            // 
            resources.ApplyResources(this.btn_ServerSettings, "btn_ServerSettings");
            this.btn_ServerSettings.Name = "btn_ServerSettings";
            this.btn_ServerSettings.UseVisualStyleBackColor = true;
            this.btn_ServerSettings.Click += new System.EventHandler(this.btn_ServerSettings_Click);
            // 
            // label_GenerateConfig
            // 
            resources.ApplyResources(this.label_GenerateConfig, "label_GenerateConfig");
            this.label_GenerateConfig.Name = "label_GenerateConfig";
            // 
            // btn_GenerateConfig
            // 
            resources.ApplyResources(this.btn_GenerateConfig, "btn_GenerateConfig");
            this.btn_GenerateConfig.Name = "btn_GenerateConfig";
            this.btn_GenerateConfig.UseVisualStyleBackColor = true;
            this.btn_GenerateConfig.Click += new System.EventHandler(this.button_GenerateConfig_Click);
            // 
            // saveFileDialog
            // 
            resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
            // 
            // label1
            // 
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btn_ok
            // 
            this.btn_ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btn_ok, "btn_ok");
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.UseVisualStyleBackColor = true;
            // 
            // btn_cancel
            // 
            this.btn_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btn_cancel, "btn_cancel");
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.UseVisualStyleBackColor = true;
            // 
            // label_VersionString
            // 
            resources.ApplyResources(this.label_VersionString, "label_VersionString");
            this.label_VersionString.Name = "label_VersionString";
            this.label_VersionString.Click += new System.EventHandler(this.lbl_VersionString_Click);
            // 
            // FormLogSettingsAdmin
            // 
            this.AcceptButton = this.btn_ok;
            this.CancelButton = this.btn_cancel;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label_VersionString);
            this.Controls.Add(this.btn_cancel);
            this.Controls.Add(this.btn_ok);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btn_GenerateConfig);
            this.Controls.Add(this.label_GenerateConfig);
            this.Controls.Add(this.btn_ServerSettings);
            this.Controls.Add(this.label_ServerSettings);
            this.Controls.Add(this.comboBox_ImageLogFunction_Admin);
            this.Controls.Add(this.label_ImageLogFunction);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormLogSettingsAdmin";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label_AdminSettings;
        private System.Windows.Forms.Label label_ImageLogFunction;
        private System.Windows.Forms.ComboBox comboBox_ImageLogFunction_Admin;
        private System.Windows.Forms.Label label_ServerSettings;
        private System.Windows.Forms.Button btn_ServerSettings;
        private System.Windows.Forms.Label label_GenerateConfig;
        private System.Windows.Forms.Button btn_GenerateConfig;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btn_ok;
        private System.Windows.Forms.Button btn_cancel;
        private System.Windows.Forms.Label label_VersionString;
    }
}
