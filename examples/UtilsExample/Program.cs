using System;
using System.Windows.Forms;
using Utils;

namespace UtilsExample
{
    /// <summary>
    /// Shows the Utils dialogs: the About dialog with a version, then the custom paper size dialog
    /// with the initial width and height given; prints the chosen size and stores it with
    /// DefaultStore in the file given, reading it back.
    ///   UtilsExample VERSION WIDTH HEIGHT STORE-FILE
    /// </summary>
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length != 4)
            {
                Console.WriteLine("usage: UtilsExample VERSION WIDTH HEIGHT STORE-FILE");
                return 2;
            }
            new AboutForm(args[0]).ShowDialog();

            CustomPaperSizeForm paper = new CustomPaperSizeForm();
            paper.SetInitValues(args[1], args[2]);
            paper.StoreCurrentValues();
            paper.ShowDialog();
            Console.WriteLine("Width: " + paper.customWidth + " mm, height: " + paper.customHeight + " mm");

            DefaultStore store = new DefaultStore(new[] { paper.customWidth.ToString(), paper.customHeight.ToString() }, args[3]);
            store.WriteToStoreFile();
            Console.WriteLine("Stored: " + string.Join(", ", store.GetDefaultsFromFile()));
            return 0;
        }
    }
}
