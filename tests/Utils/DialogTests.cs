/*
 * Drives the library's WinForms dialogs through their private control fields, reached by
 * reflection. The extern alias reaches that library's Utils namespace. PaperForm calls
 * SetInitValues and then StoreCurrentValues before Show, so that Cancel has stored values to
 * return to. Tests that change the thread culture restore it in finally blocks, so later tests run
 * under the original culture.
 */
extern alias UtilsLibrary;

using System.Globalization;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using UtilsLibrary::Utils;
using Xunit;

namespace Tests.UtilsDialogs
{
    public class DialogTests : WorkingFolder
    {
        private static T Control<T>(Form form, string name)
        {
            // GetField returns null for an unknown name, so a misspelt control name makes GetValue
            // throw.
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private static CustomPaperSizeForm PaperForm(string width, string height)
        {
            CustomPaperSizeForm form = new CustomPaperSizeForm();
            form.SetInitValues(width, height);
            form.StoreCurrentValues();
            form.Show();
            return form;
        }

        [Fact]
        public void OkKeepsTheTypedSizeAndCancelRevertsToIt()
        {
            CustomPaperSizeForm form = PaperForm("200", "300");
            Control<NumericUpDown>(form, "widthNumeric").Value = 180;
            // OK copies the box values into customWidth and customHeight: width becomes 180 and
            // height stays 300.
            Control<Button>(form, "okBtn").PerformClick();
            Assert.Equal(180f, form.customWidth);
            Assert.Equal(300f, form.customHeight);

            form = PaperForm("180", "300");
            NumericUpDown width = Control<NumericUpDown>(form, "widthNumeric");
            width.Value = 190;
            // Cancel drops the typed 190 and puts the box back to the stored 180.
            Control<Button>(form, "cancelBtn").PerformClick();
            Assert.Equal(180f, form.customWidth);
            Assert.Equal(180m, width.Value);
        }

        [Fact]
        public void BlankFieldsFallBackToTheLimits()
        {
            CustomPaperSizeForm form = PaperForm("200", "300");
            // Emptied as a user does, in the boxes' edit fields.
            foreach (string box in new[] { "widthNumeric", "heightNumeric" })
            {
                // Clearing the inner TextBox, rather than setting Value, leaves the boxes empty as
                // typed text.
                Control<NumericUpDown>(form, box).Controls.OfType<TextBox>().Single().Text = "";
            }
            Control<Button>(form, "okBtn").PerformClick();

            // The blank fields come back as 148 for width and 355.6 for height.
            Assert.Equal(148f, form.customWidth);
            Assert.Equal(355.6f, form.customHeight);
        }

        [Fact]
        public void InitialValuesTakeEitherDecimalSeparator()
        {
            CultureInfo before = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                CustomPaperSizeForm form = new CustomPaperSizeForm();
                // A comma under en-US and a point under de-DE both read as 210.5, so parsing does
                // not depend on the culture's decimal separator.
                form.SetInitValues("210,5", "297");
                Assert.Equal(210.5m, Control<NumericUpDown>(form, "widthNumeric").Value);

                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                form = new CustomPaperSizeForm();
                form.SetInitValues("210.5", "297");
                Assert.Equal(210.5m, Control<NumericUpDown>(form, "widthNumeric").Value);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = before;
            }
        }

        [Fact]
        public void DefaultStoreWritesOneLineAndReadsItBack()
        {
            new DefaultStore(new[] { "A", "B", "C" }, "defaults.txt").WriteToStoreFile();
            // The values are joined by '$' on one line, and Trim drops any trailing newline.
            Assert.Equal("A$B$C", File.ReadAllText("defaults.txt").Trim());
            Assert.Equal(new[] { "A", "B", "C" }, new DefaultStore(null, "defaults.txt").GetDefaultsFromFile());

            File.WriteAllText("empty.txt", "");
            // An empty file gives null rather than an empty array.
            Assert.Null(new DefaultStore(null, "empty.txt").GetDefaultsFromFile());
        }

        [Fact]
        public void ARegionalArabicUiCultureLaysThePaperDialogOutRightToLeft()
        {
            CultureInfo before = Thread.CurrentThread.CurrentUICulture;
            try
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("ar-SA");
                // Only the UI culture is changed here, and an ar-SA UI culture alone turns on
                // right-to-left layout.
                Assert.Equal(RightToLeft.Yes, new CustomPaperSizeForm().RightToLeft);
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = before;
            }
        }

        [Fact]
        public void AThreeWordTitleIsSetSmaller()
        {
            CultureInfo before = Thread.CurrentThread.CurrentUICulture;
            try
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("fr-FR");
                // The French title has three words and is set at 22 points; the en-US title is set
                // at 30.
                Label title = Control<Label>(new AboutForm("1.0"), "dataMaskingLabel");
                Assert.Equal("Masquage des données", title.Text);
                Assert.Equal(22f, title.Font.Size);

                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
                Assert.Equal(30f, Control<Label>(new AboutForm("1.0"), "dataMaskingLabel").Font.Size);
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = before;
            }
        }
    }
}
