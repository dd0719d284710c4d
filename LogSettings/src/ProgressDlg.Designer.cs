namespace LogSettings
{
    partial class ProgressDlg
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
            this.progressBar_waitForm = new System.Windows.Forms.ProgressBar();
            this.lbl_processing = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // progressBar_waitForm
            // 
            this.progressBar_waitForm.Location = new System.Drawing.Point(52, 72);
            this.progressBar_waitForm.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.progressBar_waitForm.Name = "progressBar_waitForm";
            this.progressBar_waitForm.Size = new System.Drawing.Size(300, 35);
            this.progressBar_waitForm.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar_waitForm.TabIndex = 0;
            // 
            // lbl_processing
            // 
            this.lbl_processing.AutoSize = true;
            this.lbl_processing.Location = new System.Drawing.Point(21, 34);
            this.lbl_processing.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbl_processing.Name = "lbl_processing";
            this.lbl_processing.Size = new System.Drawing.Size(102, 20);
            this.lbl_processing.TabIndex = 1;
            this.lbl_processing.Text = "Connecting...";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Controls.Add(this.lbl_processing);
            this.panel1.Controls.Add(this.progressBar_waitForm);
            this.panel1.Location = new System.Drawing.Point(2, 2);
            this.panel1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(400, 146);
            this.panel1.TabIndex = 2;
            // 
            // ProgressDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.ClientSize = new System.Drawing.Size(404, 149);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "ProgressDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "WaitingForm";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ProgressBar progressBar_waitForm;
        private System.Windows.Forms.Label lbl_processing;
        private System.Windows.Forms.Panel panel1;
    }
}
