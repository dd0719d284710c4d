namespace LogSettings
{
    partial class FormChangeHistory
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormChangeHistory));
            this.listView_History = new System.Windows.Forms.ListView();
            this.columnHeader_Time = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_User = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_Old = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_New = new System.Windows.Forms.ColumnHeader();
            this.label1 = new System.Windows.Forms.Label();
            this.btn_ok = new System.Windows.Forms.Button();
            this.label_VersionString = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // listView_History
            // 
            this.listView_History.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader_Time,
            this.columnHeader_User,
            this.columnHeader_Old,
            this.columnHeader_New});
            this.listView_History.FullRowSelect = true;
            this.listView_History.HideSelection = false;
            resources.ApplyResources(this.listView_History, "listView_History");
            this.listView_History.Name = "listView_History";
            this.listView_History.UseCompatibleStateImageBehavior = false;
            this.listView_History.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader_Time
            // 
            resources.ApplyResources(this.columnHeader_Time, "columnHeader_Time");
            // 
            // columnHeader_User
            // 
            resources.ApplyResources(this.columnHeader_User, "columnHeader_User");
            // 
            // columnHeader_Old
            // 
            resources.ApplyResources(this.columnHeader_Old, "columnHeader_Old");
            // 
            // columnHeader_New
            // 
            resources.ApplyResources(this.columnHeader_New, "columnHeader_New");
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
            // label_VersionString
            // 
            resources.ApplyResources(this.label_VersionString, "label_VersionString");
            this.label_VersionString.Name = "label_VersionString";
            this.label_VersionString.Click += new System.EventHandler(this.lbl_VersionString_Click);
            // 
            // FormChangeHistory
            // 
            this.AcceptButton = this.btn_ok;
            this.CancelButton = this.btn_ok;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label_VersionString);
            this.Controls.Add(this.btn_ok);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.listView_History);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormChangeHistory";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListView listView_History;
        private System.Windows.Forms.ColumnHeader columnHeader_Time;
        private System.Windows.Forms.ColumnHeader columnHeader_User;
        private System.Windows.Forms.ColumnHeader columnHeader_Old;
        private System.Windows.Forms.ColumnHeader columnHeader_New;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btn_ok;
        private System.Windows.Forms.Label label_VersionString;
    }
}
