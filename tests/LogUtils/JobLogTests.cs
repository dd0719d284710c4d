/*
 * Checks GenerateJobLog on LogInfo records: format 0 writes XML and format 1 writes CSV. Each file
 * goes into the output folder and is named from the serial, the type code and the store time.
 * JobLogs then counts these files and exports them to a PDF. That PDF's text is read by running
 * pdftotext, so the tool must be on the path. Job id padding is checked as well.
 */
using System.Diagnostics;
using System.IO;
using LogUtils;
using Xunit;

namespace Tests.LogUtils
{
    public class JobLogTests : WorkingFolder
    {
        private static LogInfo Job(string serial, string logType, int format)
        {
            // Every job shares the same store time, page number and other details; only the
            // serial, log type and format vary.
            return new LogInfo
            {
                SerialNumber = serial,
                DeviceType = "Model A",
                Hostname = "HOST1",
                UserName = "alice",
                LogType = logType,
                StoreTime = "20261213101010123",
                FileName = serial + "-spool.emf",
                PageNumber = 2,
                JobLogFormat = format,
            };
        }

        [Fact]
        public void PrintJobLogIsWrittenAsXml()
        {
            LogInfo job = Job("SN100", Defines.LOGTYPE_PRINT, 0);

            Assert.True(job.GenerateJobLog());

            // The print type gives "PR" in the file name, and the full path is also kept on
            // LogReportFilename.
            Assert.Equal(Path.Combine(Defines.DIRECTORY_OUTPUT, "SN100_PR_20261213101010123.xml"), job.LogReportFilename);
            LogReport written;
            Assert.True(Utils.XMLDeserializeFromFile(out written, job.LogReportFilename));
            Assert.Equal("SN100-spool.emf", written.FileName);
            Assert.Equal(2, written.PageNumber);
        }

        [Fact]
        public void ScanJobLogIsWrittenAsCsv()
        {
            LogInfo job = Job("SN200", Defines.LOGTYPE_SCAN, 1);

            Assert.True(job.GenerateJobLog());

            string[] lines = File.ReadAllLines(Path.Combine(Defines.DIRECTORY_OUTPUT, "SN200_SC_20261213101010123.csv"));
            Assert.Equal("SerialNumber,DeviceType,Hostname,UserName,LogType,StoreTime,FileName,PageNumber", lines[0]);
            // The data row follows the header's column order, and the scan log type is written as
            // 1.
            Assert.Equal("SN200,Model A,HOST1,alice,1,20261213101010123,SN200-spool.emf,2", lines[1]);
        }

        [Fact]
        public void JobLogsAreCountedAndExportedToPdf()
        {
            Assert.True(Job("SN100", Defines.LOGTYPE_PRINT, 0).GenerateJobLog());
            Assert.True(Job("SN200", Defines.LOGTYPE_SCAN, 1).GenerateJobLog());
            string pdf = Path.GetFullPath("joblogs.pdf");

            // Both the XML log and the CSV log count, one record each.
            Assert.Equal(2, JobLogs.GetRecordsCount());
            Assert.True(JobLogs.ExportJobLogsToPDF(pdf));

            string text = PdfText(pdf);
            Assert.Contains("Device Serial Number", text);
            Assert.Contains("SN100", text);
            Assert.Contains("SN200-spool.emf", text);

            // A log that cannot be read fails the export.
            File.WriteAllText(Path.Combine(Defines.DIRECTORY_OUTPUT, "SN300_PR_1.csv"), "SerialNumber,DeviceType,Hostname,UserName,LogType,StoreTime,FileName,PageNumber\nSN300,A,H,u,0,1,f.emf,1\nSN300,A,H,u,0,2,g.emf,two\n");
            // The last row's PageNumber is "two", which is not a number. The file cannot be read,
            // so the export returns false.
            Assert.False(JobLogs.ExportJobLogsToPDF(pdf));
        }

        [Fact]
        public void JobIdIsPaddedToSixDigits()
        {
            LogInfo info = new LogInfo();

            // Short ids are zero-padded on the left. With true the id is first raised by one, so
            // "41" gives "000042", while an empty id still gives "000000". Long ids keep their
            // last six digits, so "1234567" gives "234567".
            Assert.Equal("000042", info.ProcessJobIDToSixDigits("42", false));
            Assert.Equal("000042", info.ProcessJobIDToSixDigits("41", true));
            Assert.Equal("000000", info.ProcessJobIDToSixDigits("", true));
            Assert.Equal("234567", info.ProcessJobIDToSixDigits("1234567", false));
        }

        /// <summary>
        /// The PDF's text as poppler's pdftotext reads it.
        /// </summary>
        private static string PdfText(string pdf)
        {
            // The "-" argument sends the text to standard output, and the quotes keep a path with
            // spaces whole. UseShellExecute must be false for output redirection to work.
            ProcessStartInfo start = new ProcessStartInfo("pdftotext", "\"" + pdf + "\" -") { RedirectStandardOutput = true, UseShellExecute = false };
            using (Process process = Process.Start(start))
            {
                // The output is read to the end before WaitForExit, so a full pipe cannot stall
                // the child process.
                string text = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return text;
            }
        }
    }
}
