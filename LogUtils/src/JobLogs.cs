/*
 * Reads job log records from the output directory and draws them into a PDF, with one section per
 * device serial number. GetCurrentRecords loads every .csv file, which may hold many rows, and
 * every .xml file, which holds one record, into a single list sorted by serial number.
 * ExportJobLogsToPDF groups that list by serial, ignoring case, and draws a header block followed
 * by a four-column table, starting new pages as rows fill up. GetRecordsCount only counts the log
 * files in the same directory. The static constructor installs a fallback font resolver before any
 * font is created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.IO;
using CsvHelper;
using PdfSharp.Drawing;
using PdfSharp.Drawing.Layout;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace LogUtils

{
    public class JobLogs : LogReport
    {
        /// <summary>
        /// A static constructor runs once, before the first static member of JobLogs is used, so
        /// the resolver is in place before ExportJobLogsToPDF constructs its XFont.
        /// </summary>
        static JobLogs()
        {
            // Used only where the platform has no font of the requested family (Linux has no Verdana).
            GlobalFontSettings.FallbackFontResolver = new PdfSharp.Snippets.Font.FailsafeFontResolver();
        }

        //Get current records 
        private static List<LogReport> GetCurrentRecords(string LogReportsDir)
        {
            // Records from both formats go into one list. A missing directory yields an empty list
            // rather than an error, while any read or parse failure reaches the caller.
            List<LogReport> dataList = new List<LogReport>();
            try
            {
                if (Directory.Exists(LogReportsDir))
                {
                    DirectoryInfo directoryInfo = new DirectoryInfo(LogReportsDir);
                    // Extension matching ignores case, so a file ending in .CSV is read too; files
                    // with other extensions in the directory are skipped.
                    IEnumerable<FileInfo> files = directoryInfo.EnumerateFiles().Where(x => x.Extension.Equals(".csv", StringComparison.CurrentCultureIgnoreCase));

                    // CSV DESERIALIZATION
                    foreach (FileInfo file in files) //Read CSV file
                    {
                        using (StreamReader reader = new StreamReader(file.FullName))
                        {
                            // The third argument is leaveOpen set to false, so disposing the
                            // CsvReader also closes the StreamReader it wraps.
                            using (CsvReader csvReader = new CsvReader(reader, CultureInfo.InvariantCulture, false))
                            {
                                // The first Read loads the header row and ReadHeader stores it, so
                                // GetRecord maps columns to LogReport properties by header name;
                                // each later Read moves to one data row.
                                csvReader.Read();
                                csvReader.ReadHeader();
                                while (csvReader.Read())  //Convert to Job data object while reading CSV
                                {
                                    LogReport record = csvReader.GetRecord<LogReport>();
                                    dataList.Add(record);  //Add Job data object to Job data list
                                }
                            }
                        }
                    }

                    // XML DESERIALIZATION
                    foreach (FileInfo file in directoryInfo.EnumerateFiles().Where(x => x.Extension.Equals(".xml", StringComparison.CurrentCultureIgnoreCase)))
                    {
                        LogReport record;
                        // Each XML file is deserialized into a single record through the out
                        // parameter.
                        Utils.XMLDeserializeFromFile<LogReport>(out record, file.FullName);
                        dataList.Add(record);  //Add Job data object to Job data list
                    }
                }
                else
                {
                    dataList = new List<LogReport>();
                }
            }
            catch (Exception)
            {
                // A log that cannot be read fails the export rather than leaving it out.
                throw;
            }

            // OrderBy is stable, so records with equal serials keep their read order, CSV rows
            // first and then XML files, and that is the order in which they are drawn in each
            // device's section.
            return dataList.OrderBy(x => x.SerialNumber).ToList();
        }

        //Function returns the number of all job records 
        public static int GetRecordsCount()
        {
            // Counts files, not rows, so a CSV holding several data rows adds one, the same as a
            // single XML file. A missing directory or any exception while listing it gives 0.
            int rowcnt = 0;
            try
            {
                if (Directory.Exists(Defines.DIRECTORY_OUTPUT)) //Read CSV file from directory
                {
                    DirectoryInfo directoryInfo = new DirectoryInfo(Defines.DIRECTORY_OUTPUT);
                    var csvFiles = directoryInfo.EnumerateFiles().Where(x => x.Extension.Equals(".csv", StringComparison.CurrentCultureIgnoreCase));
                    var xmlFiles = directoryInfo.EnumerateFiles().Where(x => x.Extension.Equals(".xml", StringComparison.CurrentCultureIgnoreCase));
                    rowcnt = csvFiles.Count() + xmlFiles.Count();
                }
            }
            catch (Exception) { return 0; }

            return rowcnt;
        }


        // Function saves pdf file to client storage
        public static bool ExportJobLogsToPDF(string saveFile)
        {
            try
            {
                // Any exception from reading, drawing or saving is caught below and turned into
                // false, so callers learn only success or failure.
                List<LogReport> totalReports = GetCurrentRecords(Defines.DIRECTORY_OUTPUT);

                // Distinct ignores case with the current culture, so serials such as ab1 and AB1
                // produce one section; the first spelling met in the sorted list is the one
                // printed in the header.
                IEnumerable<string> distinctDevices = totalReports.Select(x => x.SerialNumber).Distinct(StringComparer.CurrentCultureIgnoreCase);

                // Row index at which the next page starts. It begins at 51 and is raised to
                // rowsPerPage once a continuation page fills; see the trace at the page-break
                // check below.
                int pageDividerIndex = 51;
                int rowsPerPage = 55;
                PdfDocument document = new PdfDocument();
                // Each device starts on a fresh page with its own graphics object, coordinates and
                // row counters.
                foreach (string device in distinctDevices)
                {
                    PdfPage page = document.AddPage();
                    page.Height = 842;  //同Size.A4.Height
                    page.Width = 590;
                    // graph is replaced whenever a new page is added, so all drawing below goes to
                    // the latest page of the current device.
                    XGraphics graph = XGraphics.FromPdfPage(page);
                    XStringFormat format = new XStringFormat();
                    format.LineAlignment = XLineAlignment.Center;
                    format.Alignment = XStringAlignment.Near;

                    XTextFormatter tf = new XTextFormatter(graph);

                    XFont font = new XFont("Verdana", 7, XFontStyleEx.Regular);
                    XPen pen = new XPen(XColors.Black, 0.7);
                    XBrush brush = XBrushes.Black;

                    // Top-left corner of the drawing; row n of a page is drawn at y + rowHeight *
                    // n, so row 5 sits at 30 + 75 = 105.
                    int x = 70;
                    int y = 30;

                    int columnWidth = 100;
                    int valueColumnWidth = 150;
                    // Integer arithmetic gives 150 * 3 / 5 = 90. The table columns are 90, 90, 180
                    // and 90 wide, starting at x = 70, so the table spans from 70 to 520.
                    int tableColumnWidth = valueColumnWidth * 3 / 5;
                    int rowHeight = 15;
                    int textPadding = 2;
                    // rowcounter is the next free row on the current page. pagecounter counts the
                    // records drawn for this device and is 0 only for the first record, which also
                    // draws the header.
                    int rowcounter = 0;
                    int pagecounter = 0;
                    bool ismultiplePages = false;
                    foreach (LogReport report in totalReports)
                    {
                        // Case-insensitive here as in Distinct above, so serials that differ only
                        // in case share one section.
                        if (string.Equals(report.SerialNumber, device, StringComparison.CurrentCultureIgnoreCase))
                        {
                            // The first record of a device draws the three-row info block in rows
                            // 0 to 2, leaves row 3 empty, draws the table header in row 4 and the
                            // record itself in row 5, then sets rowcounter to 6.
                            if (pagecounter == 0)
                            {
                                graph.DrawRectangle(pen, x, y, columnWidth, rowHeight);  //左上
                                graph.DrawString("Device Serial Number", font, brush, new XRect(x + (textPadding), y, columnWidth, rowHeight), format);
                                graph.DrawRectangle(pen, x + columnWidth, y, valueColumnWidth, rowHeight); //右上
                                graph.DrawString(device, font, brush, new XRect(x + (textPadding) + columnWidth, y, columnWidth, rowHeight), format);

                                graph.DrawRectangle(pen, x, y + rowHeight, columnWidth, rowHeight);  //左下
                                graph.DrawString("Model Name", font, brush, new XRect(x + (textPadding), y + rowHeight, columnWidth, rowHeight), format);
                                graph.DrawRectangle(pen, x + columnWidth, y + rowHeight, valueColumnWidth, rowHeight); //右下
                                // Model name and host name are taken from the first record of the
                                // device; values from its later records do not appear in the
                                // header.
                                graph.DrawString(report.DeviceType, font, brush, new XRect(x + (textPadding) + columnWidth, y + rowHeight, columnWidth, rowHeight), format);

                                graph.DrawRectangle(pen, x, y + rowHeight * 2, columnWidth, rowHeight);  //左下
                                graph.DrawString("Host Name", font, brush, new XRect(x + (textPadding), y + rowHeight * 2, columnWidth, rowHeight), format);
                                graph.DrawRectangle(pen, x + columnWidth, y + rowHeight * 2, valueColumnWidth, rowHeight); //右下
                                graph.DrawString(report.Hostname, font, brush, new XRect(x + (textPadding) + columnWidth, y + rowHeight * 2, columnWidth, rowHeight), format);

                                // format is shared by every DrawString of this device, so Center
                                // applies only to the table header and must be set back to Near
                                // before the data cells and all later rows.
                                format.Alignment = XStringAlignment.Center;
                                graph.DrawRectangle(pen, x, y + rowHeight * 4, tableColumnWidth, rowHeight);
                                graph.DrawString("Job Type", font, brush, new XRect(x + (textPadding), y + rowHeight * 4, tableColumnWidth, rowHeight), format);
                                graph.DrawRectangle(pen, x + tableColumnWidth, y + rowHeight * 4, tableColumnWidth, rowHeight);
                                graph.DrawString("Store Time", font, brush, new XRect(x + (textPadding) + tableColumnWidth, y + rowHeight * 4, tableColumnWidth, rowHeight), format);
                                graph.DrawRectangle(pen, x + tableColumnWidth * 2, y + rowHeight * 4, tableColumnWidth * 2, rowHeight);
                                graph.DrawString("Filename", font, brush, new XRect(x + (textPadding) + tableColumnWidth * 2, y + rowHeight * 4, tableColumnWidth * 2, rowHeight), format);
                                graph.DrawRectangle(pen, x + tableColumnWidth * 4, y + rowHeight * 4, tableColumnWidth, rowHeight);
                                graph.DrawString("Page Number", font, brush, new XRect(x + (textPadding) + tableColumnWidth * 4, y + rowHeight * 4, tableColumnWidth, rowHeight), format);

                                format.Alignment = XStringAlignment.Near;
                                graph.DrawRectangle(pen, x, y + rowHeight * 5, tableColumnWidth, rowHeight);
                                graph.DrawString(report.LogType, font, brush, new XRect(x + (textPadding), y + rowHeight * 5, tableColumnWidth, rowHeight), format);
                                graph.DrawRectangle(pen, x + tableColumnWidth, y + rowHeight * 5, tableColumnWidth, rowHeight);
                                graph.DrawString(report.StoreTime, font, brush, new XRect(x + (textPadding) + tableColumnWidth, y + rowHeight * 5, tableColumnWidth, rowHeight), format);
                                graph.DrawRectangle(pen, x + tableColumnWidth * 2, y + rowHeight * 5, tableColumnWidth * 2, rowHeight);
                                graph.DrawString(report.FileName, font, brush, new XRect(x + (textPadding) + tableColumnWidth * 2, y + rowHeight * 5, tableColumnWidth * 2, rowHeight), format);
                                graph.DrawRectangle(pen, x + tableColumnWidth * 4, y + rowHeight * 5, tableColumnWidth, rowHeight);
                                graph.DrawString(report.PageNumber.ToString(), font, brush, new XRect(x + (textPadding) + tableColumnWidth * 4, y + rowHeight * 5, tableColumnWidth, rowHeight), format);
                                rowcounter = 6;
                            }
                            else
                            {
                                // Trace: the first record takes row 5 and later ones take rows 6
                                // to 50. At rowcounter 51 a new page starts at row 0 with
                                // ismultiplePages set. On that page rows 0 to 54 fill, and at 55
                                // this check raises pageDividerIndex to 55, so the break below
                                // fires and each further page also holds 55 rows. The first page
                                // therefore carries 46 records.
                                if ((rowcounter == rowsPerPage) && ismultiplePages)
                                {
                                    pageDividerIndex = rowsPerPage;
                                    ismultiplePages = false;
                                }
                                if (rowcounter == pageDividerIndex)
                                {
                                    // A continuation page repeats neither the device block nor the
                                    // table header; its rows start at the top, at y = 30.
                                    PdfPage newpage = document.AddPage();
                                    newpage.Height = 842;  //同Size.A4.Height
                                    newpage.Width = 590;
                                    graph = XGraphics.FromPdfPage(newpage);
                                    rowcounter = 0;
                                    ismultiplePages = true;
                                }
                                graph.DrawRectangle(pen, x, y + rowHeight * rowcounter, tableColumnWidth, rowHeight);
                                graph.DrawString(report.LogType, font, brush, new XRect(x + textPadding, y + rowHeight * rowcounter, tableColumnWidth, rowHeight), format);
                                graph.DrawRectangle(pen, x + tableColumnWidth, y + rowHeight * rowcounter, tableColumnWidth, rowHeight);
                                graph.DrawString(report.StoreTime, font, brush, new XRect(x + (textPadding) + tableColumnWidth, y + rowHeight * rowcounter, tableColumnWidth, rowHeight), format);
                                graph.DrawRectangle(pen, x + tableColumnWidth * 2, y + rowHeight * rowcounter, tableColumnWidth * 2, rowHeight);
                                graph.DrawString(report.FileName, font, brush, new XRect(x + (textPadding) + tableColumnWidth * 2, y + rowHeight * rowcounter, tableColumnWidth * 2, rowHeight), format);
                                graph.DrawRectangle(pen, x + tableColumnWidth * 4, y + rowHeight * rowcounter, tableColumnWidth, rowHeight);
                                graph.DrawString(report.PageNumber.ToString(), font, brush, new XRect(x + (textPadding) + tableColumnWidth * 4, y + rowHeight * rowcounter, tableColumnWidth, rowHeight), format);
                                rowcounter++;
                            }
                            pagecounter++;
                        }
                    }
                }
                // No file is written before this call, after all devices have been drawn.
                document.Save(saveFile);
                return true;
            }
            catch (Exception)
            {
                // Failure is reported only as false; the exception itself is discarded.
                return false;
            }
        }
    }
}
