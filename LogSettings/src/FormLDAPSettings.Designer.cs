namespace LogSettings
{
    partial class FormLDAPSettings
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormLDAPSettings));
            this.label_LDAPSettings = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btn_ok = new System.Windows.Forms.Button();
            this.btn_cancel = new System.Windows.Forms.Button();
            this.label_VersionString = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.textbox_Hostname = new System.Windows.Forms.TextBox();
            this.textbox_Userdn = new System.Windows.Forms.TextBox();
            this.textbox_Password = new System.Windows.Forms.TextBox();
            this.textbox_Searchbase = new System.Windows.Forms.TextBox();
            this.label_Hostname = new System.Windows.Forms.Label();
            this.lbl_Port = new System.Windows.Forms.Label();
            this.label_Userdn = new System.Windows.Forms.Label();
            this.label_Password = new System.Windows.Forms.Label();
            this.label_Searchbase = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.numericUD_port = new System.Windows.Forms.NumericUpDown();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUD_port)).BeginInit();
            this.SuspendLayout();
            // 
            // label_LDAPSettings
            // 
            resources.ApplyResources(this.label_LDAPSettings, "label_LDAPSettings");
            this.label_LDAPSettings.Name = "label_LDAPSettings";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.label_LDAPSettings);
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
            // textbox_Hostname
            // 
            this.textbox_Hostname.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.textbox_Hostname, "textbox_Hostname");
            this.textbox_Hostname.Name = "textbox_Hostname";
            // 
            // textbox_Userdn
            // 
            resources.ApplyResources(this.textbox_Userdn, "textbox_Userdn");
            this.textbox_Userdn.Name = "textbox_Userdn";
            // 
            // textbox_Password
            // 
            resources.ApplyResources(this.textbox_Password, "textbox_Password");
            this.textbox_Password.Name = "textbox_Password";
            // 
            // textbox_Searchbase
            // 
            resources.ApplyResources(this.textbox_Searchbase, "textbox_Searchbase");
            this.textbox_Searchbase.Name = "textbox_Searchbase";
            // 
            // label_Hostname
            // 
            resources.ApplyResources(this.label_Hostname, "label_Hostname");
            this.label_Hostname.Name = "label_Hostname";
            // 
            // lbl_Port
            // 
            resources.ApplyResources(this.lbl_Port, "lbl_Port");
            this.lbl_Port.Name = "lbl_Port";
            // 
            // label_Userdn
            // 
            resources.ApplyResources(this.label_Userdn, "label_Userdn");
            this.label_Userdn.Name = "label_Userdn";
            // 
            // label_Password
            // 
            resources.ApplyResources(this.label_Password, "label_Password");
            this.label_Password.Name = "label_Password";
            // 
            // label_Searchbase
            // 
            resources.ApplyResources(this.label_Searchbase, "label_Searchbase");
            this.label_Searchbase.Name = "label_Searchbase";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::LogSettings.Properties.Resources.loading_36;
            this.pictureBox1.InitialImage = global::LogSettings.Properties.Resources.loading_36;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // numericUD_port
            // 
            resources.ApplyResources(this.numericUD_port, "numericUD_port");
            this.numericUD_port.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numericUD_port.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUD_port.Name = "numericUD_port";
            this.numericUD_port.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUD_port.Leave += new System.EventHandler(this.numericUD_port_Leave);
            // 
            // FormLDAPSettings
            // 
            this.AcceptButton = this.btn_ok;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.numericUD_port);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label_Searchbase);
            this.Controls.Add(this.label_Password);
            this.Controls.Add(this.label_Userdn);
            this.Controls.Add(this.lbl_Port);
            this.Controls.Add(this.label_Hostname);
            this.Controls.Add(this.textbox_Searchbase);
            this.Controls.Add(this.textbox_Password);
            this.Controls.Add(this.textbox_Userdn);
            this.Controls.Add(this.textbox_Hostname);
            this.Controls.Add(this.btn_cancel);
            this.Controls.Add(this.btn_ok);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label_VersionString);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormLDAPSettings";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormLDAPSettings_KeyDown);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUD_port)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label_LDAPSettings;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label_VersionString;
        private System.Windows.Forms.Button btn_ok;
        private System.Windows.Forms.Button btn_cancel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textbox_Hostname;
        private System.Windows.Forms.TextBox textbox_Userdn;
        private System.Windows.Forms.TextBox textbox_Password;
        private System.Windows.Forms.TextBox textbox_Searchbase;
        private System.Windows.Forms.Label label_Hostname;
        private System.Windows.Forms.Label lbl_Port;
        private System.Windows.Forms.Label label_Userdn;
        private System.Windows.Forms.Label label_Password;
        private System.Windows.Forms.Label label_Searchbase;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.NumericUpDown numericUD_port;
    }
}
