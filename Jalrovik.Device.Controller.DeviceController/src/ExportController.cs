/*
 * Writes a snapshot of the device's counters to a CSV or XML file. The first StartExport overload
 * builds a timestamped path under a fixed documents folder and picks the writer from the type
 * string given to the constructor. The second asks the user for a path and picks the printer-only
 * or the full CSV layout. Each writer reports success as a bool, and the file is made read-only
 * only when that bool is true. The CSV writers separate fields with the current culture's list
 * separator, and the dialog-driven ones show a success or error box mirrored for right-to-left UI
 * cultures.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using log4net;
using Jalrovik.CoreServices.Common;
using Jalrovik.CoreServices.Common.Localization;
using Jalrovik.CoreServices.Services.Configuration;


namespace Jalrovik.Device.Controller.DeviceController
{
	/// <summary>
	/// Export Controller class.
	/// </summary>
	public class ExportController
	{
		/// <summary>
		/// The logger 
		/// </summary>
        internal static ILog logger = LogManager.GetLogger("cntrMntr.log");

		/// <summary>
		/// The res manager
		/// </summary>
		readonly ResourceManager resmgr;


        /// <summary>
        /// The type(CSV/XML)
        /// </summary>
        private string type;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportController"/> class.
        /// </summary>
        public ExportController(string type)
		{
			// The shared string resource manager supplies every localized heading, dialog filter
			// and message text used below.
			resmgr = CommonStringResourceManager.StringResourceManager;
            // StartExport lower-cases this value before comparing it, so a null type throws there;
            // any value other than csv or xml writes nothing.
            this.type = type;
		}
        /// <summary>
        /// Starts the export.
        /// </summary>
        /// <param name="deviceCounters">The device counters.</param>
        /// <param name="displayMessage">if set to <c>true</c> [display message].</param>
        /// <returns></returns>
        public string StartExport(List<string> deviceCounters, bool displayMessage)
        { 
            // Stays empty when type matches neither branch, so an empty return means no export was
            // attempted.
            string filePath = string.Empty;
            // Creating the folder first keeps the StreamWriter in the writers from failing on a
            // missing directory; CreateDirectory also creates any missing parent folders.
            if (!Directory.Exists(FinalDefinition.COUNTERMONITOR_MYDOCUMENTS_PATH))
            {
                Directory.CreateDirectory(FinalDefinition.COUNTERMONITOR_MYDOCUMENTS_PATH);
            }
            // ToLower makes "CSV", "Csv" and "csv" all select this branch.
            if (type.ToLower().Equals("csv"))
            {
                // The timestamp is fourteen digits, from year down to second. Two exports in the
                // same second get the same path, which the first has already made read-only, so
                // the second open fails and the writer returns false.
                string timeString = DateTime.Now.ToString("yyyyMMddHHmmss");
                // The folder constant is joined directly to "CM_", so it must end with a path
                // separator. For serial ABC12 the name is CM_ABC12_ followed by the timestamp and
                // ".csv".
                filePath = FinalDefinition.COUNTERMONITOR_MYDOCUMENTS_PATH + "CM_" 
                    + ApplicationData.SerialNumber + "_" + timeString + ".csv";
                // Read-only is set only after a successful write.
                if (ExportToCSV(filePath, deviceCounters,displayMessage))
                {
                    SetFileReadAccess(filePath, true);
                }
            }

            // A separate if rather than else, but both tests read the same string, so at most one
            // branch runs.
            if (type.ToLower().Equals("xml"))
            {
                string timeString = DateTime.Now.ToString("yyyyMMddHHmmss");
                filePath = FinalDefinition.COUNTERMONITOR_MYDOCUMENTS_PATH 
                    + "CM_" + ApplicationData.SerialNumber + "_" + timeString + ".xml";
                // As with CSV, read-only is set only after a successful write.
                if (ExportToXML(filePath, deviceCounters, displayMessage))
                {
                    SetFileReadAccess(filePath, true);
                }
            }

            // The path is returned even when the write failed, because it is assigned before the
            // writer runs.
            return filePath;
        }

		/// <summary>
		/// Starts the export.
		/// </summary>
		public void StartExport(ArrayList printCounters, ArrayList scanCounters, ArrayList totalPrintedCounters, 
            ArrayList funcBasePrintCount_PRT)
		{
			string user = WindowsIdentity.GetCurrent().Name;
			using (SaveFileDialog sfd = new SaveFileDialog())
			{
				// The filter takes the form "label|pattern", with the label localized and the
				// pattern fixed to *.csv.
				sfd.Filter = resmgr.GetString("csv_file_filter") + "|*.csv";
				sfd.DefaultExt = ".csv";
				sfd.Title = resmgr.GetString("export_to_file");
				// Puts the process's current directory back after the dialog closes, so later
				// relative paths are unaffected by the user's browsing.
				sfd.RestoreDirectory = true;
				// On Cancel nothing is written and no message is shown.
				if (sfd.ShowDialog() == DialogResult.OK)
				{
                    // Printer models use only funcBasePrintCount_PRT; the other three lists are
                    // used only for non-printer models.
                    if (ApplicationData.IsPrinterModel)
                    {
                        if (ExportToCSV_PRT(sfd.FileName, funcBasePrintCount_PRT))
                        {
                            SetFileReadAccess(sfd.FileName, true);
                        }
                    }
                    else
                    {
                        if (ExportToCSV(sfd.FileName, printCounters, scanCounters, totalPrintedCounters))
                        {
                            SetFileReadAccess(sfd.FileName, true);
                        }
                    }
				}
			}
		}
        /// <summary>
		/// Exports to CSV.
		/// </summary>
		/// <param name="sFullPath">The s full path.</param>
		/// <returns></returns>
		internal bool ExportToCSV(string sFullPath, ArrayList printCounters, ArrayList scanCounters, ArrayList totalPrintedCounters)
		{
			logger.DebugFormat("ExportController.ExportToCSV: FileName {0}", sFullPath);
			// The separator depends on the culture, for example a comma in en-US and a semicolon
			// in many European cultures, so the same counters give different files on different
			// machines.
			string separator = Thread.CurrentThread.CurrentCulture.TextInfo.ListSeparator;
			string doubleQuote = "\"";

			StreamWriter sw = null;
			try
			{
				// false overwrites any existing file. Encoding.UTF8 writes a byte-order mark at
				// the start.
				sw = new StreamWriter(sFullPath, false, Encoding.UTF8);
				// Headings run model, serial, print group, scan group, date, which is the same
				// order the data row writes its lists. With fax support there are 13 headings,
				// without it 11. Nothing checks that the list sizes match these counts.
				List<string> heading = new List<string>();
				heading.Add(resmgr.GetString("model_name_row_title"));
				heading.Add(resmgr.GetString("serial_number_row_title"));
				heading.Add(resmgr.GetString("printer_printed_pages"));
				heading.Add(resmgr.GetString("copier_printed_pages"));
				if (ApplicationData.IsFAXSupported)
				{
					heading.Add(resmgr.GetString("fax_printed_pages"));
				}
				heading.Add(resmgr.GetString("total_printed_pages"));
                heading.Add(resmgr.GetString("total_printed_mono"));
                heading.Add(resmgr.GetString("total_printed_color"));
				heading.Add(resmgr.GetString("copier_scanned_pages"));
				if (ApplicationData.IsFAXSupported)
				{
					heading.Add(resmgr.GetString("fax_scanned_pages"));
				}
                heading.Add(resmgr.GetString("other_scanned_pages"));
				heading.Add(resmgr.GetString("total_scanned_pages"));
				heading.Add(resmgr.GetString("date_row_title"));
				// Headings are written unquoted, with a separator between them but not after the
				// last.
				for (int i = 0; i < heading.Count; i++)
				{
					sw.Write(heading[i]);
					if (i < heading.Count - 1)
					{
						sw.Write(separator);
					}
				}
				// Ends the heading row with the writer's line terminator, which is
				// Environment.NewLine unless changed.
				sw.Write(sw.NewLine);
				
				// Each data value is wrapped in double quotes exactly as it is; nothing inside the
				// value is altered.
				sw.Write(doubleQuote + ApplicationData.DeviceName + doubleQuote);
				sw.Write(separator);
				sw.Write(doubleQuote + ApplicationData.SerialNumber + doubleQuote);
				sw.Write(separator);
                // Every counter is followed by a separator, so the date written last needs none
                // before it and the row has no trailing separator.
                for (int i = 0; i < printCounters.Count; i++)
				{
					sw.Write(doubleQuote + printCounters[i] + doubleQuote);
					sw.Write(separator);
				}
				// Stops at Count - 1, so the last element is never written. With 4 entries,
				// indexes 0 to 2 are written; an empty list gives -1 and the loop does not run.
				for (int i = 0; i < totalPrintedCounters.Count - 1; i++)
				{
                    sw.Write(doubleQuote + totalPrintedCounters[i] + doubleQuote);
					sw.Write(separator);
				}
                for (int i = 0; i < scanCounters.Count; i++)
                {
                    sw.Write(doubleQuote + scanCounters[i] + doubleQuote);
                    sw.Write(separator);
                }

                // The date comes from GetDateNow, so its text format follows the current culture.
                sw.Write(doubleQuote + GetDateNow() + doubleQuote);
                //close the stream   
                sw.Close();

                // Reached only after Close has returned, so a flush failure during Close is
                // reported as an error instead.
                logger.Debug("ExportController.ExportToCSV(): Export success");
                // Right-to-left UI cultures get RtlReading and RightAlign so the text reads
                // correctly; both calls otherwise show the same message.
                if (Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft)
                {
                    MessageBox.Show(resmgr.GetString("export_to_file_success"), resmgr.GetString("counter_monitor"),
                        MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1,
                            MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign);
                }
                else
                {
                    MessageBox.Show(resmgr.GetString("export_to_file_success"), resmgr.GetString("counter_monitor"),
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

				// true makes the caller mark the file read-only.
				return true;
			}
			catch (Exception e)
			{
                // Any failure lands here, including one raised while showing the success box,
                // which is then followed by the error box.
                logger.Debug("ExportController.ExportToCSV() Exception was caught: ", e);
				// sw is null when the constructor itself threw. Closing releases the handle, but
				// the partly written file stays on disk.
				sw?.Close();
				if(Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft)
				{
					MessageBox.Show(resmgr.GetString("export_to_file_error"), resmgr.GetString("counter_monitor"),
					MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1,
					MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign);
				}
				else
				{
					MessageBox.Show(resmgr.GetString("export_to_file_error"), resmgr.GetString("counter_monitor"),
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				// false leaves the file writable.
				return false;
			}
		}
        /// <summary>
        /// Exports to CSV - PRT
        /// </summary>
        /// <param name="sFullPath">The s full path.</param>
        /// <returns></returns>
        internal bool ExportToCSV_PRT(string sFullPath, ArrayList funcBasePrintCount_PRT)
        {
            // Same layout and error handling as the full CSV export, but with six headings. The
            // data row lines up only when funcBasePrintCount_PRT holds three entries: 2 fixed
            // fields, 3 counters and 1 date.
            logger.DebugFormat("ExportController.ExportToCSV_PRT: FileName {0}", sFullPath);
            string separator = Thread.CurrentThread.CurrentCulture.TextInfo.ListSeparator;
            string doubleQuote = "\"";

            StreamWriter sw = null;
            try
            {
                sw = new StreamWriter(sFullPath, false, Encoding.UTF8);
                List<string> heading = new List<string>();
                heading.Add(resmgr.GetString("model_name_row_title"));
                heading.Add(resmgr.GetString("serial_number_row_title"));
                heading.Add(resmgr.GetString("total_printed_mono"));
                heading.Add(resmgr.GetString("total_printed_color"));
                heading.Add(resmgr.GetString("total_printed_pages"));
                heading.Add(resmgr.GetString("date_row_title"));
                for (int i = 0; i < heading.Count; i++)
                {
                    sw.Write(heading[i]);
                    if (i < heading.Count - 1)
                    {
                        sw.Write(separator);
                    }
                }
                sw.Write(sw.NewLine);

                sw.Write(doubleQuote + ApplicationData.DeviceName + doubleQuote);
                sw.Write(separator);
                sw.Write(doubleQuote + ApplicationData.SerialNumber + doubleQuote);
                sw.Write(separator);
                // Each entry is followed by a separator, and the date written last ends the row.
                for (int i = 0; i < funcBasePrintCount_PRT.Count; i++)
                {
                    sw.Write(doubleQuote + funcBasePrintCount_PRT[i] + doubleQuote);
                    sw.Write(separator);
                }
                
                sw.Write(doubleQuote + GetDateNow() + doubleQuote);
                //close the stream   
                sw.Close();

                logger.Debug("ExportController.ExportToCSV_PRT(): Export success");
                if (Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft)
                {
                    MessageBox.Show(resmgr.GetString("export_to_file_success"), resmgr.GetString("counter_monitor"),
                        MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1,
                            MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign);
                }
                else
                {
                    MessageBox.Show(resmgr.GetString("export_to_file_success"), resmgr.GetString("counter_monitor"),
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                return true;
            }
            catch (Exception e)
            {
                logger.Debug("ExportController.ExportToCSV_PRT() Exception was caught: ", e);
                // As in the full export, the partly written file is left in place and only the
                // handle is released.
                sw?.Close();
                if (Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft)
                {
                    MessageBox.Show(resmgr.GetString("export_to_file_error"), resmgr.GetString("counter_monitor"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1,
                    MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign);
                }
                else
                {
                    MessageBox.Show(resmgr.GetString("export_to_file_error"), resmgr.GetString("counter_monitor"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return false;
            }
        }
        /// <summary>
        /// Xmls the serialize to file.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="DataObject">The data object.</param>
        /// <param name="FileName">Name of the file.</param>
        /// <returns></returns>
        public static bool XMLSerializeToFile<T>(T DataObject, string FileName)
        {
            // StreamWriter(FileName) overwrites any existing file and writes UTF-8. XmlSerializer
            // needs a public type with a parameterless constructor, and otherwise throws, which
            // ends up in the catch.
            bool res = false;
            try
            {
                
                using (StreamWriter sw = new StreamWriter(FileName))
                {
                    // Create an XmlSerializer for the Types
                    XmlSerializer s = new XmlSerializer(typeof(T));
                    // Write the data object to the file
                    s.Serialize(sw, DataObject);
                }
                // Set only after the using block has disposed the writer, so a failure while
                // flushing also returns false.
                res = true;
            }
            catch (Exception)
            {
                // The exception is dropped without logging; callers see only false.
                return false;
            }
            return res;
        }
        /// <summary>
        /// Exports to XML.
        /// </summary>
        /// <param name="sFullPath">The s full path.</param>
        /// <param name="deviceCounters">The device counters.</param>
        /// <param name="displayMessage">if set to <c>true</c> [display message].</param>
        /// <returns></returns>
        internal bool ExportToXML(string sFullPath, List<string> deviceCounters, bool displayMessage)
        {
            try
            {
                // All steps sit inside the try, so a missing counter, an index past the list or a
                // non-numeric value makes int.Parse or the indexer throw, and the method returns
                // false.
                logger.DebugFormat("ExportController.ExportToXML: FileName {0}", sFullPath);
                // Non-printer models need at least two counters, from indexes 0 and 1; printer
                // models need one. Both use DriverName, whereas the dialog CSV export uses
                // DeviceName.
                if (!ApplicationData.IsPrinterModel)
                {
                    if (!XMLSerializeToFile(
                        new CounterInformation(ApplicationData.DriverName, ApplicationData.SerialNumber,
                                            int.Parse(deviceCounters[0]), int.Parse(deviceCounters[1]), GetDateNow()),
                        sFullPath))
                    {
                        return false;
                    }
                }
                else
                {
                    if (!XMLSerializeToFile(
                        new CounterPrinterInformation(ApplicationData.DriverName, ApplicationData.SerialNumber, 
                                            int.Parse(deviceCounters[0]), GetDateNow()), sFullPath))
                    {
                        return false;
                    }
                }
                // displayMessage only gates this debug line; no message box is shown either way.
                if(displayMessage)
                {
                    logger.Debug("ExportController.ExportToXML(): Export success");
                }
                               
                return true;
            }
            catch (Exception)
            {
                // Failures are not logged here.
                return false;
            }
        }

        /// <summary>
        /// Saves a new XML document to the given path.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public XmlDocument SaveDocument(string x, string path)
        {
            XmlDocument xmldoc = new XmlDocument();

            // The document is saved to path through a writer in that encoding, closed afterwards.
            using (StreamWriter sr = new StreamWriter(path, false, Encoding.GetEncoding("iso-8859-7")))
            {
                // false overwrites any existing file at path.
                xmldoc.Save(sr);
            }

            // Returns the same in-memory document that was saved.
            return xmldoc;
        }
        /// <summary>
        /// Exports to CSV - KB & FB - used for counter monitor CLI.
        /// </summary>
        /// <param name="sFullPath">The s full path.</param>
        /// <param name="deviceCounters">The device counters.</param>
        /// <returns></returns>
        internal bool ExportToCSV(string sFullPath, List<string> deviceCounters, bool displayMessage)
        {
            // CLI variant with no message boxes. Printer models get 4 headings (model, serial,
            // printer, date) and others get 5, so the data row lines up with the headings only
            // when deviceCounters has 1 or 2 entries respectively.
            logger.DebugFormat("ExportController.ExportToCSV: FileName {0}", sFullPath);
            string separator = Thread.CurrentThread.CurrentCulture.TextInfo.ListSeparator;
            string dquote = "\"";

            StreamWriter sw = null;
            try
            {
                sw = new StreamWriter(sFullPath, false, Encoding.UTF8);
                List<string> heading = new List<string>();
                heading.Add(resmgr.GetString("model_name_row_title"));
                heading.Add(resmgr.GetString("serial_number_row_title"));
                heading.Add(resmgr.GetString("printer_row_title"));
                if (!ApplicationData.IsPrinterModel)
                {
                    heading.Add(resmgr.GetString("scanner_row_title"));
                }
                heading.Add(resmgr.GetString("date_row_title"));
                for (int i = 0; i < heading.Count; i++)
                {
                    sw.Write(heading[i]);
                    if (i < heading.Count - 1)
                    {
                        sw.Write(separator);
                    }
                }
                sw.Write(sw.NewLine);

                // Uses DriverName, matching the XML export rather than the dialog CSV export.
                sw.Write(dquote + ApplicationData.DriverName + dquote);
                sw.Write(separator);
                sw.Write(dquote + ApplicationData.SerialNumber + dquote);
                sw.Write(separator);
                // Each counter is followed by a separator, and the date written last ends the row.
                for (int i = 0; i < deviceCounters.Count; i++)
                {
                    sw.Write(dquote + deviceCounters[i] + dquote);
                    sw.Write(separator);
                }            
                sw.Write(dquote + GetDateNow() + dquote);
                //close the stream   
                sw.Close();
                logger.Debug("ExportController.ExportToCSV(): Export success");
                
                return true;
            }
            catch (Exception e)
            {
                logger.Debug("ExportController.ExportToCSV() Exception was caught: ", e);
                sw?.Close();
                // false makes StartExport skip marking the file read-only, but it still returns
                // the path.
                return false;
            }
        }
        /// <summary>
        /// Sets the file read access.
        /// </summary>
        /// <param name="FileName">Name of the file.</param>
        /// <param name="SetReadOnly">if set to <c>true</c> [set read only].</param>
        internal void SetFileReadAccess(string FileName, bool SetReadOnly)
        {
            // The IsReadOnly setter sets or clears the file's ReadOnly attribute. It is not
            // wrapped in a try, so a missing file throws to StartExport's caller. Callers reach
            // here only after a successful write.
            FileInfo fInfo = new FileInfo(FileName);
            fInfo.IsReadOnly = SetReadOnly;
        }


        /// <summary>
        /// Adds the directory security.
        /// </summary>
        /// <param name="FileName">Name of the file.</param>
        /// <param name="Account">The account.</param>
        /// <param name="Rights">The rights.</param>
        /// <param name="ControlType">Type of the control.</param>
        public static void AddDirectorySecurity(String FileName, String Account, FileSystemRights Rights, AccessControlType ControlType)
        {
            // Create a new DirectoryInfo object.
            DirectoryInfo dInfo = new DirectoryInfo(FileName);

            // Get a DirectorySecurity object that represents the 
            // current security settings.
            DirectorySecurity dSecurity = dInfo.GetAccessControl();

            // Add the FileSystemAccessRule to the security settings. 
            dSecurity.AddAccessRule(new FileSystemAccessRule(Account,
                                                            Rights,
                                                            InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                                                            PropagationFlags.None,
                                                            ControlType));

            // Set the new access settings.
            dInfo.SetAccessControl(dSecurity);

        }

        /// <summary>
        /// DateTime.Now.ToString() uses the current culture's general date and time format, so the
        /// date text in exported files varies by culture.
        /// </summary>
        internal string GetDateNow()
        {
            return DateTime.Now.ToString();
        }
	}
}
