/*
 * Reads the device's function-based printed page counters over SNMP and builds the matching OID
 * strings without contacting the device. GetFunctionCounters walks a two-row grid of OIDs with one
 * column per function index, and GetFunctionCounters_Printer reads two counters and appends their
 * total; both return the values as strings. GetSupportedCounterOID and GetSupportedCounterOID_PRT
 * produce the same OID strings as those two readers, but the first always includes the fax column.
 * The methods share no state apart from the static logger.
 */
namespace Jalrovik.Device.Controller.DeviceController
{
    using Fenvevo.Core.Adaptors.Interfaces;
    using Fenvevo.Core.Adaptors.Snmp;
    using Jalrovik.CoreServices.Common;
    using log4net;
    using System;
    using System.Collections;
    using System.Security.Cryptography;

    public class FuncBasePrintedFullPageCountOp
    {
        /// <summary>
        /// Static logger shared by every instance; the string is the log4net logger name.
        /// </summary>
        internal static ILog logger = LogManager.GetLogger("cntrMntr.log");

        private const string DOT = ".";
        private const string DASH = "-";

        /// <summary>
        /// These indexes form the next-to-last arc of each function counter OID; FAX_INDEX is
        /// queried only when ApplicationData.IsFAXSupported is true.
        /// </summary>
        private const int PRINTER_INDEX = 1;
        private const int COPIER_INDEX = 2;
        private const int FAX_INDEX = 4;

        /// <summary>
        /// Appended as the last two arcs of the printer counter OID in GetFunctionCounters_Printer
        /// and GetSupportedCounterOID_PRT.
        /// </summary>
        private const string PRT_MONO_INDEX = "1.1";
        private const string PRT_COLOR_INDEX = "1.2";

        /// <summary>
        /// [public] Initializes a new instance of the FuncBasePrintedFullPageCountOp class.
        /// </summary>
        public FuncBasePrintedFullPageCountOp() { }

        /// <summary>
        /// [public] Gets the printed counter of copier.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="snmpAdaptor">The snmp adaptor.</param>
        /// <returns>The counters; incomplete if an error happened.</returns>
        public ArrayList GetFunctionCounters(SnmpTarget target, ISnmpAdaptor snmpAdaptor)
        {
            logger.Info("GetFunctionCounters() - START ");
            ArrayList outerCounter = new ArrayList();
            const int MAX_ROW_ITEMS = 3;

            // Column order of every row is printer, copier, then fax when supported.
            ArrayList snmpCounter = new ArrayList
            {
                PRINTER_INDEX,
                COPIER_INDEX
            };

            //When FAX installed
            if (ApplicationData.IsFAXSupported)
            {
                snmpCounter.Add(FAX_INDEX);
            }

            try
            {
                SnmpData snmpData = null;

                // MAX_ROW_ITEMS - 1 is 2, so i runs 1 then 2 and the result has two rows.
                for (int i = 1; i <= MAX_ROW_ITEMS-1; i++)
                {
                    ArrayList innerCounter = new ArrayList();
                    foreach (int value in snmpCounter)
                    {
                        // For example, value 2 and i 1 give "1.3.6.1.4.1.1347.42.3.1.2.1.1.2.1".
                        string counter = "1.3.6.1.4.1.1347.42.3.1.2.1.1." + value.ToString() + DOT + i.ToString();

                        snmpData = snmpAdaptor.SendGet(target, counter);

                        if (ApplicationData.IsFAXSupported)
                        {
                            // With fax supported, the fax cell of the second row holds "-" instead
                            // of the device value, so each row still has three cells.
                            if (value == FAX_INDEX && i == MAX_ROW_ITEMS-1)
                            {
                                innerCounter.Add(DASH);
                            }
                            else
                            {
                                innerCounter.Add(snmpData.ToValue(0).ToString());
                            }
                        }

                        else
                        {
                            innerCounter.Add(snmpData.ToValue(0).ToString());
                        }
                    }
                    // A row is added only after all its cells succeed; if a get or ToValue throws
                    // mid-row, that partial row is dropped and only the finished rows are
                    // returned.
                    outerCounter.Add(innerCounter);
                }
            }
            catch (Exception )
            {
                //messgaebox is not needed since, its a SNMP no response error (device offline)
                logger.Debug("GetFunctionCounters() - SNMP No Response: Device offline");
            }
            return outerCounter;
        }

        /// <summary>
        /// [public] Gets the printed counter of printer.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="snmpAdaptor">The snmp adaptor.</param>
        /// <returns>The counters; incomplete if an error happened.</returns>
        public ArrayList GetFunctionCounters_Printer(SnmpTarget target, ISnmpAdaptor snmpAdaptor)
        {
            logger.Info("GetFunctionCounters_Printer() - START ");
            ArrayList outerCounter = new ArrayList();

            string[] Counter_PRT = { PRT_MONO_INDEX, PRT_COLOR_INDEX };

            // Running total of the values read, appended as the last entry.
            int sum = 0;
            try
            {                
                SnmpData snmpData = null;
                foreach (string value in Counter_PRT)
                {
                    string counter = "1.3.6.1.4.1.1347.42.2.2.1.1.3." + value;

                    snmpData = snmpAdaptor.SendGet(target, counter);                    
                    // int.Parse throws on a non-numeric reply; the catch then returns only the
                    // entries added before it, without the total.
                    sum += int.Parse(snmpData.ToValue(0).ToString());

                    outerCounter.Add(snmpData.ToValue(0).ToString());
                }
                // The result is [first, second, total]; e.g. replies 120 and 30 give ["120", "30",
                // "150"].
                outerCounter.Add(sum.ToString());
            }
            catch (Exception )
            {
                //messgaebox is not needed since, its a SNMP no response error (device offline)
                logger.Debug("GetFunctionCounters() - SNMP No Response: Device offline");
            }
            return outerCounter;
        }

        /// <summary>
        /// Builds two rows of three OIDs in the same layout as GetFunctionCounters, always with the
        /// fax column and without any SNMP traffic.
        /// </summary>
        public ArrayList GetSupportedCounterOID()
        {
            ArrayList outerCounter = new ArrayList();
            const int MAX_ROW_ITEMS = 3;

            ArrayList snmpCounterIndex = new ArrayList
            {
                PRINTER_INDEX,
                COPIER_INDEX,
                FAX_INDEX
            };

            for (int i = 1; i < MAX_ROW_ITEMS; i++)
            {
                ArrayList innerCounter = new ArrayList();
                foreach (int value in snmpCounterIndex)
                {
                    string counter = "1.3.6.1.4.1.1347.42.3.1.2.1.1." + value.ToString() + DOT + i.ToString();
                    innerCounter.Add(counter);
                }
                outerCounter.Add(innerCounter);
            }
            return outerCounter;
        }

        /// <summary>
        /// Returns the two OIDs that GetFunctionCounters_Printer reads, in the same order.
        /// </summary>
        public ArrayList GetSupportedCounterOID_PRT()
        {
            ArrayList outerCounter = new ArrayList();
            
            string[] Counter_PRT = { PRT_MONO_INDEX, PRT_COLOR_INDEX };

            foreach (string value in Counter_PRT)
            {
                string counter = "1.3.6.1.4.1.1347.42.2.2.1.1.3." + value;
                outerCounter.Add(counter);
            }

            return outerCounter;
        }
    }
}
