namespace LogSettings
{
    partial class FormLogSettings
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormLogSettings));
            this.btn_ok = new System.Windows.Forms.Button();
            this.btn_cancel = new System.Windows.Forms.Button();
            this.label_VersionString = new System.Windows.Forms.Label();
            this.comboBox_SendingDate = new System.Windows.Forms.ComboBox();
            this.label_SendingDate = new System.Windows.Forms.Label();
            this.comboBox_SendingDay = new System.Windows.Forms.ComboBox();
            this.label_SendingDay = new System.Windows.Forms.Label();
            this.comboBox_SendingMinute = new System.Windows.Forms.ComboBox();
            this.comboBox_SendingHour = new System.Windows.Forms.ComboBox();
            this.label_SendingTime = new System.Windows.Forms.Label();
            this.comboBox_SendingInterval = new System.Windows.Forms.ComboBox();
            this.label_SendingInterval = new System.Windows.Forms.Label();
            this.button_AdminConfig = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.Label_ConfigFile = new System.Windows.Forms.Label();
            this.label_JobLogs = new System.Windows.Forms.Label();
            this.label_ManualSend = new System.Windows.Forms.Label();
            this.label_AutomaticSend = new System.Windows.Forms.Label();
            this.btn_upload = new System.Windows.Forms.Button();
            this.btn_export = new System.Windows.Forms.Button();
            this.btn_send = new System.Windows.Forms.Button();
            this.SuspendLayout();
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
            // comboBox_SendingDate
            // 
            this.comboBox_SendingDate.DropDownHeight = 70;
            this.comboBox_SendingDate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_SendingDate, "comboBox_SendingDate");
            this.comboBox_SendingDate.FormattingEnabled = true;
            this.comboBox_SendingDate.Items.AddRange(new object[] {
            resources.GetString("comboBox_SendingDate.Items"),
            resources.GetString("comboBox_SendingDate.Items1"),
            resources.GetString("comboBox_SendingDate.Items2"),
            resources.GetString("comboBox_SendingDate.Items3"),
            resources.GetString("comboBox_SendingDate.Items4"),
            resources.GetString("comboBox_SendingDate.Items5"),
            resources.GetString("comboBox_SendingDate.Items6"),
            resources.GetString("comboBox_SendingDate.Items7"),
            resources.GetString("comboBox_SendingDate.Items8"),
            resources.GetString("comboBox_SendingDate.Items9"),
            resources.GetString("comboBox_SendingDate.Items10"),
            resources.GetString("comboBox_SendingDate.Items11"),
            resources.GetString("comboBox_SendingDate.Items12"),
            resources.GetString("comboBox_SendingDate.Items13"),
            resources.GetString("comboBox_SendingDate.Items14"),
            resources.GetString("comboBox_SendingDate.Items15"),
            resources.GetString("comboBox_SendingDate.Items16"),
            resources.GetString("comboBox_SendingDate.Items17"),
            resources.GetString("comboBox_SendingDate.Items18"),
            resources.GetString("comboBox_SendingDate.Items19"),
            resources.GetString("comboBox_SendingDate.Items20"),
            resources.GetString("comboBox_SendingDate.Items21"),
            resources.GetString("comboBox_SendingDate.Items22"),
            resources.GetString("comboBox_SendingDate.Items23"),
            resources.GetString("comboBox_SendingDate.Items24"),
            resources.GetString("comboBox_SendingDate.Items25"),
            resources.GetString("comboBox_SendingDate.Items26"),
            resources.GetString("comboBox_SendingDate.Items27"),
            resources.GetString("comboBox_SendingDate.Items28"),
            resources.GetString("comboBox_SendingDate.Items29"),
            resources.GetString("comboBox_SendingDate.Items30")});
            this.comboBox_SendingDate.Name = "comboBox_SendingDate";
            this.comboBox_SendingDate.SelectedIndexChanged += new System.EventHandler(this.comboBox_SendingDate_SelectedIndexChanged);
            // 
            // label_SendingDate
            // 
            resources.ApplyResources(this.label_SendingDate, "label_SendingDate");
            this.label_SendingDate.Name = "label_SendingDate";
            // 
            // comboBox_SendingDay
            // 
            this.comboBox_SendingDay.DropDownHeight = 70;
            this.comboBox_SendingDay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_SendingDay, "comboBox_SendingDay");
            this.comboBox_SendingDay.FormattingEnabled = true;
            this.comboBox_SendingDay.Items.AddRange(new object[] {
            resources.GetString("comboBox_SendingDay.Items"),
            resources.GetString("comboBox_SendingDay.Items1"),
            resources.GetString("comboBox_SendingDay.Items2"),
            resources.GetString("comboBox_SendingDay.Items3"),
            resources.GetString("comboBox_SendingDay.Items4"),
            resources.GetString("comboBox_SendingDay.Items5"),
            resources.GetString("comboBox_SendingDay.Items6")});
            this.comboBox_SendingDay.Name = "comboBox_SendingDay";
            this.comboBox_SendingDay.SelectedIndexChanged += new System.EventHandler(this.comboBox_SendingDay_SelectedIndexChanged);
            // 
            // label_SendingDay
            // 
            resources.ApplyResources(this.label_SendingDay, "label_SendingDay");
            this.label_SendingDay.Name = "label_SendingDay";
            // 
            // comboBox_SendingMinute
            // 
            this.comboBox_SendingMinute.DropDownHeight = 70;
            this.comboBox_SendingMinute.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_SendingMinute, "comboBox_SendingMinute");
            this.comboBox_SendingMinute.FormattingEnabled = true;
            this.comboBox_SendingMinute.Items.AddRange(new object[] {
            resources.GetString("comboBox_SendingMinute.Items"),
            resources.GetString("comboBox_SendingMinute.Items1"),
            resources.GetString("comboBox_SendingMinute.Items2"),
            resources.GetString("comboBox_SendingMinute.Items3"),
            resources.GetString("comboBox_SendingMinute.Items4"),
            resources.GetString("comboBox_SendingMinute.Items5"),
            resources.GetString("comboBox_SendingMinute.Items6"),
            resources.GetString("comboBox_SendingMinute.Items7"),
            resources.GetString("comboBox_SendingMinute.Items8"),
            resources.GetString("comboBox_SendingMinute.Items9"),
            resources.GetString("comboBox_SendingMinute.Items10"),
            resources.GetString("comboBox_SendingMinute.Items11"),
            resources.GetString("comboBox_SendingMinute.Items12"),
            resources.GetString("comboBox_SendingMinute.Items13"),
            resources.GetString("comboBox_SendingMinute.Items14"),
            resources.GetString("comboBox_SendingMinute.Items15"),
            resources.GetString("comboBox_SendingMinute.Items16"),
            resources.GetString("comboBox_SendingMinute.Items17"),
            resources.GetString("comboBox_SendingMinute.Items18"),
            resources.GetString("comboBox_SendingMinute.Items19"),
            resources.GetString("comboBox_SendingMinute.Items20"),
            resources.GetString("comboBox_SendingMinute.Items21"),
            resources.GetString("comboBox_SendingMinute.Items22"),
            resources.GetString("comboBox_SendingMinute.Items23"),
            resources.GetString("comboBox_SendingMinute.Items24"),
            resources.GetString("comboBox_SendingMinute.Items25"),
            resources.GetString("comboBox_SendingMinute.Items26"),
            resources.GetString("comboBox_SendingMinute.Items27"),
            resources.GetString("comboBox_SendingMinute.Items28"),
            resources.GetString("comboBox_SendingMinute.Items29"),
            resources.GetString("comboBox_SendingMinute.Items30"),
            resources.GetString("comboBox_SendingMinute.Items31"),
            resources.GetString("comboBox_SendingMinute.Items32"),
            resources.GetString("comboBox_SendingMinute.Items33"),
            resources.GetString("comboBox_SendingMinute.Items34"),
            resources.GetString("comboBox_SendingMinute.Items35"),
            resources.GetString("comboBox_SendingMinute.Items36"),
            resources.GetString("comboBox_SendingMinute.Items37"),
            resources.GetString("comboBox_SendingMinute.Items38"),
            resources.GetString("comboBox_SendingMinute.Items39"),
            resources.GetString("comboBox_SendingMinute.Items40"),
            resources.GetString("comboBox_SendingMinute.Items41"),
            resources.GetString("comboBox_SendingMinute.Items42"),
            resources.GetString("comboBox_SendingMinute.Items43"),
            resources.GetString("comboBox_SendingMinute.Items44"),
            resources.GetString("comboBox_SendingMinute.Items45"),
            resources.GetString("comboBox_SendingMinute.Items46"),
            resources.GetString("comboBox_SendingMinute.Items47"),
            resources.GetString("comboBox_SendingMinute.Items48"),
            resources.GetString("comboBox_SendingMinute.Items49"),
            resources.GetString("comboBox_SendingMinute.Items50"),
            resources.GetString("comboBox_SendingMinute.Items51"),
            resources.GetString("comboBox_SendingMinute.Items52"),
            resources.GetString("comboBox_SendingMinute.Items53"),
            resources.GetString("comboBox_SendingMinute.Items54"),
            resources.GetString("comboBox_SendingMinute.Items55"),
            resources.GetString("comboBox_SendingMinute.Items56"),
            resources.GetString("comboBox_SendingMinute.Items57"),
            resources.GetString("comboBox_SendingMinute.Items58"),
            resources.GetString("comboBox_SendingMinute.Items59")});
            this.comboBox_SendingMinute.Name = "comboBox_SendingMinute";
            this.comboBox_SendingMinute.SelectedIndexChanged += new System.EventHandler(this.comboBox_SendingMinute_SelectedIndexChanged);
            // 
            // comboBox_SendingHour
            // 
            this.comboBox_SendingHour.DropDownHeight = 70;
            this.comboBox_SendingHour.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_SendingHour, "comboBox_SendingHour");
            this.comboBox_SendingHour.FormattingEnabled = true;
            this.comboBox_SendingHour.Items.AddRange(new object[] {
            resources.GetString("comboBox_SendingHour.Items"),
            resources.GetString("comboBox_SendingHour.Items1"),
            resources.GetString("comboBox_SendingHour.Items2"),
            resources.GetString("comboBox_SendingHour.Items3"),
            resources.GetString("comboBox_SendingHour.Items4"),
            resources.GetString("comboBox_SendingHour.Items5"),
            resources.GetString("comboBox_SendingHour.Items6"),
            resources.GetString("comboBox_SendingHour.Items7"),
            resources.GetString("comboBox_SendingHour.Items8"),
            resources.GetString("comboBox_SendingHour.Items9"),
            resources.GetString("comboBox_SendingHour.Items10"),
            resources.GetString("comboBox_SendingHour.Items11"),
            resources.GetString("comboBox_SendingHour.Items12"),
            resources.GetString("comboBox_SendingHour.Items13"),
            resources.GetString("comboBox_SendingHour.Items14"),
            resources.GetString("comboBox_SendingHour.Items15"),
            resources.GetString("comboBox_SendingHour.Items16"),
            resources.GetString("comboBox_SendingHour.Items17"),
            resources.GetString("comboBox_SendingHour.Items18"),
            resources.GetString("comboBox_SendingHour.Items19"),
            resources.GetString("comboBox_SendingHour.Items20"),
            resources.GetString("comboBox_SendingHour.Items21"),
            resources.GetString("comboBox_SendingHour.Items22"),
            resources.GetString("comboBox_SendingHour.Items23")});
            this.comboBox_SendingHour.Name = "comboBox_SendingHour";
            this.comboBox_SendingHour.SelectedIndexChanged += new System.EventHandler(this.comboBox_SendingHour_SelectedIndexChanged);
            // 
            // label_SendingTime
            // 
            resources.ApplyResources(this.label_SendingTime, "label_SendingTime");
            this.label_SendingTime.Name = "label_SendingTime";
            // 
            // comboBox_SendingInterval
            // 
            this.comboBox_SendingInterval.DropDownHeight = 70;
            this.comboBox_SendingInterval.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_SendingInterval, "comboBox_SendingInterval");
            this.comboBox_SendingInterval.FormattingEnabled = true;
            this.comboBox_SendingInterval.Items.AddRange(new object[] {
            resources.GetString("comboBox_SendingInterval.Items"),
            resources.GetString("comboBox_SendingInterval.Items1"),
            resources.GetString("comboBox_SendingInterval.Items2")});
            this.comboBox_SendingInterval.Name = "comboBox_SendingInterval";
            this.comboBox_SendingInterval.SelectedIndexChanged += new System.EventHandler(this.comboBox_SendingInterval_SelectedIndexChanged);
            // 
            // label_SendingInterval
            // 
            resources.ApplyResources(this.label_SendingInterval, "label_SendingInterval");
            this.label_SendingInterval.Name = "label_SendingInterval";
            // 
            // button_AdminConfig
            // 
            resources.ApplyResources(this.button_AdminConfig, "button_AdminConfig");
            this.button_AdminConfig.Name = "button_AdminConfig";
            this.button_AdminConfig.UseVisualStyleBackColor = true;
            this.button_AdminConfig.Click += new System.EventHandler(this.button_AdminConfig_Click);
            // 
            // label1
            // 
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // Label_ConfigFile
            // 
            resources.ApplyResources(this.Label_ConfigFile, "Label_ConfigFile");
            this.Label_ConfigFile.Name = "Label_ConfigFile";
            this.Label_ConfigFile.Click += new System.EventHandler(this.label6_Click);
            // 
            // label_JobLogs
            // 
            resources.ApplyResources(this.label_JobLogs, "label_JobLogs");
            this.label_JobLogs.Name = "label_JobLogs";
            this.label_JobLogs.Click += new System.EventHandler(this.label6_Click_1);
            // 
            // label_ManualSend
            // 
            resources.ApplyResources(this.label_ManualSend, "label_ManualSend");
            this.label_ManualSend.Name = "label_ManualSend";
            // 
            // label_AutomaticSend
            // 
            resources.ApplyResources(this.label_AutomaticSend, "label_AutomaticSend");
            this.label_AutomaticSend.Name = "label_AutomaticSend";
            // 
            // btn_upload
            // 
            resources.ApplyResources(this.btn_upload, "btn_upload");
            this.btn_upload.Name = "btn_upload";
            this.btn_upload.UseVisualStyleBackColor = true;
            this.btn_upload.Click += new System.EventHandler(this.btn_upload_Click);
            // 
            // btn_export
            // 
            resources.ApplyResources(this.btn_export, "btn_export");
            this.btn_export.Name = "btn_export";
            this.btn_export.UseVisualStyleBackColor = true;
            this.btn_export.Click += new System.EventHandler(this.btn_export_Click);
            // 
            // btn_send
            // 
            resources.ApplyResources(this.btn_send, "btn_send");
            this.btn_send.Name = "btn_send";
            this.btn_send.UseVisualStyleBackColor = true;
            this.btn_send.Click += new System.EventHandler(this.btn_send_Click);
            // 
            // FormLogSettings
            // 
            this.AcceptButton = this.btn_ok;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btn_send);
            this.Controls.Add(this.btn_export);
            this.Controls.Add(this.btn_upload);
            this.Controls.Add(this.label_AutomaticSend);
            this.Controls.Add(this.label_ManualSend);
            this.Controls.Add(this.label_JobLogs);
            this.Controls.Add(this.Label_ConfigFile);
            this.Controls.Add(this.comboBox_SendingDate);
            this.Controls.Add(this.btn_cancel);
            this.Controls.Add(this.label_SendingDate);
            this.Controls.Add(this.label_VersionString);
            this.Controls.Add(this.comboBox_SendingDay);
            this.Controls.Add(this.btn_ok);
            this.Controls.Add(this.label_SendingDay);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboBox_SendingMinute);
            this.Controls.Add(this.button_AdminConfig);
            this.Controls.Add(this.comboBox_SendingHour);
            this.Controls.Add(this.label_SendingTime);
            this.Controls.Add(this.comboBox_SendingInterval);
            this.Controls.Add(this.label_SendingInterval);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormLogSettings";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormLogSettings_FormClosing);
            this.Load += new System.EventHandler(this.FormLogSettings_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label_VersionString;
        private System.Windows.Forms.Button btn_ok;
        private System.Windows.Forms.Button btn_cancel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label_SendingInterval;
        private System.Windows.Forms.ComboBox comboBox_SendingInterval;
        private System.Windows.Forms.Label label_SendingTime;
        private System.Windows.Forms.ComboBox comboBox_SendingHour;
        private System.Windows.Forms.ComboBox comboBox_SendingMinute;
        private System.Windows.Forms.Label label_SendingDay;
        private System.Windows.Forms.ComboBox comboBox_SendingDay;
        private System.Windows.Forms.Label label_SendingDate;
        private System.Windows.Forms.ComboBox comboBox_SendingDate;
        private System.Windows.Forms.Button button_AdminConfig;
        private System.Windows.Forms.Label Label_ConfigFile;
        private System.Windows.Forms.Label label_JobLogs;
        private System.Windows.Forms.Label label_ManualSend;
        private System.Windows.Forms.Label label_AutomaticSend;
        private System.Windows.Forms.Button btn_upload;
        private System.Windows.Forms.Button btn_export;
        private System.Windows.Forms.Button btn_send;
    }
}
