/*
 * Builds the About dialog. The designer lays out a background image and three labels from
 * resources. The constructor then fills the version label through an extension method and moves or
 * resizes the heading and version labels for certain languages. AboutText runs once, right after
 * InitializeComponent, so its offsets are applied to the positions the resources set. The Escape
 * handler relies on KeyPreview being set in the designer.
 */
using ExtentionMethods;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;

namespace LogSettings
{
    /// <summary>
    /// About Form
    /// </summary>
    public partial class FormAbout : Form
    {
        public FormAbout()
        {
            InitializeComponent();
            // GetAppVersion comes from ExtentionMethods; this form passes true, while the admin
            // form passes false for its own version label.
            lbl_VersionString.GetAppVersion(true);
            // Must run after InitializeComponent, because each branch starts from the Bounds and
            // Font that the localized resources have just applied.
            AboutText(lbl_logsettings.Text);
            // The heading label was added to Controls first, so it sits on top of the z-order.
            // Bringing the version label to the front keeps it drawn above the other labels
            // wherever the shifted bounds overlap, as with the 25 px upward move for German.
            lbl_VersionString.BringToFront();
        }

        private void FormAbout_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview lets this handler see Escape even while a child control has focus; any
            // other key is ignored.
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }

        /// <summary>
        /// about text location and font size.
        /// </summary>
        /// <param name="txt">about text</param> 
        private void AboutText(string txt)
        {
            // Matches the three-letter ISO name of CurrentCulture, not CurrentUICulture. Only the
            // first matching branch runs, and unlisted languages keep the designer layout. Y grows
            // downward, so subtracting moves a label up: a heading at Y 100 ends at 90 for Turkish
            // and at 115 for Finnish.
            if (CultureInfo.CurrentCulture.ThreeLetterISOLanguageName == "tur")
            {
                lbl_logsettings.Location = new Point(lbl_logsettings.Bounds.X, lbl_logsettings.Bounds.Y - 10);
            }
            else if ((CultureInfo.CurrentCulture.ThreeLetterISOLanguageName == "fin") || (CultureInfo.CurrentCulture.ThreeLetterISOLanguageName == "ara"))
            {
                // Each new Font keeps the old family and style and changes only the point size.
                lbl_logsettings.Font = new Font(lbl_logsettings.Font.FontFamily, 25, lbl_logsettings.Font.Style);
                lbl_logsettings.Location = new Point(lbl_logsettings.Bounds.X, lbl_logsettings.Bounds.Y + 15);
            }
            else if (CultureInfo.CurrentCulture.ThreeLetterISOLanguageName == "dan")
            {
                lbl_logsettings.Font = new Font(lbl_logsettings.Font.FontFamily, 23, lbl_logsettings.Font.Style);
                lbl_logsettings.Location = new Point(lbl_logsettings.Bounds.X, lbl_logsettings.Bounds.Y + 15);
            }
            else if ((CultureInfo.CurrentCulture.ThreeLetterISOLanguageName == "nob") ||
                    (CultureInfo.CurrentCulture.ThreeLetterISOLanguageName == "nno") ||
                    (CultureInfo.CurrentCulture.ThreeLetterISOLanguageName == "swe"))
            {
                lbl_logsettings.Font = new Font(lbl_logsettings.Font.FontFamily, 21, lbl_logsettings.Font.Style);
                lbl_logsettings.Location = new Point(lbl_logsettings.Bounds.X, lbl_logsettings.Bounds.Y + 15);
            }
            else if (CultureInfo.CurrentCulture.ThreeLetterISOLanguageName == "ces")
            {
                lbl_logsettings.Location = new Point(lbl_logsettings.Bounds.X, lbl_logsettings.Bounds.Y - 10);
            }
            else if ((CultureInfo.CurrentCulture.ThreeLetterISOLanguageName == "ell") || (CultureInfo.CurrentCulture.ThreeLetterISOLanguageName == "nld"))
            {
                lbl_logsettings.Font = new Font(lbl_logsettings.Font.FontFamily, 24, lbl_logsettings.Font.Style);
                lbl_logsettings.Location = new Point(lbl_logsettings.Bounds.X, lbl_logsettings.Bounds.Y + 10);
            }
            else if (CultureInfo.CurrentCulture.ThreeLetterISOLanguageName == "hun")
            {
                lbl_logsettings.Font = new Font(lbl_logsettings.Font.FontFamily, 21, lbl_logsettings.Font.Style);
                lbl_logsettings.Location = new Point(lbl_logsettings.Bounds.X, lbl_logsettings.Bounds.Y + 10);
                lbl_VersionString.Location = new Point(lbl_VersionString.Bounds.X, lbl_VersionString.Bounds.Y - 10);
            }
            else if ((CultureInfo.CurrentCulture.ThreeLetterISOLanguageName == "ita") ||
                (CultureInfo.CurrentCulture.ThreeLetterISOLanguageName == "spa") ||
                (CultureInfo.CurrentCulture.ThreeLetterISOLanguageName == "cat") ||
                (CultureInfo.CurrentCulture.ThreeLetterISOLanguageName == "tha") ||
                (CultureInfo.CurrentCulture.ThreeLetterISOLanguageName == "por"))
            {
                lbl_logsettings.Font = new Font(lbl_logsettings.Font.FontFamily, 25, lbl_logsettings.Font.Style);
                lbl_logsettings.Location = new Point(lbl_logsettings.Bounds.X, lbl_logsettings.Bounds.Y + 10);
            }
            else if (CultureInfo.CurrentCulture.ThreeLetterISOLanguageName == "deu")
            {
                lbl_logsettings.Font = new Font(lbl_logsettings.Font.FontFamily, 16, lbl_logsettings.Font.Style);
                // German shrinks the heading to 16 pt without moving it, and lifts the version
                // label by 25 px, the largest shift here.
                lbl_VersionString.Location = new Point(lbl_VersionString.Bounds.X, lbl_VersionString.Bounds.Y - 25);
            }
            else if ((CultureInfo.CurrentCulture.ThreeLetterISOLanguageName == "vie") || (CultureInfo.CurrentCulture.ThreeLetterISOLanguageName == "rus"))
            {
                lbl_VersionString.Location = new Point(lbl_VersionString.Bounds.X, lbl_VersionString.Bounds.Y + 10);
            }
        }
    }
}
