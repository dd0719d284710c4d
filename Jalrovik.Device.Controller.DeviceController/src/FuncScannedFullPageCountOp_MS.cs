/*
 * Reads single scan counters from the device over the mailslot and returns each one as an int.
 * Every method clears the controller, sends one PJL KGETOBJ request, and returns 0 with an error
 * dialog if the send failed. It then runs the response poller on a worker thread, joins it, and
 * parses the first DeviceResponseValue entry. A reply that is missing, empty, unmatched or not a
 * whole number gives 0, so callers cannot tell a failure from a real zero count. The controller is
 * cleared again before returning, so the next query starts empty.
 */
using System;

using log4net;
using Jalrovik.CoreServices.Common.Localization;
using System.Resources;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;

namespace Jalrovik.Device.Controller.DeviceController
{
    /// <summary>
    /// The methods share only the isStatus field, which each call sets to false.
    /// </summary>
    public class FuncScannedFullPageCountOp_MS
    {
        internal static readonly ILog logger = LogManager.GetLogger("cntrMntr.log");
        private static readonly ResourceManager resmgr = CommonStringResourceManager.StringResourceManager;
        private const string SCAN_COPIER_INDEX = "1.2";
        private const string SCAN_FAX_INDEX = "1.4";
        private const string DOT = ".";
        /// <summary>
        /// Passed to the worker thread as false so that the reply is read from its VALUE= part.
        /// </summary>
        private bool isStatus = false;

        /// <summary>
        /// Returns the counter at the fixed OID ending in ".42.3.1.4.1.1.1", or 0 on any failure.
        /// </summary>
        public int GetScannedOtherCounter(MailSlotController mailSlotController)
        {
            int scanCounter = 0;
            isStatus = false;
            // Clears the previous reply and resets the poll counter before the new request is
            // sent.
            mailSlotController.ClearDeviceResponse();

            mailSlotController.RunMailslotClientGetter("@PJL KGETOBJ OBJ=\"#1.3.6.1.4.1.1347.42.3.1.4.1.1.1\"");

            //Check if client mailslot is available.
            if (!mailSlotController.ClientMailSlotIsAvailable)
            {
                logger.Info("GetScannedOtherCounter() Method >> Cannot proceed - Mail Slot Error");
                if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                    MessageBox.Show(resmgr.GetString("ERR_MAILSLOTNORESPONSE"), resmgr.GetString("counter_monitor"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                else
                    MessageBox.Show(resmgr.GetString("ERR_MAILSLOTNORESPONSE"), resmgr.GetString("counter_monitor"), MessageBoxButtons.OK, MessageBoxIcon.Error);

                // Still 0 at this point, so a failed send returns 0 after the dialog.
                return scanCounter;
            }

            logger.Info("GetScannedOtherCounter() Method >> Start Thread");
            // The worker polls for the server thread's message, and Join waits until it has parsed
            // one or given up.
            Thread threadGetFunc = new Thread(new ParameterizedThreadStart(mailSlotController.PopulateClientToolMailSlotResponse));
            threadGetFunc.Start(isStatus);

            //Make sure thread is alive/started
            do
            { }
            while (threadGetFunc.ThreadState == ThreadState.Unstarted);

            Thread.Sleep(1);
            threadGetFunc.Join();

            // Matches the full requested OID, so a leftover message for another object is ignored.
            if (mailSlotController.DeviceResponseValue.Count > 0 && mailSlotController.clientToolMailSlotResponseStr.Contains("1.3.6.1.4.1.1347.42.3.1.4.1.1.1"))
            {
                logger.Info("GetScannedOtherCounter() Method >> Get Response");
                String responseStr = mailSlotController.DeviceResponseValue[0].Trim();

                // An empty reply gives 0 without trying to parse it.
                if (!responseStr.Equals(""))
                {
                    try
                    {
                        // Text with non-digits, or a value beyond int range, throws here and is
                        // turned into 0 below.
                        scanCounter = int.Parse(responseStr);
                    }catch(Exception e)
                    {
                        logger.Error("GetScannedOtherCounter() Method >> No Response: " + e.Message);
                        scanCounter = 0;
                    }
                }
                else
                {
                    scanCounter = 0;
                }
                // The controller is cleared on both the matched and the unmatched path.
                mailSlotController.ClearDeviceResponse();
            }
            else
            {
                logger.Info("GetScannedOtherCounter() Method >> No Response");
                mailSlotController.ClearDeviceResponse();
                scanCounter = 0;
            }

            return scanCounter;
        }

        /// <summary>
        /// Returns the copier scan counter, or 0 on any failure.
        /// </summary>
        public int GetScannedCopierCounter(MailSlotController mailSlotController)
        {
            int scanCopyCounter = 0;
            // Differs from the fax OID only in its last component, ".2" against ".4".
            string oid = "1.3.6.1.4.1.1347.42.3.1.3.1.1.2";
            isStatus = false;
            mailSlotController.ClearDeviceResponse();

            mailSlotController.RunMailslotClientGetter("@PJL KGETOBJ OBJ=\"#" + oid + "\"");

            //Check if client mailslot is available.
            if (!mailSlotController.ClientMailSlotIsAvailable)
            {
                logger.Info("GetScannedCopierCounter() Method >> Cannot proceed - Mail Slot Error");
                if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                    MessageBox.Show(resmgr.GetString("ERR_MAILSLOTNORESPONSE"), resmgr.GetString("counter_monitor"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                else
                    MessageBox.Show(resmgr.GetString("ERR_MAILSLOTNORESPONSE"), resmgr.GetString("counter_monitor"), MessageBoxButtons.OK, MessageBoxIcon.Error);

                return scanCopyCounter;
            }

            logger.Info("GetScannedCopierCounter() Method >> Start Thread");
            Thread threadGetFunc = new Thread(new ParameterizedThreadStart(mailSlotController.PopulateClientToolMailSlotResponse));
            threadGetFunc.Start(isStatus);

            //Make sure thread is alive/started
            do
            { }
            while (threadGetFunc.ThreadState == ThreadState.Unstarted);

            Thread.Sleep(1);
            threadGetFunc.Join();

            // Matches only the shared prefix "…42.3.1.3.1", so a reply carrying the fax scan OID
            // also passes this check.
            if (mailSlotController.DeviceResponseValue.Count > 0 && mailSlotController.clientToolMailSlotResponseStr.Contains("1.3.6.1.4.1.1347.42.3.1.3.1"))
            {
                logger.Info("GetScannedCopierCounter() Method >> Get Response");
                if (!mailSlotController.DeviceResponseValue[0].Trim().Equals(""))
                {
                    try
                    {
                        // An overflowing or non-numeric value is caught and becomes 0.
                        scanCopyCounter = int.Parse(mailSlotController.DeviceResponseValue[0].Trim());
                    }
                    catch (Exception e)
                    {
                        logger.Error("GetScannedCopierCounter() Method >> No Response: " + e.Message);
                        scanCopyCounter = 0;
                    }
                }
                else
                {
                    scanCopyCounter = 0;
                }

                // Clearing here keeps this value out of the next query on the same controller.
                mailSlotController.ClearDeviceResponse();
            }
            else
            {
                logger.Info("GetScannedCopierCounter() Method >> No Response");
                mailSlotController.ClearDeviceResponse();
                scanCopyCounter = 0;
            }

            return scanCopyCounter;
        }

        

        /// <summary>
        /// Returns the fax scan counter, or 0 on any failure, using the same steps as
        /// GetScannedCopierCounter.
        /// </summary>
        public int GetScannedFaxCounter(MailSlotController mailSlotController)
        {
            int scanFaxCounter = 0;
            // The last component ".4" selects the fax entry under the same table as the copier
            // counter.
            string oid = "1.3.6.1.4.1.1347.42.3.1.3.1.1.4";
            isStatus = false;
            mailSlotController.ClearDeviceResponse();

            mailSlotController.RunMailslotClientGetter("@PJL KGETOBJ OBJ=\"#" + oid + "\"");

            //Check if client mailslot is available.
            if (!mailSlotController.ClientMailSlotIsAvailable)
            {
                logger.Info("GetScannedFaxCounter() Method >> Cannot proceed - Mail Slot Error");
                if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                    MessageBox.Show(resmgr.GetString("ERR_MAILSLOTNORESPONSE"), resmgr.GetString("counter_monitor"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                else
                    MessageBox.Show(resmgr.GetString("ERR_MAILSLOTNORESPONSE"), resmgr.GetString("counter_monitor"), MessageBoxButtons.OK, MessageBoxIcon.Error);

                return scanFaxCounter;
            }

            logger.Info("GetScannedFaxCounter() Method >> Start Thread");
            Thread threadGetFunc = new Thread(new ParameterizedThreadStart(mailSlotController.PopulateClientToolMailSlotResponse));
            // Runs the poller with isStatus false, so the VALUE= part is extracted.
            threadGetFunc.Start(isStatus);

            //Make sure thread is alive/started
            do
            { }
            while (threadGetFunc.ThreadState == ThreadState.Unstarted);

            Thread.Sleep(1);
            threadGetFunc.Join();

            // This prefix check is the same one the copier method uses, so a copier-scan reply is
            // also accepted here.
            if (mailSlotController.DeviceResponseValue.Count > 0 && mailSlotController.clientToolMailSlotResponseStr.Contains("1.3.6.1.4.1.1347.42.3.1.3.1"))
            {
                logger.Info("GetScannedFaxCounter() Method >> Get Response");
                if (!mailSlotController.DeviceResponseValue[0].Trim().Equals(""))
                {
                    try
                    {
                        // Parses the same trimmed first value that was tested for emptiness just
                        // above.
                        scanFaxCounter = int.Parse(mailSlotController.DeviceResponseValue[0].Trim());
                    }
                    catch (Exception e)
                    {
                        logger.Error("GetScannedFaxCounter() Method >> No Response: " + e.Message);
                        scanFaxCounter = 0;
                    }
                }
                else
                {
                    scanFaxCounter = 0;
                }

                // Clears the controller before the count is returned.
                mailSlotController.ClearDeviceResponse();
            }
            else
            {
                logger.Info("GetScannedFaxCounter() Method >> No Response");
                mailSlotController.ClearDeviceResponse();
                scanFaxCounter = 0;
            }

            return scanFaxCounter;
        }
    }
}
