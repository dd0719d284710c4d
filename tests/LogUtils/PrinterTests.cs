/*
 * Writes a wmi.xml describing three printers, two print jobs and one share. It then checks how
 * LogInfo, LogMode and SendFileController read and change that file. Models lists the supported
 * driver names in a different case from the XML, so a match must ignore case. KeptPrinters reads
 * the file back to see which printers have KeepPrintedJobs set.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using LogSettingsSmbFileSending;
using LogUtils;
using Xunit;

namespace Tests.LogUtils
{
    /// <summary>
    /// Printers, print jobs and shares come from the WMI stand-in, which reads wmi.xml in the
    /// working folder.
    /// </summary>
    public class PrinterTests : WorkingFolder
    {
        /// <summary>
        /// "test model pcl" is lower case but must still match the driver "Test Model PCL".
        /// </summary>
        private static readonly List<string> Models = new List<string> { "test model pcl", "Test Model PS" };

        public PrinterTests()
        {
            File.WriteAllText("wmi.xml", @"<wmi>
  <Win32_Printer Name='Test Printer 1' DriverName='Test Model PCL' PortName='127.0.0.1' KeepPrintedJobs='false' PrinterStatus='3' />
  <Win32_Printer Name='Test Printer 2' DriverName='Test Model PS' PortName='USB001' KeepPrintedJobs='true' PrinterStatus='4' />
  <Win32_Printer Name='Test Printer 3' DriverName='Unsupported Model' PortName='USB002' KeepPrintedJobs='false' PrinterStatus='3' />
  <Win32_PrintJob JobId='7' Description='Test Printer 3, 7' DriverName='Unsupported Model' Owner='bob' />
  <Win32_PrintJob JobId='7' Description='Test Printer 1, 7' DriverName='Test Model PCL' Owner='alice' />
  <Win32_Share Name='logs' Path='C:\Logs\Share' />
</wmi>");
        }

        private static string[] KeptPrinters()
        {
            // Reading the XML directly shows exactly what KeepPrintedDocuments wrote back.
            return XDocument.Load("wmi.xml").Root.Elements("Win32_Printer").Where(p => (string)p.Attribute("KeepPrintedJobs") == "true").Select(p => (string)p.Attribute("Name")).ToArray();
        }

        [Fact]
        public void DriverListHoldsTheSupportedPrintersWithTheDefaultSpoolFolder()
        {
            List<DriverInfo> drivers = LogInfo.GetDriverList(Models);

            // Printer 3 has an unsupported driver and is left out of the list.
            Assert.Equal(new[] { "Test Printer 1", "Test Printer 2" }, drivers.Select(d => d.PrinterName));
            Assert.Equal("127.0.0.1", drivers[0].Port);
            // "USB001" comes back as "USB", while the IP port is kept whole.
            Assert.Equal("USB", drivers[1].Port);
            Assert.True(drivers[1].KeepPrintedJobs);
            Assert.All(drivers, d => Assert.Equal(Defines.DIRECTORY_EMF_FILE, d.SpoolDirectory));
        }

        [Fact]
        public void PrintJobIsFoundOnASupportedPrinterOnly()
        {
            // Both jobs have id 7. The first is on the unsupported printer and is skipped, so the
            // job on Test Printer 1 is returned.
            PrintJobInfo job = LogInfo.GetPrintJobInfo(Models, "7");

            Assert.Equal("Test Printer 1", job.PrinterName);
            Assert.Equal("alice", job.Owner);
            // No job has id 8, so the result is null.
            Assert.Null(LogInfo.GetPrintJobInfo(Models, "8"));
        }

        [Fact]
        public void KeepPrintedDocumentsSwitchesTheSupportedPrinters()
        {
            // Switching on sets the flag on both supported printers. Switching off clears printer
            // 2, which started as true, and printer 3 is never set.
            new LogMode().KeepPrintedDocuments(true, Models);
            Assert.Equal(new[] { "Test Printer 1", "Test Printer 2" }, KeptPrinters());

            new LogMode().KeepPrintedDocuments(false, Models);
            Assert.Empty(KeptPrinters());
        }

        [Fact]
        public void ShareNameIsFoundByItsFolder()
        {
            SendFileController controller = new SendFileController();

            // The folder match ignores case, so "c:\logs\share" finds the share at
            // "C:\Logs\Share". CheckFolder looks shares up by name.
            Assert.Equal("logs", controller.GetShareName(@"c:\logs\share"));
            Assert.Null(controller.GetShareName(@"C:\Other"));
            Assert.True(controller.CheckFolder("logs"));
            Assert.False(controller.CheckFolder("other"));
        }
    }
}
