/*
 * Talks to a USB-attached device through a mailslot controller: it sends PJL requests and reads
 * back the parsed reply. Each single-value getter follows the same order. It clears the previous
 * response, hands the command to RunMailslotClientGetter and checks ClientMailSlotIsAvailable. It
 * then runs PopulateClientToolMailSlotResponse on a worker thread, joins it, accepts
 * DeviceResponseValue[0] only if the raw response text echoes the requested object, and clears
 * again. GetDeviceStatus wraps this sequence in retry loops and maps the returned code to a
 * localized status string, while the function counters are delegated to the mailslot variants of
 * the counter classes. Per-request state lives in isStatus and in the shared mailslot controller,
 * so each response is cleared before the next request is sent.
 */
namespace Jalrovik.Device.Controller.DeviceController
{
    using log4net;
    using System;
    using System.Collections;
    using System.Globalization;
    using System.Resources;
    using System.Security.Cryptography;
    using System.Threading;
    using System.Windows.Forms;

    public class USBDeviceController
    {
        /// <summary>
        /// Static log4net logger shared by all instances.
        /// </summary>
        internal static ILog logger = LogManager.GetLogger("cntrMntr.log");

        MailSlotController mailSlotController;
        /// <summary>
        /// Supplies the localized status texts and message-box strings.
        /// </summary>
        private readonly ResourceManager resmgr;

        /// <summary>
        /// Reads the function-based printed counters over the mailslot.
        /// </summary>
        FuncBasePrintedFullPageCountOp_MS fullPrintCountOp;
        FuncBasePrintedFullPageCountOp funcBasePrintedCount;

        /// <summary>
        /// Passed as the worker thread argument: true for the status request, false for object
        /// reads.
        /// </summary>
        private bool isStatus;
        /// <summary>
        /// Separator removed from hex replies before decoding.
        /// </summary>
        private const string DASH = "-";

        public USBDeviceController()
        {
            resmgr = Jalrovik.CoreServices.Common.Localization.CommonStringResourceManager.StringResourceManager;

            mailSlotController = new MailSlotController();
            fullPrintCountOp = new FuncBasePrintedFullPageCountOp_MS();
            funcBasePrintedCount = new FuncBasePrintedFullPageCountOp();

            // Called once per instance, before any request is sent.
            mailSlotController.InitCounterToolMailslotServer();
        }

        public string GetDeviceStatus()
        {
            logger.Info("USBDeviceController.GetDeviceStatus() Method Called");
            int curRetry = 0;
            bool isRetVal = false;
            bool isRetrieved = false;
            string deviceStatus = "";

            isStatus = true;

            // Availability is reset so that the loops below run until a request finds the mailslot
            // available.
            mailSlotController.ClientMailSlotIsAvailable = false;

            int loopAttempts = 0;
            // The outer loop ends when the mailslot is available, when isRetVal is set, or after
            // 500 passes.
            while (!isRetVal && !mailSlotController.ClientMailSlotIsAvailable)
            {
                loopAttempts++;

                int attempt = 0;
                // Up to two tries per outer pass. attempt counts only unretrieved replies, and
                // once isRetrieved is true this loop no longer runs on later outer passes.
                while (!isRetrieved && attempt < 2)
                {
                    mailSlotController.ClearDeviceResponse();
                    mailSlotController.RunMailslotClientGetter("@PJL INFO STATUS");
                    // Now, while the client tries to send data across the mailslot,
                    // the server needs to be looking for new data. So, we need to
                    // kick off a thread for receiving the data
                    if (mailSlotController.ClientMailSlotIsAvailable)
                    {
                        logger.Error("MAILSLOT Available: Retries --- " + curRetry.ToString());
                        isRetVal = true;
                    }
                    else
                    {
                        // curRetry counts unavailable tries across all passes. E.g. if the
                        // mailslot is never available, tries 1 and 2 run in the first pass, and
                        // the third try in the next pass returns status_offline before any thread
                        // starts.
                        curRetry++;
                        if (curRetry > 2)
                        {
                            isRetVal = true; //break the loop
                            mailSlotController.ClientMailSlotIsAvailable = true;

                            logger.Error("MAIL SLOT CONNECTION ERROR: Required values are not yet retrievable.");
                            return resmgr.GetString("status_offline");
                        }
                    }

                    logger.Info("GetDeviceStatus() Method >> Start Thread");
                    // The reply is read on a worker thread while this thread blocks on Join, so
                    // the call stays synchronous for its caller.
                    Thread thread = new Thread(new ParameterizedThreadStart(mailSlotController.PopulateClientToolMailSlotResponse));
                    thread.Start(isStatus);
                    // Spins until the thread has left the Unstarted state, then sleeps and joins.
                    do { } while (thread.ThreadState == ThreadState.Unstarted);
                    Thread.Sleep(1);
                    thread.Join();

                    // Retrieval flag set by the mailslot controller's response handling.
                    isRetrieved = mailSlotController.isDeviceStatusRetrieved;

                    if (!isRetrieved)
                    {
                        attempt++;
                    }

                    logger.Info("Is Device Status Retrieved? " + isRetrieved.ToString());
                    logger.Info("GetDeviceStatus() Method >> End Thread");
                }

                // Cap on outer passes, reached when replies were retrieved but the mailslot never
                // reported available.
                if (loopAttempts > 500)
                {
                    break;
                }
            }

            // A reply counts only when there is at least one value and the raw text contains
            // "INFO". Otherwise deviceStatus becomes null, which GetStatusString maps to
            // status_offline.
            if (mailSlotController.DeviceResponseValue.Count > 0 && mailSlotController.clientToolMailSlotResponseStr.Contains("INFO"))
            {
                logger.Info("GetDeviceStatus() Method >> Get Response");
                // A blank first value leaves deviceStatus as "", which falls to the default case
                // and gives status_error.
                if (!mailSlotController.DeviceResponseValue[0].Trim().Equals(""))
                {
                    deviceStatus = mailSlotController.DeviceResponseValue[0].Trim();
                    logger.Info("Device Status Code value extracted: " + deviceStatus);
                }

                // Cleared after reading so that the next request starts from an empty response.
                mailSlotController.ClearDeviceResponse();
            }
            else
            {
                logger.Info("GetDeviceStatus() Method >> No Response");
                deviceStatus = null;
                mailSlotController.ClearDeviceResponse();
            }

            string statusText = GetStatusString(deviceStatus);
            logger.Info("USBDeviceController.GetDeviceStatus() Method END");
            return statusText;
        }

        /// <summary>
        /// Maps a status code to a localized string: the listed codes give processing or ready,
        /// null gives offline, and anything else, including "", gives error. E.g. "10006" gives
        /// status_ready.
        /// </summary>
        private string GetStatusString(string deviceStatusCode)
        {
            string device_status;
            switch (deviceStatusCode)
            {
                case "10003":
                case "10013":
                case "10023":
                    device_status = resmgr.GetString("status_processing");
                    break;
                case "10001":
                case "10006":
                case "35078":
                    device_status = resmgr.GetString("status_ready");
                    break;
                case null:
                    device_status = resmgr.GetString("status_offline");
                    break;
                default:
                    device_status = resmgr.GetString("status_error");
                    break;
            }

            logger.Info("Device Status value extracted: " + device_status);
            return device_status;
        }
        public string GetSerialNumber()
        {
            logger.Info("USBDeviceController.GetSerialNumber() Method Called");
            string serialNo = "";

            // Object reads pass false to the worker thread.
            isStatus = false;

            mailSlotController.ClearDeviceResponse();
            // The reply is accepted below only if its text contains the same OID as this request.
            mailSlotController.RunMailslotClientGetter("@PJL KGETOBJ OBJ=\"#1.3.6.1.4.1.1347.43.5.1.1.28.1\"");
            // Now, while the client tries to send data across the mailslot,
            // the server needs to be looking for new data. So, we need to
            // kick off a thread for receiving the data

            if (!mailSlotController.ClientMailSlotIsAvailable)
            {
                logger.Info("GetSerialNumber() Method >> Cannot proceed - Mail Slot Error");
                // Right-to-left UI cultures get the message box with RTL reading and right
                // alignment. The null return marks an unavailable mailslot, unlike the "" returned
                // when no reply is accepted.
                if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                {
                    MessageBox.Show(resmgr.GetString("ERR_MAILSLOTNORESPONSE"), resmgr.GetString("counter_monitor"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign);
                }
                else
                {
                    MessageBox.Show(resmgr.GetString("ERR_MAILSLOTNORESPONSE"), resmgr.GetString("counter_monitor"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                return null;
            }

            logger.Info("GetSerialNumber() Method >> Start Thread");
            Thread thread = new Thread(new ParameterizedThreadStart(mailSlotController.PopulateClientToolMailSlotResponse));
            thread.Start(isStatus);
            do { } while (thread.ThreadState == ThreadState.Unstarted);
            Thread.Sleep(1);
            thread.Join();
            logger.Info("GetSerialNumber() Method >> End Thread");

            // Same acceptance rule as GetDeviceStatus, with the requested OID as the echo to look
            // for.
            if (mailSlotController.DeviceResponseValue.Count > 0 && mailSlotController.clientToolMailSlotResponseStr.Contains("1.3.6.1.4.1.1347.43.5.1.1.28.1"))
            {
                logger.Info("GetSerialNumber() Method >> Get Response");
                if (!mailSlotController.DeviceResponseValue[0].Trim().Equals(""))
                {
                    // The serial number arrives as hex bytes and is converted to ASCII text; an
                    // empty value or a missing reply leaves "".
                    serialNo = ConvertFromHexToString(mailSlotController.DeviceResponseValue[0].Trim());
                }
                logger.Info("Serial number value extracted: " + serialNo);
                mailSlotController.ClearDeviceResponse();
            }
            else
            {
                logger.Info("GetSerialNumber() Method >> No Response");
                mailSlotController.ClearDeviceResponse();
            }
            logger.Info("DeviceController.GetSerialNumber() Method END");
            return serialNo;
        }

        /// <summary>
        /// Returns -1 when the mailslot is unavailable or the reply lacks the requested OID, 0 for
        /// a blank value, and otherwise the parsed number. A non-numeric value makes int.Parse
        /// throw to the caller.
        /// </summary>
        public int GetPrintCount()
        {
            logger.Info("DeviceController.GetPrintCount() Method Called");
            int printCount = 0;

            isStatus = false;

            mailSlotController.ClearDeviceResponse();
            mailSlotController.RunMailslotClientGetter("@PJL KGETOBJ OBJ=\"#1.3.6.1.2.1.43.10.2.1.4.1.1\"");
            // Now, while the client tries to send data across the mailslot,
            // the server needs to be looking for new data. So, we need to
            // kick off a thread for receiving the data

            if (!mailSlotController.ClientMailSlotIsAvailable)
            {
                logger.Info("GetPrintCount() Method >> Cannot proceed - Mail Slot Error");
                if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                {
                    MessageBox.Show(resmgr.GetString("ERR_MAILSLOTNORESPONSE"), resmgr.GetString("counter_monitor"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign);
                }
                else
                {
                    MessageBox.Show(resmgr.GetString("ERR_MAILSLOTNORESPONSE"), resmgr.GetString("counter_monitor"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                return -1;
            }

            logger.Info("GetPrintCount() Method >> Start Thread");
            Thread thread = new Thread(new ParameterizedThreadStart(mailSlotController.PopulateClientToolMailSlotResponse));
            thread.Start(isStatus);
            do { } while (thread.ThreadState == ThreadState.Unstarted);
            Thread.Sleep(1);
            thread.Join();
            logger.Info("GetPrintCount() Method >> End Thread");

            if (mailSlotController.DeviceResponseValue.Count > 0 && mailSlotController.clientToolMailSlotResponseStr.Contains("1.3.6.1.2.1.43.10.2.1.4.1.1"))
            {
                logger.Info("GetPrintCount() Method >> Get Response");
                if (!mailSlotController.DeviceResponseValue[0].Trim().Equals(""))
                {
                    printCount = int.Parse(mailSlotController.DeviceResponseValue[0].Trim());
                }
                else
                {
                    printCount = 0;
                }
                logger.Info("Print count value extracted: " + printCount.ToString());
                mailSlotController.ClearDeviceResponse();
            }
            else
            {
                logger.Info("GetPrintCount() Method >> No Response");
                mailSlotController.ClearDeviceResponse();
                return -1;
            }
            logger.Info("DeviceController.GetPrintCount() Method END");
            return printCount;
        }

        /// <summary>
        /// Returns "" when the mailslot is unavailable or the value is blank. Returns null when
        /// there is no matching reply or the value contains "STATUS=2". Otherwise it returns the
        /// trimmed reply text without parsing it.
        /// </summary>
        public String GetScanCount()
        {
            logger.Info("DeviceController.GetScanCount() Method Called");
            String scanCount = "";

            isStatus = false;

            mailSlotController.ClearDeviceResponse();
            mailSlotController.RunMailslotClientGetter("@PJL KGETOBJ OBJ=\"#1.3.6.1.4.1.1347.46.10.1.1.5.3\"");
            // Now, while the client tries to send data across the mailslot,
            // the server needs to be looking for new data. So, we need to
            // kick off a thread for receiving the data

            if (!mailSlotController.ClientMailSlotIsAvailable)
            {
                logger.Info("GetScanCount() Method >> Cannot proceed - Mail Slot Error");
                if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                {
                    MessageBox.Show(resmgr.GetString("ERR_MAILSLOTNORESPONSE"), resmgr.GetString("counter_monitor"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign);
                }
                else
                {
                    MessageBox.Show(resmgr.GetString("ERR_MAILSLOTNORESPONSE"), resmgr.GetString("counter_monitor"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                return scanCount;
            }

            logger.Info("GetScanCount() Method >> Start Thread");
            Thread thread = new Thread(new ParameterizedThreadStart(mailSlotController.PopulateClientToolMailSlotResponse));
            thread.Start(isStatus);
            do { } while (thread.ThreadState == ThreadState.Unstarted);
            Thread.Sleep(1);
            thread.Join();
            logger.Info("GetScanCount() Method >> End Thread");

            if (mailSlotController.DeviceResponseValue.Count > 0 && mailSlotController.clientToolMailSlotResponseStr.Contains("1.3.6.1.4.1.1347.46.10.1.1.5.3"))
            {
                logger.Info("GetScanCount() Method >> Get Response");
                String status = mailSlotController.DeviceResponseValue[0].Trim();

                if (!status.Equals(""))
                {
                    // A value containing "STATUS=2" is treated as no count and gives null.
                    if (status.Contains("STATUS=2"))
                    {
                        scanCount = null;
                    }
                    else
                    {
                        scanCount = mailSlotController.DeviceResponseValue[0].Trim();
                    }
                }
                logger.Info("Scan count value extracted: " + scanCount);
                mailSlotController.ClearDeviceResponse();
            }
            else
            {
                logger.Info("GetScanCount() Method >> No Response");
                mailSlotController.ClearDeviceResponse();
                scanCount = null;
            }
            logger.Info("DeviceController.GetScanCount() Method END");
            return scanCount;
        }

        /// <summary>
        /// Delegates to GetFunctionCounters_MS over the shared mailslot controller.
        /// </summary>
        public ArrayList GetFuncBasePrintedCount()
        {
            logger.Info("DeviceController.GetFuncBasePrintedCount() Method Called");
            ArrayList funCounters = fullPrintCountOp.GetFunctionCounters_MS(mailSlotController);
            logger.Info("DeviceController.GetFuncBasePrintedCount() Method END");
            return funCounters;
        }

        /// <summary>
        /// List order is copier, fax when supported, other, then total. E.g. other 10, copier 25
        /// and fax 5 with fax support give ["25", "5", "10", "40"]. Without fax support the result
        /// is ["25", "10", "35"], and the fax counter is never read.
        /// </summary>
        public ArrayList GetFuncBaseScannedCount()
        {
            ArrayList scanCounters = new ArrayList();
            FuncScannedFullPageCountOp_MS scanCounterOp = new FuncScannedFullPageCountOp_MS();

            int scanOtherCount = scanCounterOp.GetScannedOtherCounter(mailSlotController);
            int scanCopyCount = scanCounterOp.GetScannedCopierCounter(mailSlotController);
            int scanFaxCount = 0;
            // The total sums all scan sources; fax is added only when supported.
            int totalScan = scanOtherCount + scanCopyCount;

            if (Jalrovik.CoreServices.Common.ApplicationData.IsFAXSupported)
            {
                scanFaxCount = scanCounterOp.GetScannedFaxCounter(mailSlotController);
                totalScan = totalScan + scanFaxCount;
            }

            scanCounters.Add(Convert.ToString(scanCopyCount));
            if (Jalrovik.CoreServices.Common.ApplicationData.IsFAXSupported)
            {
                scanCounters.Add(scanFaxCount.ToString());
            }
            scanCounters.Add(Convert.ToString(scanOtherCount));
            scanCounters.Add(Convert.ToString(totalScan));

            return scanCounters;
        }

        /// <summary>
        /// Delegates to GetFunctionCounters_Printer_MS over the shared mailslot controller.
        /// </summary>
        public ArrayList GetFuncBasePrintedCount_PRT()
        {
            logger.Info("USBDeviceController.GetFuncBasePrintedCount_PRT() Method Called");
            ArrayList funCounters = fullPrintCountOp.GetFunctionCounters_Printer_MS(mailSlotController);
            
            return funCounters;
        }

        /// <summary>
        /// Removes "-" separators, decodes each pair of hex digits as one byte and reads the bytes
        /// as ASCII; e.g. "41-42-43" becomes "ABC". An odd digit count drops the last digit, a
        /// non-hex pair makes Convert.ToByte throw, and bytes above 0x7F decode as "?".
        /// </summary>
        public string ConvertFromHexToString(string hex)
        {
            hex = hex.Replace(DASH, "");
            byte[] raw = new byte[hex.Length / 2];
            for (int i = 0; i < raw.Length; i++)
            {
                raw[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
            return System.Text.Encoding.ASCII.GetString(raw);
        }

        /// <summary>
        /// Clears the running flag on the mailslot controller and always returns true.
        /// </summary>
        public bool CloseHandler()
        {
            bool handled = true;

            mailSlotController.isCntrToolMailSlotRunning = false;

            logger.Info("############# Shutting down Counter Monitor #############");
            return handled;
        }
    }
}
