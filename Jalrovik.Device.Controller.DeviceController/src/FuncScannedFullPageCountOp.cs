/*
 * Reads three scan page counters from a device over SNMP, one get per counter, and lists their
 * OIDs. Each getter issues a single SendGet and converts the first value to an int. A null
 * response, a non-success status, a null value or a thrown exception leaves the result at 0, so 0
 * also stands for "not read". GetSupportedCounterOID returns the OIDs of the copier, fax and other
 * counters in that order, and they match the strings the getters query.
 */
namespace Jalrovik.Device.Controller.DeviceController
{
    using Fenvevo.Core.Adaptors.Interfaces;
    using Fenvevo.Core.Adaptors.Snmp;
    using log4net;
    using System;
    using System.Collections;
    using System.Security.Cryptography;

    public class FuncScannedFullPageCountOp
    {
        internal static ILog logger = LogManager.GetLogger("cntrMntr.log");

        /// <summary>
        /// Appended to the shared OID prefix in GetSupportedCounterOID; the results equal the OIDs
        /// hard-coded in GetScannedCopierCounter and GetScannedFaxCounter.
        /// </summary>
        private const string SCAN_COPIER_INDEX = "1.2";
        private const string SCAN_FAX_INDEX = "1.4";
        private const string DOT = ".";

        /// <summary>
        /// Returns 0 when the device gives no usable answer; the final count is logged either way.
        /// </summary>
        public int GetScannedOtherCounter(SnmpTarget target, ISnmpAdaptor snmpAdaptor)
        {

            int intScanOtherCounter = 0;
            string counter = "1.3.6.1.4.1.1347.42.3.1.4.1.1.1";
            try
            {
                SnmpData snmpData = snmpAdaptor.SendGet(target, counter);
                // A null result skips both branches, leaving the count at 0 without a debug entry.
                if (snmpData != null)
                {
                    if (snmpData.OpStatus == Fenvevo.Core.Adaptors.Snmp.SnmpWrapper.OperationStatus.SE_NO_ERROR)
                    {
                        SnmpValue snmpVal = snmpData.ToValue(0);
                        // Convert.ToInt32 throws if Num cannot be converted or is out of int
                        // range; the catch then leaves the count at 0.
                        if (snmpVal != null)
                            intScanOtherCounter = Convert.ToInt32(snmpVal.Num);
                    }
                    else
                    {
                        //messgaebox is not needed since, its a SNMP no response error (device offline)
                        logger.Debug("GetScannedOtherCounter() - SNMP No Response: Device offline");
                    }
                }
            }
            catch (Exception )
            {
                //messgaebox is not needed since, its a SNMP no response error (device offline)
                logger.Debug("GetScannedOtherCounter() - SNMP No Response: Device offline");
            }
            logger.Info("GetScannedOtherCounter() - Scanned Other Count: " + intScanOtherCounter.ToString());
            return intScanOtherCounter;
        }

        /// <summary>
        /// Same flow as GetScannedOtherCounter against the copier scan OID; returns 0 on any
        /// failure.
        /// </summary>
        public int GetScannedCopierCounter(SnmpTarget target, ISnmpAdaptor snmpAdaptor)
        {
            int intScanCopierCounter = 0;
            string counter = "1.3.6.1.4.1.1347.42.3.1.3.1.1.2";
            try
            {
                SnmpData snmpData = snmpAdaptor.SendGet(target, counter);
                if (snmpData != null)
                {
                    // The value is read only when OpStatus is SE_NO_ERROR; any other status is
                    // logged as no response and the count stays 0.
                    if (snmpData.OpStatus == Fenvevo.Core.Adaptors.Snmp.SnmpWrapper.OperationStatus.SE_NO_ERROR)
                    {
                        SnmpValue snmpVal = snmpData.ToValue(0);
                        if (snmpVal != null)
                            intScanCopierCounter = Convert.ToInt32(snmpVal.Num);
                    }
                    else
                    {
                        //messgaebox is not needed since, its a SNMP no response error (device offline)
                        logger.Debug("GetScannedCopierCounter() - SNMP No Response: Device offline");
                    }
                }
            }
            catch (Exception )
            {
                //messgaebox is not needed since, its a SNMP no response error (device offline)
                logger.Debug("GetScannedCopierCounter() - SNMP No Response: Device offline");
            }
            logger.Info("GetScannedCopierCounter() - Scanned Copier Count: " + intScanCopierCounter.ToString());
            return intScanCopierCounter;
        }
        /// <summary>
        /// Same flow against the fax scan OID; returns 0 on any failure.
        /// </summary>
        public int GetScannedFaxCounter(SnmpTarget target, ISnmpAdaptor snmpAdaptor)
        {
            int intScanFaxCounter = 0;
            string counter = "1.3.6.1.4.1.1347.42.3.1.3.1.1.4";
            try
            {
                SnmpData snmpData = snmpAdaptor.SendGet(target, counter);
                if (snmpData != null)
                {
                    if (snmpData.OpStatus == Fenvevo.Core.Adaptors.Snmp.SnmpWrapper.OperationStatus.SE_NO_ERROR)
                    {
                        SnmpValue snmpVal = snmpData.ToValue(0);
                        if (snmpVal != null)
                            intScanFaxCounter = Convert.ToInt32(snmpVal.Num);
                    }
                    else
                    {
                        //messgaebox is not needed since, its a SNMP no response error (device offline)
                        logger.Debug("GetScannedFaxCounter() - SNMP No Response: Device offline");
                    }
                }
            }
            catch (Exception )
            {
                //messgaebox is not needed since, its a SNMP no response error (device offline)
                logger.Debug("GetScannedFaxCounter() - SNMP No Response: Device offline");
            }
            logger.Info("GetScannedFaxCounter() - Scanned FAX Count: " + intScanFaxCounter.ToString());
            return intScanFaxCounter;
        }

        /// <summary>
        /// Order is copier, fax, then other; e.g. "1.2" yields "1.3.6.1.4.1.1347.42.3.1.3.1.1.2",
        /// the OID that GetScannedCopierCounter reads.
        /// </summary>
        public ArrayList GetSupportedCounterOID()
        {
            ArrayList outerCounter = new ArrayList();
            string[] Counter_MFP = { SCAN_COPIER_INDEX, SCAN_FAX_INDEX };

            foreach (string value in Counter_MFP)
            {
                string counter = "1.3.6.1.4.1.1347.42.3.1.3.1." + value;
                outerCounter.Add(counter);
            }
            // The other-scan OID uses a different prefix, so it is added as a full literal instead
            // of being built in the loop.
            outerCounter.Add("1.3.6.1.4.1.1347.42.3.1.4.1.1.1");
            return outerCounter;
        }
    }
}
