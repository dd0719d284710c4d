/*
 * Queries one networked printer over SNMP and turns the replies into localized status text, a
 * serial number, support values and page counters. Each public method resolves its target the same
 * way: it uses the target given to the constructor, or else builds one from parameters. It sends
 * its requests through the adaptor obtained from AdaptorFactory. Status takes three GetNext
 * requests in a fixed order, and GetStatusString maps their numeric codes to a resource string.
 * The counter lists are delegated to FuncBasePrintedFullPageCountOp and
 * FuncScannedFullPageCountOp. The single-value getters catch exceptions from their request and
 * fall back to an empty string or zero, while the status query falls back to null.
 */
using Fenvevo.Core.Adaptors;
using Fenvevo.Core.Adaptors.Interfaces;
using Fenvevo.Core.Adaptors.Snmp;
using Jalrovik.CoreServices.Common;
using Jalrovik.CoreServices.Common.Localization;
using log4net;
using System;
using System.Collections;
using System.Resources;
namespace Jalrovik.Device.Controller.DeviceController
{
    public class SNMPDeviceController
    {
        /// <summary>
        /// Static, so one logger is shared by all instances; the status path logs raw codes at
        /// Debug level and exceptions at Error level.
        /// </summary>
        internal static ILog logger = LogManager.GetLogger("cntrMntr.log");

        private ISnmpAdaptor snmpAdaptor;
        private SnmpParams parameters;
        /// <summary>
        /// When non-null, every query uses this target; otherwise each call builds a target from
        /// parameters, which the constructor sets to null.
        /// </summary>
        private SnmpTarget _target;
        /// <summary>
        /// Supplies the localized status_ready, status_error, status_processing and status_offline
        /// strings.
        /// </summary>
        private readonly ResourceManager resmgr;
        
        public SNMPDeviceController(ISnmpAdaptor adapter, SnmpTarget target)
        {
            resmgr = CommonStringResourceManager.StringResourceManager;
            // Every request in this class goes through the adaptor returned by the factory
            // singleton.
            snmpAdaptor = AdaptorFactory.Instance.GetSnmpAdaptor();
            parameters = null;
            _target = target;
        }

        public string SnmpGetStatus()
        {
            string strStatus;

            // -1 marks a code that was never read. Convert.ToSByte throws OverflowException
            // outside -128..127, and the catch below turns that into a null result.
            sbyte detectedErrorState = -1,
                    deviceStatus = -1,
                    printerStatus = -1;
            SnmpTarget target = (_target != null) ?
                _target : new SnmpTarget(parameters.ToHashtable());
            try
            {
                // GetNext on the hrDeviceStatus column returns its first instance, so the table
                // index need not be known. This query also serves as the reachability test: a null
                // reply or a failed operation returns the offline string before any other request
                // is sent.
                SnmpData data = snmpAdaptor.SendGetNext(target, "1.3.6.1.2.1.25.3.2.1.5");
                if (data != null)
                {
                    if (data.OpStatus == SnmpWrapper.OperationStatus.SUCCESS)
                    {
                        SnmpValue value = data.ToValue(0);
                        if (value != null)
                            deviceStatus = Convert.ToSByte(value.Num);
                    }
                    else
                    {
                        logger.Debug("SNMP No Response: Device offline");
                        return resmgr.GetString("status_offline");
                    }
                }
                else
                {
                    return resmgr.GetString("status_offline");
                }

                // From here a failed operation returns null rather than offline, while a null
                // reply only leaves the code at -1 and continues.
                data = snmpAdaptor.SendGetNext(target, "1.3.6.1.2.1.25.3.5.1.1");
                if (data != null)
                {
                    if (data.OpStatus == SnmpWrapper.OperationStatus.SUCCESS)
                    {
                        SnmpValue value = data.ToValue(0);
                        if (value != null)
                            printerStatus = Convert.ToSByte(value.Num);
                    }
                    else
                    {
                        return null;
                    }
                }

                data = snmpAdaptor.SendGetNext(target, ".1.3.6.1.2.1.25.3.5.1.2");
                if (data != null)
                {
                    if (data.OpStatus == SnmpWrapper.OperationStatus.SUCCESS)
                    {
                        SnmpValue value = data.ToValue(0);
                        // hrPrinterDetectedErrorState is a bit string, and only its first octet is
                        // used, kept bit for bit (a first octet above 127 is negative).
                        if (1 <= value.Octet.Length)
                            detectedErrorState = unchecked((sbyte)value.Octet[0]);
                    }
                    else
                    {
                        return null;
                    }
                }

                logger.DebugFormat("DeviceInfo deviceStatus code: {0}, printerStatus code: {1}, detectedError code: {2}",
                    deviceStatus,
                    printerStatus,
                    detectedErrorState);

                // Called only when all three requests got past their failure checks; unread codes
                // arrive as -1.
                strStatus = this.GetStatusString(detectedErrorState, deviceStatus, printerStatus);
            }
            catch (Exception ex)
            {
                // Any exception yields null rather than an offline or error string.
                logger.Error("SnmpGetStatus: Exception occured - " + ex.Message);
                strStatus = null;
            }

            return strStatus;
        }

        /// <summary>
        /// The first error-state octet takes priority. Any value other than 0 or -1 gives ready if
        /// bit 0x20 is set and error otherwise. For example, octet 0x24 is 36, and 36 &amp; 0x20 =
        /// 32, so the result is ready; octet 0x80 is -128, and -128 &amp; 0x20 = 0, so the result
        /// is error. An octet of 0xFF also becomes -1 and falls through like an unread value.
        /// </summary>
        private string GetStatusString(sbyte detectedErrorState, sbyte deviceStatus, sbyte printerStatus)
        {
            const int STAT_BIT_READY = 0x00000020;
            string strStatus;
            if (detectedErrorState != 0 && detectedErrorState != -1)
            {
                if ((detectedErrorState & STAT_BIT_READY) > 0)
                    strStatus = resmgr.GetString("status_ready");
                else
                    strStatus = resmgr.GetString("status_error");
            }
            else
            {
                // With no error bits, printer status 4 (printing in the Host Resources MIB) wins,
                // then device status 2 (running) means ready; anything else, including an unread
                // -1, gives error.
                if (printerStatus == 4)
                {
                    strStatus = resmgr.GetString("status_processing");
                }
                else
                {
                    if (deviceStatus == 2)
                        strStatus = resmgr.GetString("status_ready");
                    else
                        strStatus = resmgr.GetString("status_error");
                }
            }

            return strStatus;
        }

        public string SnmpGetSerialNumber()
        {
            string _serialno = "";
            SnmpData data;
            SnmpTarget target = (_target != null) ?
                _target : new SnmpTarget(parameters.ToHashtable());
            try
            {
                // A plain Get on one fixed instance. Concatenating with "" converts the reply
                // through ToString, and a failed operation or any exception leaves the empty
                // string.
                data = snmpAdaptor.SendGet(target, "1.3.6.1.4.1.1347.43.5.1.1.28.1");
                if (data != null)
                {
                    if (data.OpStatus == SnmpWrapper.OperationStatus.SUCCESS)
                        _serialno = "" + data.ToValue(0);
                }
            }
            catch (Exception)
            {
                _serialno = "";
            }
            return _serialno;
        }

        public int SnmpGetPrintCount()
        {
            int _count = 0;
            SnmpData data;
            SnmpTarget target = (_target != null) ?
                _target : new SnmpTarget(parameters.ToHashtable());
            try
            {
                // prtMarkerLifeCount for device 1, marker 1 in the Printer MIB.
                data = snmpAdaptor.SendGet(target, "1.3.6.1.2.1.43.10.2.1.4.1.1");
                if (data != null)
                {
                    if (data.OpStatus == SnmpWrapper.OperationStatus.SUCCESS)
                        _count = Int32.Parse("" + data.ToValue(0));
                }
            }
            catch (Exception)
            {
                _count = 0;
            }
            return _count;
        }

        public string SnmpGetScanCount()
        {
            string _count = "";
            SnmpData data;
            SnmpTarget target = (_target != null) ?
                _target : new SnmpTarget(parameters.ToHashtable());
            try
            {
                // The empty catch keeps the initial empty string, because _count is assigned only
                // after the value has been converted.
                data = snmpAdaptor.SendGet(target, "1.3.6.1.4.1.1347.46.10.1.1.5.3");
                if (data != null)
                {
                    if (data.OpStatus == SnmpWrapper.OperationStatus.SUCCESS)
                        _count = "" + data.ToValue(0);
                }
            }
            catch (Exception)
            {
            }
            return _count;
        }

        public ArrayList SnmpGetFuncBasePrintedCount()
        {
            FuncBasePrintedFullPageCountOp _funcBasePrintedFullPageCountOp;
            SnmpTarget target = (_target != null) ?
             _target : new SnmpTarget(parameters.ToHashtable());
            _funcBasePrintedFullPageCountOp = new FuncBasePrintedFullPageCountOp();
            // A new counter op is created on each call, and its list is returned exactly as that
            // op builds it.
            return _funcBasePrintedFullPageCountOp.GetFunctionCounters(target, snmpAdaptor);


        }
        public ArrayList SnmpGetFullScanCount()
        {
            // Entries are strings in a fixed order: copy, fax (only when fax is supported), other,
            // then total.
            ArrayList _count = new ArrayList();
            int _copyScanCounterFullPage;
            int _faxScanCounterFullPage = 0;
            int _otherScanCounterFullPage;
            int _totalScanCounterFullPage;

            SnmpTarget target = (_target != null) ?
                _target : new SnmpTarget(parameters.ToHashtable());
            FuncScannedFullPageCountOp _funcScannedFullPageCountOp = new FuncScannedFullPageCountOp();
            _otherScanCounterFullPage = _funcScannedFullPageCountOp.GetScannedOtherCounter(target, snmpAdaptor);
            _copyScanCounterFullPage = _funcScannedFullPageCountOp.GetScannedCopierCounter(target, snmpAdaptor);
            _totalScanCounterFullPage = _otherScanCounterFullPage + _copyScanCounterFullPage;
            // The fax counter is queried, added to the total and listed only when IsFAXSupported
            // is true. For example, other 10, copy 5 and fax 3 give "5","3","10","18"; without fax
            // support the same device gives "5","10","15".
            if (ApplicationData.IsFAXSupported)
            {
                _faxScanCounterFullPage = _funcScannedFullPageCountOp.GetScannedFaxCounter(target, snmpAdaptor);
                _totalScanCounterFullPage += _faxScanCounterFullPage;
            }

            _count.Add("" + _copyScanCounterFullPage);
            if (ApplicationData.IsFAXSupported)
                _count.Add("" + _faxScanCounterFullPage);
            _count.Add("" + _otherScanCounterFullPage);
            _count.Add("" + _totalScanCounterFullPage);
            return _count;
        }
        public ArrayList SnmpGetPrintCount_Printer()
        {
            logger.Debug("SnmpGetPrintCount_Printer() method - START");
            SnmpTarget target = (_target != null) ?
             _target : new SnmpTarget(parameters.ToHashtable());
            FuncBasePrintedFullPageCountOp _funcBasePrintedFullPageCountOp;
            _funcBasePrintedFullPageCountOp = new FuncBasePrintedFullPageCountOp();
            // Delegates to the printer-only counter query of the same op type used by
            // SnmpGetFuncBasePrintedCount.
            return _funcBasePrintedFullPageCountOp.GetFunctionCounters_Printer(target, snmpAdaptor);
        }

        public string SnmpGetFaxSupport()
        {
            SnmpTarget target = (_target != null) ?
            _target : new SnmpTarget(parameters.ToHashtable());
            string _fax_support = "";
            SnmpData data;
            try
            {

                // The reply text is returned unchanged for the caller to interpret; an empty
                // string means no answer, a failed operation or an exception.
                data = snmpAdaptor.SendGet(target, "1.3.6.1.4.1.1347.45.8.1.1.14.4");
                if (data != null)
                {
                    if (data.OpStatus == SnmpWrapper.OperationStatus.SUCCESS)
                        _fax_support = "" + data.ToValue(0);
                }
            }
            catch (Exception)
            {
                _fax_support = "";
            }
            return _fax_support;
        }
        public string SnmpGetScanSupport()
        {
            SnmpTarget target = (_target != null) ?
            _target : new SnmpTarget(parameters.ToHashtable());
            string _scan_support = "";
            SnmpData data;

            try
            {
                // Same pattern as SnmpGetFaxSupport on a different instance; an empty string means
                // no usable reply.
                data = snmpAdaptor.SendGet(target, "1.3.6.1.4.1.1347.46.8.1.1.3.3.1");
                if (data != null)
                {
                    if (data.OpStatus == SnmpWrapper.OperationStatus.SUCCESS)
                        _scan_support = "" + data.ToValue(0);
                }
            }
            catch (System.Exception)
            {
                _scan_support = "";
            }
            return _scan_support;
        }
    }
}
