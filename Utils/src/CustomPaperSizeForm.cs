/*
 * Dialog for entering a custom paper width and height in millimetres; the numeric fields limit
 * width to 148–216 and height to 148–355.6. The caller can seed the fields with SetInitValues,
 * show the dialog, and then read customWidth and customHeight, which hold the last committed size.
 * The constructor stores the designer values into those properties and OK copies the field values
 * into them. Cancel, or a close that does not come through a method named Close, writes the
 * properties back into the fields so edits are dropped. When shown, the form widens if its
 * localized title does not fit, and it moves the separator and button panel to match.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using HelperClasses;
using System.Diagnostics;
using System.Linq;
using System.Drawing;


namespace Utils
{
    public class CustomPaperSizeForm : Form
    {
        /// <summary>
        /// Client width set by the designer, recorded in the constructor; OnShown only ever widens
        /// the form beyond it.
        /// </summary>
        private int minimumFormWidth;
        /// <summary>
        /// Fallbacks used when a field is left empty. They equal the width minimum and the height
        /// maximum of the numeric fields.
        /// </summary>
        private float minimumWidth = 148.0f;
        private float maximumHeight = 355.6f;
        private decimal currWidth;
        private decimal currHeight;
        private LoggerService Log;
        
        public CustomPaperSizeForm()
        {
            Log = new LoggerService(typeof(CustomPaperSizeForm));
            InitializeComponent();
            // Any Arabic or Hebrew culture, with or without a region.
            if (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "ar" || System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "he")
            {
                this.RightToLeft = RightToLeft.Yes;
                this.RightToLeftLayout = true;
            }
            InitLocStrings();
            // Seeds customWidth and customHeight with the designer values, 148 and 355.6. A Cancel
            // before any OK therefore restores those values.
            StoreCurrentValues();
            minimumFormWidth = this.ClientSize.Width;
            Log.Debug($"Width: {this.ClientSize.Width} Separator Width: { minimumFormWidth - lineSeparator.Width - lineSeparator.Location.X} Button Panel Position X: { minimumFormWidth - btnPanel.Location.X - btnPanel.Width}");

        }
        public void StoreCurrentValues()
        {
            // float.Parse reads the field text using the current culture's number format.
            customWidth = float.Parse(widthNumeric.Text);
            customHeight = float.Parse(heightNumeric.Text);

            Log.Debug($"SCV Current Custom Width: {customWidth} Current Custom Height: {customHeight}");
        }

        public float customWidth
        {
            get;
            set;
        }

        public float customHeight
        {
            get;
            set;
        }

        private void InitLocStrings()
        {
            this.Text = StringResources.CustomSizeDialogTitle;
            okBtn.Text = StringResources.OKBtn;
            cancelBtn.Text = StringResources.CancelBtn;
            widthLabel.Text = StringResources.WidthLabel;
            heightLabel.Text = StringResources.HeightLabel;
        }

        /// <summary>
        /// Two things can make this fail. Setting NumericUpDown.Value throws when the number lies
        /// outside Minimum and Maximum, and decimal.Parse follows the current culture, so a comma
        /// meant as a decimal point can be read as a group separator. Example: in a culture that
        /// uses '.' as the decimal point, "210,0" parses as 2100, which exceeds 216; the catch then
        /// swaps ',' for '.' and retries with 210.0.
        /// </summary>
        public void SetInitValues(string w, string h)
        {
            try
            {
                widthNumeric.Value = decimal.Parse(w);
                heightNumeric.Value = decimal.Parse(h);
            }
            catch(Exception ex)
            {
                Log.Error("Cannot set custom width and height fields!");
                Log.Debug("w: " + w + " h:" + h);
                // Only one direction is tried: commas become dots if either string has a comma,
                // otherwise dots become commas. An exception from the retry leaves this method,
                // and when neither string has a separator the fields keep whatever was set before
                // the failure.
                if(w.Contains(',') || h.Contains(','))
                {
                    widthNumeric.Value = decimal.Parse(w.Replace(',', '.'));
                    heightNumeric.Value = decimal.Parse(h.Replace(',', '.'));
                    Log.Debug("!! NEW !! w: "+ w.Replace(',', '.') + " h:"+ h.Replace(',', '.'));
                }
                else if(w.Contains('.') || h.Contains('.'))
                {
                    widthNumeric.Value = decimal.Parse(w.Replace('.', ','));
                    heightNumeric.Value = decimal.Parse(h.Replace('.', ','));
                    Log.Debug("!! NEW !! w: " + w.Replace('.', ',') + " h:" + h.Replace('.', ','));
                }

            }
        }

        /// <summary>
        /// Commits before closing so the properties hold the new size when the caller reads them.
        /// Closing through this.Close() also stops the FormClosing handler from reverting.
        /// </summary>
        private void okBtn_Click(object sender, EventArgs e)
        {
            SetValues();
            this.Close();                       
        }

        /// <summary>
        /// cancelBtn also carries DialogResult.Cancel. RevertValues runs first so the fields show
        /// the committed size again.
        /// </summary>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            RevertValues();
            this.Close();
        }

        /// <summary>
        /// An empty field maps to its fallback instead of the control's Value; otherwise Value is
        /// copied as a float.
        /// </summary>
        private void SetValues()
        {
            if(widthNumeric.Text == "")
            {
                customWidth = minimumWidth;
            }
            else
            {
                customWidth = (float)widthNumeric.Value;
            }

            if (heightNumeric.Text == "")
            {

                customHeight = maximumHeight;
            }
            else
            {
                customHeight = (float)heightNumeric.Value;
            }
            // The properties hold millimetres; Util.mmtoinchConverter is applied only to the
            // logged figure.
            Log.Debug("SetValues Custom width: " + customWidth * Util.mmtoinchConverter + " in.");
            Log.Debug("SetValues Custom height: " + customHeight * Util.mmtoinchConverter + " in.");
        }

        /// <summary>
        /// Handles focus loss for both numeric fields. An empty entry or a lone minus sign is
        /// replaced with the fallback text.
        /// </summary>
        private void widthHeight_LostFocus(object sender, EventArgs e)
        {
            if(widthNumeric.Text == "" || widthNumeric.Text == "-")
            {
                widthNumeric.Text = minimumWidth.ToString();
            }

            if (heightNumeric.Text == "" || heightNumeric.Text == "-")
            {
                heightNumeric.Text = maximumHeight.ToString();
            }
        }

        /// <summary>
        /// The check matches a frame for any method named Close, whatever type declares it. Both
        /// okBtn_Click and cancelBtn_Click close through this.Close().
        /// </summary>
        private void CustomPaperSizeForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            var st = new StackTrace();
            var stackFrames = st.GetFrames();
            // not called by Cancel button or OK button
            if (!stackFrames.Any(x => x.GetMethod().Name == "Close"))
            {
                RevertValues();
            }
        }

        /// <summary>
        /// Setting Text rather than Value discards uncommitted edits by showing the last committed
        /// numbers in the fields.
        /// </summary>
        private void RevertValues()
        {
            widthNumeric.Text = customWidth.ToString();
            heightNumeric.Text = customHeight.ToString();
            Log.Debug("RevertValues widthNumeric.Value: " + widthNumeric.Value);
            Log.Debug("RevertValues heightNumeric.Value: " + heightNumeric.Value);

            Log.Debug("RevertValues Custom width: " + customWidth * Util.mmtoinchConverter + " in.");
            Log.Debug("RevertValues Custom height: " + customHeight * Util.mmtoinchConverter + " in.");
        }

        /// <summary>
        /// Wraps the Win32 WM_GETTITLEBARINFOEX message, which OnShown uses to measure the title
        /// bar.
        /// </summary>
        public static class NativeMethods
        {
            public const int WM_GETTITLEBARINFOEX = 0x033F;

            public enum TitleBarRectangles
            {
                TitleBar = 0,
                Reserved = 1,
                MinimizeButton = 2,
                MaximizeButton = 3,
                HelpButton = 4,
                CloseButton = 5
            }

            public struct RECT
            {
                public int Left;        // x position of upper-left corner
                public int Top;         // y position of upper-left corner
                public int Right;       // x position of lower-right corner
                public int Bottom;      // y position of lower-right corner
                // This is a convenience method for converting this struct to a Rectangle struct.
                public Rectangle ToRectangle()
                {

                    return Rectangle.FromLTRB(Left, Top, Right, Bottom);
                }
            }

            /// <summary>
            /// rgstate and rgrect each hold six entries. Index 0 is the title bar itself, and
            /// indexes 1 to 5 follow TitleBarRectangles.
            /// </summary>
            public struct TITLEBARINFOEX
            {
                public const int CCHILDREN_TITLEBAR = 5;

                public uint cbSize;
                public RECT rcTitleBar;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = CCHILDREN_TITLEBAR + 1)]
                public uint[] rgstate;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = CCHILDREN_TITLEBAR + 1)]
                public RECT[] rgrect;
            }

            [DllImport("user32.dll")]
            private static extern System.IntPtr SendMessage(
                System.IntPtr hWnd, Int32 Msg, System.IntPtr wParam,
                ref TITLEBARINFOEX lParam);

            public static TITLEBARINFOEX GetTitleBarInfo(System.IntPtr hwnd)
            {
                var ti = new TITLEBARINFOEX();
                // The message needs cbSize to hold the structure size before it fills in the rest
                // of the fields.
                ti.cbSize = (uint)Marshal.SizeOf(typeof(TITLEBARINFOEX));

                SendMessage(hwnd, WM_GETTITLEBARINFOEX, IntPtr.Zero, ref ti);

                return ti;
            }
        }
        /// <summary>
        /// Example: a 180-pixel title, 30 pixels from the form's left edge to the title bar, and a
        /// 45-pixel close button give 255, which is greater than 245. The client becomes 255 wide,
        /// the separator 255 - 13 - 12 = 230 wide, and the button panel moves to x = 255 - 172 - 2
        /// = 81.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            NativeMethods.TITLEBARINFOEX ti = NativeMethods.GetTitleBarInfo(Handle);
            // Both values are screen coordinates, so this is the distance from the form's outer
            // left edge to the start of the title bar rectangle.
            var systemMenuWidth = ti.rcTitleBar.Left - Left;
            // Only the close button's width is counted; the minimize and maximize boxes are turned
            // off on this form.
            var controlBoxWidth = ti.rgrect[(int)NativeMethods.TitleBarRectangles.CloseButton].Right - ti.rgrect[(int)NativeMethods.TitleBarRectangles.CloseButton].Left;
            var titleWidth = TextRenderer.MeasureText(Text, SystemFonts.CaptionFont).Width;
            var preferredWidth = titleWidth + systemMenuWidth + controlBoxWidth;
            if (preferredWidth > minimumFormWidth)
            {
                this.ClientSize = new Size(preferredWidth, this.ClientSize.Height);

                lineSeparator.Width = ClientSize.Width - lineSeparator.Location.X - 12;

                btnPanel.Location = new Point(ClientSize.Width - btnPanel.Width - 2, btnPanel.Location.Y);
                this.CenterToParent();
            }

            Log.Debug($"Title width: {titleWidth} System Menu Width: {systemMenuWidth} Control Box Width: {controlBoxWidth} Preferred: {preferredWidth}");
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
        /// <summary>
        /// In the decimal arrays, a last element of 65536 sets a scale of one, so 3556 stands for
        /// 355.6.
        /// </summary>
        private void InitializeComponent()
        {
            this.lineSeparator = new System.Windows.Forms.Label();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.widthNumeric = new System.Windows.Forms.NumericUpDown();
            this.heightNumeric = new System.Windows.Forms.NumericUpDown();
            this.widthLabel = new System.Windows.Forms.Label();
            this.heightLabel = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.btnPanel = new System.Windows.Forms.FlowLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.widthNumeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.heightNumeric)).BeginInit();
            this.btnPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // lineSeparator
            // 
            this.lineSeparator.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lineSeparator.Location = new System.Drawing.Point(13, 158);
            this.lineSeparator.Name = "lineSeparator";
            this.lineSeparator.Size = new System.Drawing.Size(220, 2);
            this.lineSeparator.TabIndex = 0;
            // 
            // okBtn
            // 
            this.okBtn.Location = new System.Drawing.Point(3, 3);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(75, 23);
            this.okBtn.TabIndex = 1;
            this.okBtn.Text = "OK";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Location = new System.Drawing.Point(84, 3);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 2;
            this.cancelBtn.Text = "Cancel";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // widthNumeric
            // 
            this.widthNumeric.DecimalPlaces = 1;
            this.widthNumeric.Location = new System.Drawing.Point(13, 40);
            this.widthNumeric.Maximum = new decimal(new int[] {
            216,
            0,
            0,
            0});
            this.widthNumeric.Minimum = new decimal(new int[] {
            148,
            0,
            0,
            0});
            this.widthNumeric.Name = "widthNumeric";
            this.widthNumeric.Size = new System.Drawing.Size(83, 20);
            this.widthNumeric.TabIndex = 3;
            this.widthNumeric.Value = new decimal(new int[] {
            148,
            0,
            0,
            0});
            this.widthNumeric.LostFocus += new System.EventHandler(this.widthHeight_LostFocus);
            // 
            // heightNumeric
            // 
            this.heightNumeric.DecimalPlaces = 1;
            this.heightNumeric.Location = new System.Drawing.Point(13, 107);
            this.heightNumeric.Maximum = new decimal(new int[] {
            3556,
            0,
            0,
            65536});
            this.heightNumeric.Minimum = new decimal(new int[] {
            148,
            0,
            0,
            0});
            this.heightNumeric.Name = "heightNumeric";
            this.heightNumeric.Size = new System.Drawing.Size(83, 20);
            this.heightNumeric.TabIndex = 4;
            this.heightNumeric.Value = new decimal(new int[] {
            3556,
            0,
            0,
            65536});
            this.heightNumeric.LostFocus += new System.EventHandler(this.widthHeight_LostFocus);
            // 
            // widthLabel
            // 
            this.widthLabel.AutoSize = true;
            this.widthLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.widthLabel.Location = new System.Drawing.Point(13, 21);
            this.widthLabel.Name = "widthLabel";
            this.widthLabel.Size = new System.Drawing.Size(41, 15);
            this.widthLabel.TabIndex = 5;
            this.widthLabel.Text = "Width:";
            // 
            // heightLabel
            // 
            this.heightLabel.AutoSize = true;
            this.heightLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.heightLabel.Location = new System.Drawing.Point(13, 88);
            this.heightLabel.Name = "heightLabel";
            this.heightLabel.Size = new System.Drawing.Size(46, 15);
            this.heightLabel.TabIndex = 6;
            this.heightLabel.Text = "Height:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(102, 42);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(89, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "148.0 - 216.0 mm";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(102, 109);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(89, 13);
            this.label3.TabIndex = 8;
            this.label3.Text = "148.0 - 355.6 mm";
            // 
            // btnPanel
            // 
            this.btnPanel.Controls.Add(this.okBtn);
            this.btnPanel.Controls.Add(this.cancelBtn);
            this.btnPanel.Location = new System.Drawing.Point(71, 169);
            this.btnPanel.Name = "btnPanel";
            this.btnPanel.Size = new System.Drawing.Size(172, 26);
            this.btnPanel.TabIndex = 9;
            // 
            // CustomPaperSizeForm
            // 
            this.AcceptButton = this.okBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelBtn;
            this.ClientSize = new System.Drawing.Size(245, 208);
            this.Controls.Add(this.btnPanel);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.heightLabel);
            this.Controls.Add(this.widthLabel);
            this.Controls.Add(this.heightNumeric);
            this.Controls.Add(this.widthNumeric);
            this.Controls.Add(this.lineSeparator);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CustomPaperSizeForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Custom Paper size";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CustomPaperSizeForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.widthNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.heightNumeric)).EndInit();
            this.btnPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        private Label lineSeparator;
        private Button okBtn;
        private Button cancelBtn;
        private NumericUpDown widthNumeric;
        private NumericUpDown heightNumeric;
        private Label widthLabel;
        private Label heightLabel;
        private Label label2;
        private Label label3;
        private FlowLayoutPanel btnPanel;
        private System.ComponentModel.IContainer components;
    }
}
