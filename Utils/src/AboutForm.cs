using System;
using System.Threading;
using System.ComponentModel;
using System.Drawing.Text;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using HelperClasses;
using Rectangle = System.Drawing.Rectangle;
using System.Diagnostics;

namespace Utils
{
    public class AboutForm : Form
    {
        /// <summary>
        /// Holds the font loaded from embedded resource bytes. Its first family is the title font,
        /// so the collection must be filled before AddUIChanges runs.
        /// </summary>
        private PrivateFontCollection pfc;
        /// <summary>
        /// Version text shown after the localized version caption.
        /// </summary>
        private string version;
        private LoggerService Log;
        /// <summary>
        /// Target top for the title label when it is short enough to center: half the client height
        /// at construction time, less 15 pixels.
        /// </summary>
        private int centerLayoutY;

        [DllImport("gdi32.dll", EntryPoint = "AddFontResourceW", SetLastError = true)]
        public static extern int AddFontResource([In][MarshalAs(UnmanagedType.LPWStr)] string lpFileName);

        [DllImport("gdi32.dll", EntryPoint = "RemoveFontResourceW", SetLastError = true)]
        public static extern int RemoveFontResource([In][MarshalAs(UnmanagedType.LPWStr)] string lpFileName);

        public AboutForm(string version)
        {
            Log = new LoggerService(typeof(AboutForm));
            this.version = version;
            centerLayoutY = (ClientSize.Height / 2) - 15;
            // The order of these three calls matters. AddUIChanges needs both pfc, filled by
            // SilentInstallFont, and the labels, which InitializeComponent creates.
            SilentInstallFont();
            InitializeComponent();
            AddUIChanges();
        }

        private void AddUIChanges()
        {
            Text = StringResources.AboutTitle;
            BackgroundImage = Properties.Resources.about_data_masking; 
            // This compares the full English culture name, so only cultures named exactly Arabic
            // or Hebrew switch to right-to-left here; a name that adds a region in parentheses
            // does not match.
            if (Thread.CurrentThread.CurrentUICulture.EnglishName == "Arabic" || Thread.CurrentThread.CurrentUICulture.EnglishName == "Hebrew")
            {
                this.RightToLeftLayout = true;
                this.RightToLeft = RightToLeft.Yes;
                //                                relayout  for rtl
                this.RevertRTLLayout();
            }
            StartPosition = FormStartPosition.CenterParent;
            // Starts the title at 30 points in the embedded bold family; the checks below may
            // shrink it.
            dataMaskingLabel.Font = new Font(pfc.Families[0], 30, FontStyle.Bold);
            dataMaskingLabel.ForeColor = ColorTranslator.FromHtml("#282828");
            dataMaskingLabel.Text = StringResources.ToolTitle;
            // The label auto-sizes, so its width and height now depend on the localized caption.
            toolVersionLabel.Text = StringResources.VersionLabel + " " + version;
            RelayoutToolVersionLabel();
            // Shrinks the title when its width reaches 280 or more (the 290-pixel maximum less
            // 10), when it has three or more words, or when the UI language is Thai or Norwegian.
            // German, Dutch and Thai get their own sizes; all others get 22 points. The label is
            // then moved up so its bottom meets the top of the version label, which
            // RelayoutToolVersionLabel had placed under the larger title.
            if (dataMaskingLabel.Width >= dataMaskingLabel.MaximumSize.Width - 10 || CountNumberOfWords(dataMaskingLabel.Text) >= 3 || Thread.CurrentThread.CurrentUICulture.EnglishName == "Thai" || Thread.CurrentThread.CurrentUICulture.EnglishName == "Norwegian")
            {
                int fontsize = 22;
                if (Thread.CurrentThread.CurrentUICulture.EnglishName == "German") fontsize = 21;
                else if (Thread.CurrentThread.CurrentUICulture.EnglishName == "Dutch") fontsize = 19;
                else if (Thread.CurrentThread.CurrentUICulture.EnglishName == "Thai") fontsize = 28;
                dataMaskingLabel.Font = new Font(dataMaskingLabel.Font.FontFamily, fontsize, dataMaskingLabel.Font.Style);
                dataMaskingLabel.Location = new Point(dataMaskingLabel.Location.X, toolVersionLabel.Location.Y - dataMaskingLabel.Height);
            }

            // centered layout if possible
            if (dataMaskingLabel.Height <= ((dataMaskingLabel.MaximumSize.Height / 2) + 5))
            {
                if (dataMaskingLabel.Location.Y != centerLayoutY)
                {
                    dataMaskingLabel.Location = new Point(dataMaskingLabel.Location.X, centerLayoutY);
                    RelayoutToolVersionLabel();
                }
            }
        }

        /// <summary>
        /// Moves the three labels off the form onto a new fill-docked panel that carries the same
        /// background image, stretched. The panel is then sent behind the form's other children.
        /// </summary>
        private void RevertRTLLayout()
        {
            Panel pnl = new Panel();

            pnl.Dock = DockStyle.Fill;
            pnl.BackgroundImage = Properties.Resources.about_data_masking;
            pnl.BackgroundImageLayout = ImageLayout.Stretch;

            pnl.Controls.Add(dataMaskingLabel);
            pnl.Controls.Add(toolVersionLabel);
            pnl.Controls.Add(copyrightLabel);
            Controls.Add(pnl);

            pnl.SendToBack();
        }

        private void UpdateDMLabel()
        {
            dataMaskingLabel.Font = new Font("Noto Sans", 30, FontStyle.Bold);
            dataMaskingLabel.Invalidate();
            dataMaskingLabel.Update();
            dataMaskingLabel.Refresh();
            Application.DoEvents();
        }

        private void RelayoutToolVersionLabel()
        {
            // Keeps the version label's X and sets its top to the title label's bottom edge. It
            // must be called again whenever the title moves or changes size.
            toolVersionLabel.Location = new Point(toolVersionLabel.Location.X, dataMaskingLabel.Location.Y + dataMaskingLabel.Height);
        }

        private int CountNumberOfWords(string str)
        {
            // Counts runs of text between spaces, carriage returns and line feeds, ignoring empty
            // pieces. For example, "Data  Masking" with a trailing newline gives 2.
            return str.Split(new char[] { ' ', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Length;
        }

        /// <summary>
        /// AddMemoryFont reads from an unmanaged pointer, so the resource bytes are first copied
        /// into CoTaskMem memory, which is freed with the collection when the form is disposed.
        /// </summary>
        private void SilentInstallFont()
        {
            pfc = new PrivateFontCollection();

            int fontLength = Properties.Resources.NotoSans_Bold.Length;
            byte[] fontdata = Properties.Resources.NotoSans_Bold;
            IntPtr data = Marshal.AllocCoTaskMem(fontLength);
            Marshal.Copy(fontdata, 0, data, fontLength);
             pfc.AddMemoryFont(data, fontLength);
            Disposed += (o, e) => { pfc.Dispose(); Marshal.FreeCoTaskMem(data); };
        }

        private void ScaleFont(Label lab)
        {
            SizeF extent = TextRenderer.MeasureText(lab.Text, lab.Font);
            float hRatio = lab.Height / extent.Height;
            float wRatio = lab.Width / extent.Width;
            float ratio = (hRatio < wRatio) ? hRatio : wRatio;

            float newSize = lab.Font.Size * ratio;
            lab.Font = new Font(lab.Font.FontFamily, newSize, lab.Font.Style);
        }

        private void InstallToolNameFont()
        {
            int ret = -1;
            int lastError = 0;
            string fontLoc = AppDomain.CurrentDomain.BaseDirectory + @"Resources\NotoSans-Bold.ttf";


            ret = RemoveFontResource(fontLoc);
            if ((lastError = Marshal.GetLastWin32Error()) != 0)
            {
                Log.Error(new Win32Exception(lastError).Message);
            }
            else
            {
                Log.Info((ret == 0) ? "Font was not found." : "Font removed successfully.");
            }

            ret = AddFontResource(fontLoc);
            if ((lastError = Marshal.GetLastWin32Error()) != 0)
            {
                Log.Error(new Win32Exception(lastError).Message);
                return;
            }

            Log.Info((ret == 0) ? "Font is already installed." : "Font installed successfully.");
        }

        private   void InstallFont()
        {
            try
            {
                string fontLoc = AppDomain.CurrentDomain.BaseDirectory + @"\Resources\NotoSans-Bold.ttf";
                ExecuteCommand(string.Format("copy /Y \"{0}\" \"%WINDIR%\\Fonts\" ", fontLoc));
                FileInfo finfo = new FileInfo(fontLoc);
                ExecuteCommand($"reg add \"HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\Fonts\" /v \"Noto Sans Bold\" /t REG_SZ /d {finfo.Name} /f");
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        public static void ExecuteCommand(string command)
        {
            ProcessStartInfo processInfo = new ProcessStartInfo("cmd.exe");
            processInfo.Verb = "runas";
            processInfo.Arguments = string.Format("/c {0}", command);
            processInfo.WindowStyle = ProcessWindowStyle.Hidden;
            Process.Start(processInfo);
        }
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
            this.toolVersionLabel = new System.Windows.Forms.Label();
            this.copyrightLabel = new System.Windows.Forms.Label();
            this.dataMaskingLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // toolVersionLabel
            // 
            this.toolVersionLabel.AutoSize = true;
            this.toolVersionLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolVersionLabel.Location = new System.Drawing.Point(15, 186);
            this.toolVersionLabel.Name = "toolVersionLabel";
            this.toolVersionLabel.Size = new System.Drawing.Size(100, 13);
            this.toolVersionLabel.TabIndex = 0;
            this.toolVersionLabel.Text = "Version 1.0.2.15";
            // 
            // copyrightLabel
            // 
            this.copyrightLabel.AutoSize = true;
            this.copyrightLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.copyrightLabel.Location = new System.Drawing.Point(13, 257);
            this.copyrightLabel.Name = "copyrightLabel";
            this.copyrightLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.copyrightLabel.Size = new System.Drawing.Size(254, 13);
            this.copyrightLabel.TabIndex = 1;
            this.copyrightLabel.Text = "© 2022 JALROVIK Document Solutions Inc.";
            // 
            // dataMaskingLabel
            // 
            this.dataMaskingLabel.AutoSize = true;
            this.dataMaskingLabel.BackColor = System.Drawing.Color.Transparent;
            this.dataMaskingLabel.Location = new System.Drawing.Point(3, 73);
            this.dataMaskingLabel.Margin = new System.Windows.Forms.Padding(0);
            this.dataMaskingLabel.MaximumSize = new System.Drawing.Size(290, 110);
            this.dataMaskingLabel.Name = "dataMaskingLabel";
            this.dataMaskingLabel.Size = new System.Drawing.Size(194, 110);
            this.dataMaskingLabel.TabIndex = 2;
            this.dataMaskingLabel.Text = "Data Masking";
            // 
            // AboutForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(565, 290);
            this.Controls.Add(this.dataMaskingLabel);
            this.Controls.Add(this.copyrightLabel);
            this.Controls.Add(this.toolVersionLabel);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutForm";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.Text = "About";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        private Label toolVersionLabel;
        private Label copyrightLabel;
        private Label dataMaskingLabel;
        private System.ComponentModel.IContainer components;
    }
}
