/*
 * Sends a device counter export file to a network share and then deletes the local copy.
 * ScheduledSending reads the device status through either the USB or the network controller. When
 * the device is online it gathers print and scan counts, exports them as CSV or XML, and passes
 * the file to SendingFunction. SendingFunction builds the share path from the saved server
 * settings and connects through the mpr.dll WNet calls. It copies and deletes the file, then does
 * the same for an event log file. The controller fields set in ScheduledSending must be set before
 * GetDeviceCounters reads them, and the WMI helpers look up local shares by name or by path.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Management;
using System.Windows.Forms;
using System.Collections;
using System.Xml.Serialization;
using System.Security.AccessControl;
using System.Diagnostics;
using Jalrovik.CounterFileSending.ValueObjects;
using Jalrovik.CoreServices.Services.Configuration;
using Jalrovik.Device.Controller.DeviceController;
using Jalrovik.CounterTool.Controller;
using Jalrovik.CounterFileSending.Controller;
using Jalrovik.CoreServices.Common;
using System.Resources;
using Jalrovik.CoreServices.Common.Localization;
using System.Runtime.InteropServices;
using System.Text;


namespace Jalrovik.CounterFileSending.Controller
{
    public enum SendResult
    {
        Success,
        PartialSuccess,
        NotSettingFilePath,
        NotExistingLogFile,
        Error,
        ServiceStopped
    }


    /// <summary>
    /// Public operations for checking a share login and sending a file by hand; SendFileController
    /// implements them.
    /// </summary>
    internal interface ISendFileController
    {
        bool TestConnection(string uri, string username, string password);
        bool CancelConnection(string uri);
        bool ManualSending(string fileName);
        string GetShareName(string uri);
    }

    public class SendFileController : ISendFileController
    {
        /// <summary>
        /// One static logger shared by every instance, fetched by the name "cntrMntr.log".
        /// </summary>
        internal static log4net.ILog logger = LogManager.GetLogger("cntrMntr.log");
        /// <summary>
        /// Static, so the last uri given to the uri constructor is shared by all instances;
        /// SendingFunction declares a local of the same name that hides this field.
        /// </summary>
        private static string networkUri;
        private string fileName;
        private USBDeviceController deviceController;
        private NetworkDeviceController networkDeviceController;
        /// <summary>
        /// Static and assigned only by the parameterless constructor; ScheduledSending reads it to
        /// recognise the offline status text, so at least one parameterless construction must
        /// happen first.
        /// </summary>
        public static ResourceManager resmgr;
        /// <summary>
        /// printCount and scanCount are filled by GetDeviceCounters; when no scan count is read,
        /// scanCount keeps its earlier value, starting at zero.
        /// </summary>
        int printCount;
        int scanCount;
        private static System.Collections.ArrayList filesToBeDeleted = new System.Collections.ArrayList();
        /// <summary>
        /// ScheduledSending appends the counts to this list on each call and then hands it to the
        /// exporter.
        /// </summary>
        private List<string> deviceCounters = new List<string>();
        private static int filesToBeCopied = 0;
        private static int totalFile = 0;
        private static int notDeleted = 0;

        /// <summary>
        /// Mirrors the Win32 NETRESOURCE layout; sequential layout and wide-string marshalling keep
        /// the fields in declared order, to match the Unicode WNetAddConnection2 entry point.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct NETRESOURCE
        {
            public int dwScope;
            public int dwType;
            public int dwDisplayType;
            public int dwUsage;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpLocalName;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpRemoteName;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpComment;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpProvider;
        }
        [DllImport("mpr.dll", EntryPoint = "WNetAddConnection2", CharSet = CharSet.Unicode)]
        private static extern int WNetAddConnection2(ref NETRESOURCE lpNetResource, string lpPassword, string lpUsername, int dwFlags);
        /// <summary>
        /// The third argument (fForce) is passed as 0 by DisconnectFromShare, so the connection is
        /// not forced closed.
        /// </summary>
        [DllImport("mpr.dll", EntryPoint = "WNetCancelConnection2")]
        private static extern int WNetCancelConnection2(string lpName, int dwFlags, int fForce);
        [DllImport("mpr.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int WNetGetConnection([MarshalAs(UnmanagedType.LPTStr)] string localName, [MarshalAs(UnmanagedType.LPTStr)] StringBuilder remoteName, ref int length);

        /// <summary>
        /// Marks the remote name in NETRESOURCE as a disk share.
        /// </summary>
        private const int RESOURCETYPE_DISK = 0x00000001;
        private const int CONNECT_UPDATE_PROFILE = 0x00000001;
        /// <summary>
        /// The folder that DeleteEventLog scans for the named event log file.
        /// </summary>
        private const string SOURCE_FOLDER = "C:\\Logs\\LogService\\";

        // These are the actual Error codes
        private const int NO_ERROR = 0;
        private const int ERROR_ACCESS_DENIED = 5;
        private const int ERROR_ALREADY_ASSIGNED = 85;
        private const int ERROR_BAD_DEVICE = 1200;
        private const int ERROR_BAD_NET_NAME = 67;
        private const int ERROR_BAD_PROVIDER = 1204;
        private const int ERROR_CANCELLED = 1223;
        private const int ERROR_EXTENDED_ERROR = 1208;
        private const int ERROR_INVALID_ADDRESS = 487;
        private const int ERROR_INVALID_PARAMETER = 87;
        private const int ERROR_INVALID_PASSWORD = 1216;
        private const int ERROR_MORE_DATA = 234;
        private const int ERROR_NO_MORE_ITEMS = 259;
        private const int ERROR_NO_NET_OR_BAD_PATH = 1203;
        private const int ERROR_NO_NETWORK = 1222;
        private const int ERROR_SESSION_CREDENTIAL_CONFLICT = 1219;
        private const int ERROR_BAD_PROFILE = 1206;
        private const int ERROR_CANNOT_OPEN_PROFILE = 1205;
        private const int ERROR_DEVICE_IN_USE = 2404;
        private const int ERROR_NOT_CONNECTED = 2250;
        private const int ERROR_OPEN_FILES = 2401;
        private const int SEND_NO_ERROR = 0;
        private const int SEND_EMPTY_FILES = 1;
        private const int SEND_ERROR = 2;

        public SendFileController()
        {
            resmgr = CommonStringResourceManager.StringResourceManager;
        }

        /// <summary>
        /// Sets only the static networkUri; resmgr stays as an earlier instance left it.
        /// </summary>
        public SendFileController(String uri)
        {
            networkUri = uri;
        }

        /// <summary>
        /// Fills in only the type and the remote name, with no local drive letter, so the
        /// connection is deviceless; flags 0 keeps it out of the user profile. It returns true only
        /// for NO_ERROR, and any other code gives false without logging the code.
        /// </summary>
        private static bool ConnectToShare(string uri, string username, string password)
        {
            NETRESOURCE nr = new NETRESOURCE
            {
                dwType = RESOURCETYPE_DISK,
                lpRemoteName = uri
            };

            int ret = WNetAddConnection2(ref nr, password, username, 0);
            if (ret == NO_ERROR)
            {
                return true;
            }
            else
            {
                return false;
            } 
        }

        /// <summary>
        /// Cancels the connection named by uri, without forcing; any nonzero return, for example
        /// when no such connection exists, yields false.
        /// </summary>
        private static bool DisconnectFromShare(string uri)
        {
            logger.Debug("SendFileController.DisconnectFromShare() method called");

            int ret = WNetCancelConnection2(uri, CONNECT_UPDATE_PROFILE, 0);
            if (ret == NO_ERROR)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The destination keeps only the file name, so "C:\\data\\c.csv" copied to "\\\\srv\\in"
        /// lands at "\\\\srv\\in\\c.csv" and overwrites any file there; exceptions go to the
        /// caller.
        /// </summary>
        private void CopyFiles(string uri, string fileName)
        {
            logger.Debug("SendFileController.CopyFiles() method called");

            System.IO.File.Copy(fileName, System.IO.Path.Combine(uri, System.IO.Path.GetFileName(fileName)), true);
        }

        /// <summary>
        /// Sets or clears the read-only attribute; DeleteFiles clears it so that File.Delete can
        /// remove a read-only file.
        /// </summary>
        internal void SetFileReadAccess(string FileName, bool SetReadOnly)
        {

            FileInfo fInfo = new FileInfo(FileName);
            fInfo.IsReadOnly = SetReadOnly;
        }

        /// <summary>
        /// Clears the read-only flag on the local fileName and deletes that file; exceptions go to
        /// the caller.
        /// </summary>
        private void DeleteFiles(string uri, string fileName)
        {

            string[] files = System.IO.Directory.GetFiles(FinalDefinition.COUNTERMONITOR_MYDOCUMENTS_PATH);
            SetFileReadAccess(fileName, false);
            System.IO.File.Delete(fileName);
        }

        /// <summary>
        /// Copies the file named eventlogfilename from SOURCE_FOLDER to the share and then deletes
        /// it; each step logs on failure, and a file whose copy failed is kept.
        /// </summary>
        private void DeleteEventLog( string uri, string eventlogfilename)
        {
            // Directory.GetFiles throws if SOURCE_FOLDER does not exist, and nothing in this
            // method catches that.
            string[] files = System.IO.Directory.GetFiles(SOURCE_FOLDER);
            if (files.Length > 0)
            {
                foreach (string file in files)
                {
                    // The name is matched exactly and with case, so "Events.log" does not match
                    // "events.log".
                    if (System.IO.Path.GetFileName(file).Equals(eventlogfilename))
                    {
                        try
                        {
                            System.IO.File.Copy(file, System.IO.Path.Combine(uri, System.IO.Path.GetFileName(file)), true);
                        }
                        catch (Exception ex)
                        {
                            logger.Debug("SendFileController.DeleteEventLog() copying file error : " + ex.StackTrace);
                            // Skipping ahead leaves the local file in place when its copy failed.
                            continue;
                        }

                        try
                        {
                            System.IO.File.Delete(System.IO.Path.Combine(SOURCE_FOLDER, System.IO.Path.GetFileName(file)));
                        }
                        catch (Exception ex)
                        {
                            logger.Debug("SendFileController.DeleteEventLog() deleting file error : " + ex.StackTrace);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// First drops any existing connection to uri, ignoring the result, so that the login is
        /// tried with the given credentials. After a good login it releases the connection again,
        /// so a true result leaves nothing open when that release succeeds. Any exception gives
        /// false.
        /// </summary>
        public bool TestConnection(string uri, string username, string password)
        {

            logger.Debug("SendFileController.TestConnection() method called");

            try
            {
                DisconnectFromShare(uri);
                if (ConnectToShare(uri, username, password))
                {
                    CancelConnection(uri);                    
                    return true;
                }
                return false;

            }
            catch (Exception e)
            {
                logger.Debug("SendFileController.TestConnection() error: " + e.StackTrace);
                return false;

            }

        }

        /// <summary>
        /// Directory.Exists returns false for a share path that cannot be reached. In that case
        /// false is returned and no disconnect is tried, so true means the path was visible and
        /// WNetCancelConnection2 succeeded.
        /// </summary>
        public bool CancelConnection(string uri)
        {
            try
            {
                logger.Debug("SendFileController.CancelConnection() method called");
                
                // check if connection exist
                if (!System.IO.Directory.Exists(uri))
                {
                    return false;
                }
                if (!DisconnectFromShare(uri))
                {
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                logger.Debug("SendFileController.CancelConnection() error: " + e.StackTrace);
                return false;

            }
        }

        /// <summary>
        /// Entry point for a send started by the user; it does the same work as SendingFunction.
        /// </summary>
        public bool ManualSending(String fileName)

        {
            logger.Debug("SendFileController.SendingFunction() method called");
            return SendingFunction(fileName);

        }

        /// <summary>
        /// Loads the server settings, connects to the share, then copies and removes the counter
        /// file and the event log file. It returns true once the counter file has been copied and
        /// deleted, even if the event log step fails. Every path releases the connection under the
        /// stored NetworkUri before returning.
        /// </summary>
        public bool SendingFunction(String fileName)

        {
            try
            {
                logger.Debug("SendFileController.SendingFunction() method called");

                CounterMonitorSettingsData counterMonitorSetting = new CounterMonitorSettingsData();
                ServerSettingsData serverSettingsData = new ServerSettingsData();
                string counterDataFilePath = FinalDefinition.APP_DATA + FinalDefinition.COUNTERMONITOR_SETTINGSDATA_FILENAME;
                // If loading fails, serverSettingsData stays a freshly built default, and the
                // share path is built from those defaults.
                if (DataController.LoadData(out counterMonitorSetting, counterDataFilePath))
                {
                    serverSettingsData = counterMonitorSetting.ServerSettings;
                }
                try
                {
                    CancelConnection(serverSettingsData.NetworkUri);
                    // For example, IPaddress "srv" and FolderPath "in\\sub" give
                    // "\\\\srv\\in\\sub".
                    string networkUri = @"\\" + serverSettingsData.IPaddress + @"\" + serverSettingsData.FolderPath;
                    // TestConnection releases its connection, so the copy connects again.
                    if (TestConnection(networkUri, serverSettingsData.Username, serverSettingsData.Password)
                        && ConnectToShare(networkUri, serverSettingsData.Username, serverSettingsData.Password))
                    {
                        // The copy comes before the delete, so when the copy throws, the local
                        // file stays and the outer catch returns false.
                        CopyFiles(networkUri, fileName);
                        DeleteFiles(networkUri, fileName);
                        string logeventsfile = "";

                        try
                        {
                            // Any failure in generating, copying or deleting the event log file is
                            // swallowed, so it does not change the true result.
                            logeventsfile = DataController.GenerateEventLogFile();
                            if (!string.IsNullOrEmpty(logeventsfile))
                            {
                                CopyFiles(networkUri, logeventsfile);
                                DeleteFiles(networkUri, logeventsfile);
                                // Once the event log file has been sent, the local log-events
                                // history data file is deleted as well.
                                DeleteFiles(networkUri, FinalDefinition.APP_DATA + FinalDefinition.COUNTERMONITOR_LOGEVENTSHISTORYDATA);
                            }
                        }
                        catch (Exception)
                        {

                        }
                        CancelConnection(serverSettingsData.NetworkUri);
                        return true;
                       
                    }
                    else
                    {
                        logger.Debug("SendFileController.SendingFunction() error");
                        CancelConnection(serverSettingsData.NetworkUri);
                        return false;

                    }

                }
                catch (Exception)
                {
                    CancelConnection(serverSettingsData.NetworkUri);
                    return false;
                    
                }

              
            }
            catch (Exception error)
            {
                logger.Debug("SendFileController.SendingFunction() error: " + error.StackTrace);
                return false;

            }
        }

        /// <summary>
        /// Asks the device for its status, and only when it is online builds and sends a counter
        /// export. The outcome is recorded as an automatic-send event. An offline device produces
        /// no event record.
        /// </summary>
        public void ScheduledSending()

        {
            logger.Debug("SendFileController.ScheduledSending() method called");
            string deviceStatus;
            

            bool isDeviceOnline = false;
            int counterFileFormat = 0;
            string fileToBeSent;
            bool result = false;

            try
            {

                // GetDeviceCounters reads whichever controller field is assigned here: the shared
                // USB controller, or a new network controller.
                if (ApplicationData.ConnectionMode == ApplicationData.Connection.USB)
                {
                    deviceController = MailSlotControllerData.UsbDeviceController;
                    deviceStatus = deviceController.GetDeviceStatus();
                }

                else
                {
                    networkDeviceController = new NetworkDeviceController();
                    deviceStatus = networkDeviceController.GetDeviceStatus(ApplicationData.DeviceIP);
                }

                // Offline is detected by comparing against the localized "status_offline" text;
                // every other status counts as online.
                if (deviceStatus == resmgr.GetString("status_offline"))
                {
                    isDeviceOnline = false;
                }
                else
                {
                    isDeviceOnline = true;
                }

                if (isDeviceOnline)
                {
                    //Reading settings file (containing preferences) to get the counter file format
                    if (DataController.CheckFileSettingsExist())
                    { 
                        CounterMonitorSettingsData counterMonitorSetting = new CounterMonitorSettingsData();
                        if (DataController.LoadData(out counterMonitorSetting, FinalDefinition.APP_DATA + FinalDefinition.COUNTERMONITOR_SETTINGSDATA_FILENAME))
                        {
                            counterFileFormat = (int)counterMonitorSetting.GeneralSettingsSchedulingValue.CounterFileFormat;
                        }
                    }

                    //Creating export file according to format
                    ExportController exporter = new ExportController("CSV");
                        
                    // counterFileFormat starts at 0, which is FileFormat.XML, so missing or
                    // unreadable settings give an XML export; only a stored CSV value (1) keeps
                    // the CSV exporter.
                    if ( counterFileFormat==(int)FileFormat.XML)
                    {
                        exporter = new ExportController("XML");
                    }

                    // Fills printCount and scanCount; when it returns false, the fields keep their
                    // earlier values and the export still goes ahead.
                    GetDeviceCounters();

                    // Printer models send only the print count, and other models send print then
                    // scan; GetDeviceCounters sets IsPrinterModel to false whenever it reads a
                    // scan count.
                    if (ApplicationData.IsPrinterModel)
                    {
                        deviceCounters.Add(printCount.ToString());
                    }
                    else
                    {
                        deviceCounters.Add(printCount.ToString());
                        deviceCounters.Add(scanCount.ToString());
                    }

                    try
                    {
                        fileToBeSent = exporter.StartExport(deviceCounters, false);
                        // SendingFunction catches its own errors and returns false, so this catch
                        // mainly covers StartExport.
                        result = SendingFunction(fileToBeSent);
                    }
                    catch (Exception error)
                    {
                        result = false;
                        logger.Debug("SendFileController.SendingFunction() error: " + error.StackTrace);
                    }

                    //LOG EVENTS FOR SENDING
                    if (result)
                    {
                        // The same event record is written for success and for failure, and only
                        // its Result string changes.
                        DataController.LogEventRecord(
                        new LogEvent()
                        {
                            DateAndTime = DataController.GetDate(),
                            Type = LogEvent.EventType.Send,
                            History = StringController.GetStringId("event_log_automatic_send"),
                            Result = StringController.GetStringId("event_log_success_result")
                        });

                    }
                    else
                    {
                        DataController.LogEventRecord(
                       new LogEvent()
                       {
                           DateAndTime = DataController.GetDate(),
                           Type = LogEvent.EventType.Send,
                           History = StringController.GetStringId("event_log_automatic_send"),
                           Result = StringController.GetStringId("event_log_error_result")
                       });
                    }

                }
            }
            catch (Exception error)
            {
                // Any exception before the send is recorded as a failed automatic send.
                logger.Debug("SendFileController.ScheduledSending() error: " + error.ToString());
                DataController.LogEventRecord(
                                new LogEvent()
                                {
                                    DateAndTime = DataController.GetDate(),
                                    Type = LogEvent.EventType.Send,
                                    History = StringController.GetStringId("event_log_automatic_send"),
                                    Result = StringController.GetStringId("event_log_error_result")
                                });
            }

            logger.Debug("SendFileController.ScheduledSending() method end");
        }

        /// <summary>
        /// Over USB, a negative print count returns false before the scan count is read. A null
        /// scan count returns false. An empty scan count keeps true and leaves IsPrinterModel
        /// unchanged. Any other text is parsed with int.Parse, so non-numeric text throws to the
        /// caller. Over the network, the device event is handled first and the print count is not
        /// range-checked.
        /// </summary>
        private Boolean GetDeviceCounters()
        {
            logger.Debug("GetDeviceCounters() Method CALLED");

            if (ApplicationData.ConnectionMode == ApplicationData.Connection.USB)
            {
                printCount = deviceController.GetPrintCount();
                if (printCount < 0)
                {
                    return false;
                }

                var strScanCount = deviceController.GetScanCount();

                if (strScanCount != "" && strScanCount != null)
                {
                    scanCount = int.Parse(strScanCount);
                    logger.Debug("CounterMainForm: ScanCount - " + scanCount);
                    ApplicationData.IsPrinterModel = false;
                }
                else if (strScanCount == null)
                {
                    logger.Debug("CounterMainForm: ScanCount Not Retrieved");
                    return false;

                }
            }
            else
            {
                networkDeviceController.HandleNewDeviceEvent();
                printCount = networkDeviceController.GetPrintCount();
                var strScanCount = networkDeviceController.GetScanCount();

                if (strScanCount != "")
                {
                    scanCount = int.Parse(strScanCount);
                    logger.Debug("CounterMainForm: ScanCount - " + scanCount);
                    ApplicationData.IsPrinterModel = false;
                }

            }

            return true;
        }


        /// <summary>
        /// Computed from the shared static list and counters, so it is the same for every instance.
        /// </summary>
        public int GetDeletedFilesCount()
        {
            return filesToBeDeleted.Count - notDeleted;
        }

        public int GetFilesToBeCopiedCount()
        {

            return totalFile;
        }

        public int GetNotDeletedFiles()
        {
            return notDeleted;
        }

        /// <summary>
        /// Lists the local Win32_Share entries through WMI and returns true on the first share
        /// whose name matches folderName exactly, with case. It returns false when no share matches
        /// or when the query fails. The finally block disposes both WMI objects on every path.
        /// </summary>
        public  bool CheckFolder(string folderName)
        {
            logger.Debug("SendFileController.CheckFolder() method called");

            ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from win32_share");
            ManagementClass managClass = new ManagementClass("Win32_Share");
            try
            {
                using (ManagementObjectCollection shares = searcher.Get())
                {
                    foreach (ManagementObject obj in shares)
                    {
                        var sharename = obj.GetPropertyValue("Name").ToString();
                        if (folderName.Equals(sharename))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            catch (Exception error)
            {
                logger.Debug("SendFileController.CheckFolder() error: " + error.StackTrace);
                return false;
            }
            finally
            {
                searcher.Dispose();
                managClass.Dispose();
            }
            
        }

        /// <summary>
        /// Maps a local folder path to the name of the share that exposes it. It connects to
        /// root\\cimv2 and compares each share's Path without regard to case. It returns null when
        /// no share matches or when any error occurs.
        /// </summary>
        public String GetShareName(String sFolderPath)
        {
            logger.Debug("SendFileController.GetShareName() method called");
            try
            {


                ManagementScope oManagementScope = new ManagementScope(@"root\cimv2");
                oManagementScope.Connect();

                ObjectQuery oObjectQuery = new ObjectQuery("SELECT * FROM Win32_Share");
                ManagementObjectSearcher oManagementObjectSearcher = new ManagementObjectSearcher(oManagementScope, oObjectQuery);
                foreach (ManagementObject obj in oManagementObjectSearcher.Get())
                {
                    // Both sides are upper-cased, so "c:\\Data" matches a share whose Path is
                    // "C:\\DATA".
                    if (obj.Properties["Path"].Value.ToString().ToUpper() == sFolderPath.ToUpper())
                    {
                        return (string)obj.Properties["Name"].Value;
                    }
                }
                return null;
            }
            catch (Exception e)
            {
                logger.Debug("SendFileController.GetShareName() error: " + e.StackTrace);
                return null;
            }
        }
    }
}
