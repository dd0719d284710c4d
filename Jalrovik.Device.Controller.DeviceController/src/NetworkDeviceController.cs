/*
 * Reads values from a network device over SNMP and keeps them in properties. HandleNewDeviceEvent
 * queries the address held in ApplicationData.DeviceIP for serial number, print count and scan
 * count. GetSerialNumber, GetPrintCount and GetScanCount only log and return those stored values,
 * so they reflect the last HandleNewDeviceEvent call. GetDeviceStatus queries a given address live
 * and stores the result. Each query fetches the SNMP adaptor, builds a target from an "address"
 * setting, wraps both in SNMPDeviceController and frees the adaptor afterward. Query failures show
 * a localized error box and are logged instead of being thrown.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Resources;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using log4net;
using Fenvevo.Core.Adaptors;
using Fenvevo.Core.Adaptors.Snmp;
using Jalrovik.CoreServices.Common;
using Jalrovik.CoreServices.Common.Localization;

namespace Jalrovik.Device.Controller.DeviceController
{
	/// <summary>
	/// Network device controller.
	/// </summary>
	public class NetworkDeviceController 
	{
		/// <summary>
		/// The logger 
		/// </summary>
        internal static ILog logger = LogManager.GetLogger("cntrMntr.log");

		/// <summary>
		/// The serial number
		/// </summary>
		public string SerialNumber { get; set; }
		/// <summary>
		/// The device status
		/// </summary>
		public string DeviceStatus { get; set; }
		/// <summary>
		/// The print count
		/// </summary>
		public int PrintCount { get; set; }
        /// <summary>
        /// The scan count
        /// </summary>
        public string ScanCount { get; set; }
        /// <summary>
        /// The resource manager
        /// </summary>
        public static ResourceManager resmgr;

		public NetworkDeviceController()
		{
            // resmgr is static, so every new instance reassigns the one field that all instances
            // share.
            resmgr = CommonStringResourceManager.StringResourceManager;
        }

		/// <summary>
		/// The handle new device event
		/// </summary>   
        public void HandleNewDeviceEvent()
        {
            logger.Debug("NetworkDeviceController: HandleNewDeviceEvent Called...");
            AdaptorFactory af = AdaptorFactory.Instance;
            // A null adaptor skips the whole query: no message is shown and the properties keep
            // their earlier values.
            SnmpAdaptor sa = (SnmpAdaptor)af.GetAdaptor("Snmp");
            Hashtable settings = new Hashtable();
            String deviceIpAddress = ApplicationData.DeviceIP;
            SnmpTarget st = null;

            if (sa != null)
            {
                // The address is the only setting passed to GetTarget.
                settings["address"] = deviceIpAddress;
                try
                {
                    // Target creation is inside the try, so an unreachable or invalid address is
                    // reported through the error box.
                    st = (Fenvevo.Core.Adaptors.Snmp.SnmpTarget)af.GetTarget("Snmp", settings);

                    SNMPDeviceController SNMP = new SNMPDeviceController(sa, st);

                    logger.Debug("Getting Device Info");
                    // Properties are updated one at a time. If the print count query throws,
                    // SerialNumber holds the new value while PrintCount and ScanCount keep their
                    // earlier ones, which are 0 and null on a fresh instance.
                    String sn = SNMP.SnmpGetSerialNumber();
                    SerialNumber = sn;
                    logger.Debug("IP Address: " + deviceIpAddress + " Serial Number: " + sn);
                    int pc = SNMP.SnmpGetPrintCount();
                    PrintCount = pc;
                    logger.Debug("IP Address: " + deviceIpAddress + " Print Count: " + pc);
                    String sc = SNMP.SnmpGetScanCount();
                    ScanCount = sc;
                    logger.Debug("IP Address: " + deviceIpAddress + " Scan Count: " + sc);
                }
                catch (Exception e)
                {
                    // Right-to-left UI cultures get the mirrored message box options; the text is
                    // the same in both branches.
                    if (Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft)
                    {
                        MessageBox.Show(resmgr.GetString("ERR_MAILSLOTNORESPONSE"), resmgr.GetString("counter_monitor"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1,
                            MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign);
                    }
                    else
                    {
                        MessageBox.Show(resmgr.GetString("ERR_MAILSLOTNORESPONSE"), resmgr.GetString("counter_monitor"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    logger.Error("MainList: HandleNewDeviceEvent : Can not find device.");
                    logger.Debug(e.ToString());
                }
                // Runs after the try/catch, so the adaptor is released whether the query succeeded
                // or was reported as failed.
                af.FreeAdaptor(sa);
            }
        }
		/// <summary>
		/// Gets the serial number.
		/// </summary>
		/// <returns></returns>
		public string GetSerialNumber()
		{
			// Returns the stored value, which is null until HandleNewDeviceEvent has read it
			// successfully.
			logger.Info("NetworkDeviceController.GetSerialNumber() - SERIAL NUMBER: " + SerialNumber);
			return SerialNumber;
		}
		/// <summary>
		/// Gets the device status.
		/// </summary>
		/// <returns></returns>
		public string GetDeviceStatus(string ipAddress)
		{            
            logger.Debug("NetworkDeviceController: GetDeviceStatus Called...");
            AdaptorFactory af = AdaptorFactory.Instance;
            SnmpAdaptor sa = (SnmpAdaptor)af.GetAdaptor("Snmp");
            Hashtable settings = new Hashtable();
            SnmpTarget st = null;
            if (sa != null)
            {
                // Uses the caller's address, not ApplicationData.DeviceIP.
                settings["address"] = ipAddress;
                try
                {
                    st = (Fenvevo.Core.Adaptors.Snmp.SnmpTarget)af.GetTarget("Snmp", settings);

                    SNMPDeviceController SNMP = new SNMPDeviceController(sa, st);

                    logger.Debug("Getting Device Info");
                    String status = SNMP.SnmpGetStatus();
                    DeviceStatus = status;
                    logger.Debug("IP Address: " + ipAddress + " Device Status: " + status);
                }
                catch (Exception e)
                {
                    if (Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft)
                    {
                        MessageBox.Show(resmgr.GetString("ERR_MAILSLOTNORESPONSE"), resmgr.GetString("counter_monitor"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1,
                            MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign);
                    }
                    else
                    {
                        MessageBox.Show(resmgr.GetString("ERR_MAILSLOTNORESPONSE"), resmgr.GetString("counter_monitor"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    logger.Error("MainList: HandleNewDeviceEvent : Can not find device.");
                    logger.Debug(e.ToString());
                }
                // Freed on both success and failure, as in HandleNewDeviceEvent.
                af.FreeAdaptor(sa);
             }
            // After a failed query or a null adaptor this returns the previous status, which is
            // null if none was ever read.
            logger.Info("NetworkDeviceController.GetDeviceStatus() - STATUS: " + DeviceStatus);
			return DeviceStatus;
		}
        /// <summary>
        /// Gets the print count.
        /// </summary>
        /// <returns></returns>
        public int GetPrintCount()
        {
            // 0 until HandleNewDeviceEvent has read the count successfully.
            logger.Info("NetworkDeviceController.GetPrintCount() - PRINT COUNT: " + PrintCount.ToString());
            return PrintCount;
        }
        /// <summary>
        /// Gets the scan count.
        /// </summary>
        /// <returns></returns>
        public string GetScanCount()
        {
            // null until a scan count has been read.
            logger.Info("NetworkDeviceController.GetScanCount() - SCAN COUNT: " + ScanCount);
            return ScanCount;
        }
        /// <summary>
		/// Closes the handler.
        /// </summary>
		public bool CloseHandler()
		{
            // The method always returns true; it only logs the shutdown and releases nothing.
            bool result = true;
			logger.Info("############# Shutting down Counter Monitor #############");
            return result;
		}       
	}
}
