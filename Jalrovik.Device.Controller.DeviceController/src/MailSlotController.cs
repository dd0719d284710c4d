/*
 * Handles mailslot traffic with the device. It sends PJL requests through a client, and a
 * background server thread keeps the latest device message that matches a filter. A caller must
 * first run InitCounterToolMailslotServer, then for each request call ClearDeviceResponse and
 * RunMailslotClientGetter, and then run PopulateClientToolMailSlotResponse, which polls the shared
 * clientToolMailSlotResponseStr until it is filled. That message is then parsed into
 * DeviceResponseStatus and DeviceResponseValue. The response string and the poll flags are shared
 * by the server thread, the poller and callers without locking, so only one request should be in
 * flight at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Jalrovik.CoreServices.Common;
using Jalrovik.Service.DeviceConnection.MailSlotService;
using log4net;

namespace Jalrovik.Device.Controller.DeviceController
{
    /// <summary>
    /// A static holder, so its value is shared by every user in the process.
    /// </summary>
    public class MailSlotControllerData
    {
        public static USBDeviceController UsbDeviceController { get; set; }
    }

    /// <summary>
    /// One instance holds both the send side and the receive side for a single device name.
    /// </summary>
    public class MailSlotController
    {
        /// <summary>
        /// Set only by InitCounterToolMailslotServer, and RunMailslotClientGetter reads it outside
        /// its try block, so initialization must come first.
        /// </summary>
        private MailSlotClient client;
        /// <summary>
        /// Written by the server thread, which replaces it with each matching message, and emptied
        /// by ClearDeviceResponse.
        /// </summary>
        public string clientToolMailSlotResponseStr;

        /*Device Response Variables - Start*/
        private bool isExtractionDone = false;
        /// <summary>
        /// Set by RunMailslotClientGetter, and when true the parser also records the STATUS part of
        /// the reply.
        /// </summary>
        private bool isAGetterProcess = false;
        private bool clientMailSlotIsAvailable = false;
        public bool isDeviceStatusRetrieved = false;
        private bool isOneTimeResponseProcess = true;
        private string CT_MAILSLOT;
        private string RWA_MAILSLOT;
        private string CTRTOOL_CT_MAILSLOT;
        private string CTRTOOL_RWA_MAILSLOT;
        /// <summary>
        /// Counts empty polls and is reset only by ClearDeviceResponse, so callers must clear
        /// before each request or the timeout comes early.
        /// </summary>
        private int deviceResponseStrikes;

        public bool IsOneTimeResponseProcess
        {
            get { return isOneTimeResponseProcess; }
            set { isOneTimeResponseProcess = value; }
        }

        public bool ClientMailSlotIsAvailable
        {
            get { return clientMailSlotIsAvailable; }
            set { clientMailSlotIsAvailable = value; }
        }
        /*Device Response Variables - End*/

        /*Counter Tool Mailslot Server Variables - Start*/
        public bool isCntrToolMailSlotRunning = true;
        /*Counter Tool Mailslot Server Variables - End*/
        public List<string> deviceResponseStatus = new List<string>();
        public List<string> deviceResponseValue = new List<string>();
        public List<string> clientToolMailSlotResponse = new List<string>();
        internal static readonly ILog logger = LogManager.GetLogger("cntrMntr.log");

        public List<string> DeviceResponseStatus
        {
            get { return deviceResponseStatus; }
            set { deviceResponseStatus = value; }
        }

        public List<string> DeviceResponseValue
        {
            get { return deviceResponseValue; }
            set { deviceResponseValue = value; }
        }

        public List<string> ClientToolMailSlotResponse
        {
            get { return clientToolMailSlotResponse; }
            set { clientToolMailSlotResponse = value; }
        }

        public MailSlotController()
        {
            // Every mailslot name ends with the current device name, so it must be set before the
            // controller is built.
            CT_MAILSLOT = @"jalrovikmita\kmstmvm300\send\" + ApplicationData.DeviceName;
            CTRTOOL_CT_MAILSLOT = @"jalrovik\utility\countermonitor\" + ApplicationData.DeviceName;
            RWA_MAILSLOT = @"jalrovik\rwa\server\" + ApplicationData.DeviceName;
            CTRTOOL_RWA_MAILSLOT = @"jalrovik\rwa\counter\" + ApplicationData.DeviceName;
            logger.Debug("CT_MAILSLOT: " + RWA_MAILSLOT);
            logger.Debug("CTRTOOL_MAILSLOT: " + CTRTOOL_RWA_MAILSLOT);
        }

        /// <summary>
        /// The client sends to CT_MAILSLOT, while the server thread listens on CTRTOOL_CT_MAILSLOT
        /// for the replies.
        /// </summary>
        public void InitCounterToolMailslotServer()
        {
            client = new MailSlotClient(CT_MAILSLOT);
            Thread threadInstance = new Thread(new ThreadStart(RunMailslotServer));
            threadInstance.Start();
            // Priority is raised after Start, so the thread may begin at normal priority.
            threadInstance.Priority = ThreadPriority.Highest;

        }

        /// <summary>
        /// Polls the server every 10 ms until isCntrToolMailSlotRunning goes false. Any exception
        /// ends the loop and the thread, and nothing restarts it.
        /// </summary>
        private void RunMailslotServer()
        {
            logger.Info("Running Counter Monitor mailslot server");
            string message;
            // Includes the OID prefixes requested by the counter classes and "DISPLAY", the marker
            // used by status replies.
            string[] filters = new string[] {    "1.3.6.1.4.1.1347.43.5.1.1.28.1",
                                                    "1.3.6.1.2.1.43.10.2.1.4.1.1",
                                                    "1.3.6.1.4.1.1347.46.10.1.1.5.3",
                                                    "1.3.6.1.4.1.1347.42.3.1.2.1.1",
                                                    "1.3.6.1.4.1.1347.42.3.1.3.1",
                                                    "1.3.6.1.4.1.1347.42.3.1.4.1.1.1",
                                                    "1.3.6.1.4.1.1347.42.2.2.1.1.3",
                                                    "1.3.6.1.4.1.1347.45.8.1.1.14.4",
                                                    "1.3.6.1.4.1.1347.46.8.1.1.3.3.1",
                                                    "DISPLAY"
                                                };

            try
            {
                using (MailSlotServer server = new MailSlotServer(CTRTOOL_CT_MAILSLOT))
                {
                    while (this.isCntrToolMailSlotRunning)
                    {
                        message = server.GetNextMessage();

                        if(message != null)
                        {
                            // Messages that match no filter are dropped, so the last matching one
                            // stays in clientToolMailSlotResponseStr.
                            if (filters.Any(message.Contains))
                            {
                                logger.Info("MAILSLOT SERVER MESSAGE: " + message);
                                clientToolMailSlotResponseStr = message;
                                Console.WriteLine("[Message] {0}", message);
                            }
                        }
                        Thread.Sleep(10);
                    }

                }
            }
            catch(Exception e)
            {
                logger.Error("RunMailslotServer error: " + e.Message);
            }

            Console.WriteLine("[Info] Stopping server...");
            logger.Info("Stopping Counter Monitor mailslot server");
        }

        /// <summary>
        /// Returns the text between the first strStart and the next strEnd. For example, "STATUS=OK
        /// TYPE=X" with "STATUS=" and "TYPE" gives "OK " with its space. Returns "none" if either
        /// marker is absent.
        /// </summary>
        private string RetrieveValue(string strSource, string strStart, string strEnd)
        {
            if (strSource.Contains(strStart) && strSource.Contains(strEnd))
            {
                int Start, End;
                Start = strSource.IndexOf(strStart, 0) + strStart.Length;
                End = strSource.IndexOf(strEnd, Start);
                return strSource.Substring(Start, End - Start);
            }
            else
            {
                return "none";
            }
        }

        /// <summary>
        /// Marks the slot available before sending and unavailable only if the send throws, so the
        /// flag always reflects the latest send.
        /// </summary>
        public void RunMailslotClientGetter(String command)
        {
            logger.Info("RunMailslotClientGetter() Method Called: " + command);
            isAGetterProcess = true;
            this.ClientMailSlotIsAvailable = true;

            logger.Info(">>>>>>> CT MAILSLOT NAME: " + client.GetClientMailSlotName() + " <<<<<<<");
            try
            {
                client.SendMessage(command);
            }
            catch (Exception e)
            {
                logger.Error("MAIL SLOT CONNECTION ERROR: " + e.Message);
                this.ClientMailSlotIsAvailable = false;
            }
        }

        /// <summary>
        /// Runs on a worker thread and takes a boxed bool, which is cast directly. It loops every
        /// 10 ms until a message is parsed or 501 empty polls have passed, which is roughly five
        /// seconds.
        /// </summary>
        public void PopulateClientToolMailSlotResponse(object isStatus)
        {
            logger.Info("MailSlotController.PopulateClientToolMailSlotResponse() method called");

            this.isExtractionDone = false;

            while (!isExtractionDone)
            {
                if (!String.IsNullOrEmpty(clientToolMailSlotResponseStr))
                {
                    this.isDeviceStatusRetrieved = true;
                    ParseDeviceResponse((bool)isStatus);
      
                }
                else
                {
                    ++this.deviceResponseStrikes;

                    // Going over 500 stops the loop without adding anything, so callers see an
                    // empty DeviceResponseValue.
                    if (this.deviceResponseStrikes > 500)
                    {
                        this.isExtractionDone = true;

                        if ((bool)isStatus)
                        {
                            logger.Debug("Device status NOT retrieved");
                            this.isDeviceStatusRetrieved = false;
                        }
                        logger.Error("MAIL SLOT CONNECTION ERROR: Required values are not yet retrievable.");
                    }
                }
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Adds one value per call and ends the poll loop by setting isExtractionDone.
        /// </summary>
        private void ParseDeviceResponse(bool isStatus)
        {
            logger.Info("MailSlotController.ParseDeviceResponse() method called");

            if (!String.IsNullOrEmpty(clientToolMailSlotResponseStr))
            {
                if (isAGetterProcess)
                {
                    this.DeviceResponseStatus.Add(RetrieveValue(clientToolMailSlotResponseStr, "STATUS=", "TYPE"));
                }

                this.DeviceResponseValue.Add(GetValueFromPJLResponse(clientToolMailSlotResponseStr, isStatus));
                this.isExtractionDone = true;
            }
        }

        /// <summary>
        /// Without status, returns everything after "VALUE=", with quotes turned into spaces and
        /// trimmed, so 'VALUE="1234"' gives "1234". With status, returns the text between "CODE="
        /// and "\r\nDISPLAY". A Substring error is logged and gives "".
        /// </summary>
        private string GetValueFromPJLResponse(string str, bool isStatus)
        {
            string returnVal;

            try
            {

                if (!String.IsNullOrEmpty(str))
                {
                    if (!isStatus)
                    {
                        returnVal = str.Substring(str.IndexOf("VALUE=") + "VALUE=".Length).Replace('"', ' ').Trim();
                    }
                    else
                    {
                        int startIndex = str.IndexOf("CODE=") + "CODE=".Length;
                        int endIndex = str.IndexOf("\r\nDISPLAY");
                        returnVal = str.Substring(startIndex, endIndex - startIndex);
                    }
                }
                else
                {
                    returnVal = "";
                }

            } catch(Exception ex)
            {
                logger.Error("GetValueFromPJLResponse Error: " + ex.Message);
                returnVal = "";
            }

            return returnVal;
        }

        /// <summary>
        /// Resets the poll flag, the strike count, the shared message and all three lists, so the
        /// next request starts with no leftover reply.
        /// </summary>
        public void ClearDeviceResponse()
        {
            this.isExtractionDone = false;
            this.deviceResponseStrikes = 0;
            this.clientToolMailSlotResponseStr = "";

            if (this.ClientToolMailSlotResponse != null)
            {
                this.ClientToolMailSlotResponse.Clear();
            }

            if (this.DeviceResponseStatus != null)
            {
                this.DeviceResponseStatus.Clear();
            }

            if (this.DeviceResponseValue != null)
            {
                this.DeviceResponseValue.Clear();
            }
            logger.Info("ClearDeviceResponse() Method Called >> End");
        }
    }
}
