/*
 * Reads per-function printed page counters from the device, one PJL KGETOBJ request per OID, and
 * returns them as lists of trimmed reply strings. Each request follows the same order on the
 * shared MailSlotController: clear the old response, send the command, stop if the send failed,
 * then run PopulateClientToolMailSlotResponse on a worker thread and join it. A reply is kept only
 * when the last server message contains the requested OID. A send failure shows a localized error
 * box and returns the entries collected so far. Any other exception is logged, and the partial
 * list is returned.
 */
using log4net;
using Microsoft.Win32;
using Jalrovik.CoreServices.Common;
using Jalrovik.CoreServices.Common.Localization;
using System;
using System.Collections;
using System.Globalization;
using System.Resources;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Jalrovik.Device.Controller.DeviceController
{
    /// <summary>
    /// Holds no per-device state beyond isStatus, so one instance can serve repeated calls on the
    /// same controller, one call at a time.
    /// </summary>
    public class FuncBasePrintedFullPageCountOp_MS
    {
        internal static readonly ILog logger = LogManager.GetLogger("cntrMntr.log");
        private static readonly ResourceManager resmgr = CommonStringResourceManager.StringResourceManager;
        /// <summary>
        /// The function numbers are appended to the counter OID as its second-to-last component.
        /// </summary>
        private const int PRINTER_INDEX = 1;
        private const int COPIER_INDEX = 2;
        private const int FAX_INDEX = 4;
        /// <summary>
        /// The mono and color suffixes are appended to the printer counter OID.
        /// </summary>
        private const string PRT_MONO_INDEX = "1.1";
        private const string PRT_COLOR_INDEX = "1.2";
        private const string DOT = ".";
        private const string DASH = "-";
        /// <summary>
        /// Always false here, so the worker parses the VALUE= part of the reply and not the CODE=
        /// status part.
        /// </summary>
        private bool isStatus = false;

        /// <summary>
        /// Returns one inner list per image mode index (1, then 2), each holding one string per
        /// function that answered. For example, with fax supported you might get [[p1, c1, f1],
        /// [p2, c2, "-"]]. A function whose reply does not match is skipped, so the inner list gets
        /// shorter instead of keeping a blank slot.
        /// </summary>
        public ArrayList GetFunctionCounters_MS(MailSlotController mailSlotController)
        {
            logger.Info("GetFunctionCounters_MS() - START ");
            ArrayList returnList = new ArrayList();
            // Reset on every call because the field is shared across calls on this instance.
            isStatus = false;

            // Clearing all the information from the past attempt
            mailSlotController.ClearDeviceResponse();
            // Query order is printer, then copier, then optional fax, and this order sets the
            // order of entries in each inner list.
            ArrayList externalFunction = new ArrayList() { PRINTER_INDEX, COPIER_INDEX };

            if (ApplicationData.IsFAXSupported)
                externalFunction.Add(FAX_INDEX);

            try
            {
                // Loop for Total and Black, Full Color and 2 Color
                for (int indexImageMode = 1; indexImageMode <= 2; indexImageMode++)
                {
                    ArrayList imageModeArray = new ArrayList();

                    foreach (int func in externalFunction) 
                    {
                        // For example, func 2 and mode 1 give the OID ending in ".1.2.1.2.1".
                        string oid = "1.3.6.1.4.1.1347.42.3.1.2.1.1." + func + DOT + indexImageMode;
                        mailSlotController.RunMailslotClientGetter("@PJL KGETOBJ OBJ=\"#" + oid + "\"");

                        //Check if client mailslot is available.
                        if (!mailSlotController.ClientMailSlotIsAvailable)
                        {
                            logger.Info("GetFuncBasePrintedCount() Method >> Cannot proceed - Mail Slot Error");
                            if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                                MessageBox.Show(resmgr.GetString("ERR_MAILSLOTNORESPONSE"), resmgr.GetString("counter_monitor"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                            else
                                MessageBox.Show(resmgr.GetString("ERR_MAILSLOTNORESPONSE"), resmgr.GetString("counter_monitor"), MessageBoxButtons.OK, MessageBoxIcon.Error);

                            return returnList;
                        }


                        logger.Info("GetFunctionCounters_MS() Method >> Start Thread");
                        // The worker waits for the server thread to fill
                        // clientToolMailSlotResponseStr, then parses it into DeviceResponseValue.
                        Thread threadGetFunc = new Thread(new ParameterizedThreadStart(mailSlotController.PopulateClientToolMailSlotResponse));
                        threadGetFunc.Start(isStatus);

                        //Make sure thread is alive/started
                        do
                        { }
                        while (threadGetFunc.ThreadState == ThreadState.Unstarted);

                        Thread.Sleep(1);
                        // Blocks until the worker has parsed a reply or has given up after about
                        // 500 empty polls 10 ms apart.
                        threadGetFunc.Join();

                        // The OID check stops a leftover message for another object from being
                        // taken as this reply.
                        if (mailSlotController.DeviceResponseValue.Count > 0 && mailSlotController.clientToolMailSlotResponseStr.Contains(oid))
                        {
                            String responseStr = mailSlotController.DeviceResponseValue[0].Trim();

                            if (ApplicationData.IsFAXSupported)
                            {
                                // For fax in image mode 2 a dash is stored whatever the device
                                // returns.
                                if (func == FAX_INDEX && indexImageMode == 2)
                                {
                                    imageModeArray.Add(DASH);
                                }
                                else
                                {
                                    imageModeArray.Add(responseStr);
                                }
                            }
                            else
                            {
                                imageModeArray.Add(responseStr);
                            }

                            // Clearing after a match keeps this value out of the next request.
                            mailSlotController.ClearDeviceResponse();
                        }
                        logger.Info("GetFunctionCounters_MS() Method >> End Thread");
                    }

                    returnList.Add(imageModeArray);
                }
            }
            catch (Exception e)
            {
                logger.Error("GetFunctionCounters_MS() Exception Occured: " + e.Message);
            }

            return returnList;
        }

        /// <summary>
        /// Returns [mono, color, sum] as strings. For example, replies "120" and "30" give ["120",
        /// "30", "150"]. A reply that does not match adds nothing and counts as zero in the sum.
        /// </summary>
        public ArrayList GetFunctionCounters_Printer_MS(MailSlotController mailSlotController)
        {
            logger.Info("GetFunctionCounters_Printer_MS() - START ");
            ArrayList returnList = new ArrayList();
            isStatus = false;

            // Clearing all the information from the past attempt
            mailSlotController.ClearDeviceResponse();
            ArrayList externalFunction = new ArrayList() { PRT_MONO_INDEX, PRT_COLOR_INDEX };
            // The running total goes into the last entry of the list.
            int sumCounter = 0;

            try
            {
                foreach (String index in externalFunction)
                {
                    string oid = "1.3.6.1.4.1.1347.42.2.2.1.1.3." + index;
                    mailSlotController.RunMailslotClientGetter("@PJL KGETOBJ OBJ=\"#" + oid + "\"");

                    //Check if client mailslot is available.
                    if (!mailSlotController.ClientMailSlotIsAvailable)
                    {
                        logger.Info("GetFuncBasePrintedCount() Method >> Cannot proceed - Mail Slot Error");
                        if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                            MessageBox.Show(resmgr.GetString("ERR_MAILSLOTNORESPONSE"), resmgr.GetString("counter_monitor"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                        else
                            MessageBox.Show(resmgr.GetString("ERR_MAILSLOTNORESPONSE"), resmgr.GetString("counter_monitor"), MessageBoxButtons.OK, MessageBoxIcon.Error);

                        return returnList;
                    }

                    logger.Info("GetFunctionCounters_Printer_MS() Method >> Start Thread");
                    Thread threadGetFunc = new Thread(new ParameterizedThreadStart(mailSlotController.PopulateClientToolMailSlotResponse));
                    threadGetFunc.Start(isStatus);

                    //Make sure thread is alive/started
                    do
                    { }
                    while (threadGetFunc.ThreadState == ThreadState.Unstarted);

                    Thread.Sleep(1);
                    threadGetFunc.Join();
                    logger.Info("GetFunctionCounters_Printer_MS() Method >> End Thread");
                    if (mailSlotController.DeviceResponseValue.Count > 0 && mailSlotController.clientToolMailSlotResponseStr.Contains(oid))
                    {
                        String responseStr = mailSlotController.DeviceResponseValue[0].Trim();
                        // A reply that is not a whole number throws here and goes to the catch, so
                        // the sum entry is left out.
                        sumCounter = sumCounter + int.Parse(responseStr);
                        returnList.Add(responseStr);
                        mailSlotController.ClearDeviceResponse();
                    }
                }
                // Appended even when one or both replies were missing.
                returnList.Add(sumCounter.ToString()); //FCoT list sum of mono and color
            }
            catch (Exception e)
            {
                logger.Error("GetFunctionCounters_Printer_MS() Exception Occured: " + e.Message);
            }
            return returnList;
        }
    }
}
