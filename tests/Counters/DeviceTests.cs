using System.Collections;
using System.Reflection;
using Fenvevo.Core.Adaptors;
using Fenvevo.Core.Adaptors.Snmp;
using Jalrovik.CoreServices.Common;
using Jalrovik.Device.Controller.DeviceController;
using Xunit;

namespace Tests.Counters
{
    /// <summary>
    /// Reads the network printer's stand-in, Debian's snmpd with stubs/snmpd/printer.conf on
    /// 127.0.0.1 (test.sh starts it).
    /// </summary>
    public class DeviceTests
    {
        private static SNMPDeviceController Printer(int port = 161)
        {
            // The port is a parameter so that a closed port (1) can be used to produce the Offline
            // result.
            Hashtable settings = new Hashtable { { "address", "127.0.0.1" }, { "port", port }, { "timeout", 500 } };
            return new SNMPDeviceController(null, (SnmpTarget)AdaptorFactory.Instance.GetTarget("Snmp", settings));
        }

        private static string Status(sbyte detectedErrorState, sbyte deviceStatus, sbyte printerStatus)
        {
            // The arguments are boxed sbyte values so they match the private method's parameter
            // types.
            return (string)typeof(SNMPDeviceController).GetMethod("GetStatusString", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Printer(), new object[] { detectedErrorState, deviceStatus, printerStatus });
        }

        [Fact]
        public void StatusIsReadAndMappedFromTheErrorBitsAndStatusCodes()
        {
            Assert.Equal("Ready", Printer().SnmpGetStatus());
            Assert.Equal("Offline", Printer(port: 1).SnmpGetStatus());

            Assert.Equal("Ready", Status(0x24, 5, 5));
            Assert.Equal("Error", Status(0x04, 2, 3));
            Assert.Equal("Processing", Status(0, 5, 4));
            // The sign bit alone (0x80, which needs unchecked because it is out of sbyte range)
            // reads Error, while -1 with every bit set reads Ready. The result therefore does not
            // follow from the sign alone.
            Assert.Equal("Ready", Status(-1, 2, 3));
            Assert.Equal("Error", Status(0, 3, 3));
            Assert.Equal("Error", Status(unchecked((sbyte)0x80), 2, 3));
        }

        [Fact]
        public void SerialNumberAndCountsAreRead()
        {
            SNMPDeviceController printer = Printer();

            // The print count comes back as an int and the scan count as a string.
            // SnmpGetPrintCount_Printer returns three values whose last matches the total of 1500
            // (1200 + 300).
            Assert.Equal("SNMPSTANDIN1", printer.SnmpGetSerialNumber());
            Assert.Equal(1500, printer.SnmpGetPrintCount());
            Assert.Equal("420", printer.SnmpGetScanCount());
            Assert.Equal(new object[] { "1200", "300", "1500" }, printer.SnmpGetPrintCount_Printer().ToArray());
        }

        [Fact]
        public void FunctionCountersFollowFaxSupport()
        {
            // ApplicationData.IsFAXSupported is static, so the finally block resets it for the
            // other tests.
            SNMPDeviceController printer = Printer();
            try
            {
                // With fax on, each printed row has a third column, with "-" where there is no
                // value. The scan list has four entries ending in the total 420 (260 + 40 + 120).
                ApplicationData.IsFAXSupported = true;
                ArrayList printed = printer.SnmpGetFuncBasePrintedCount();
                Assert.Equal(new object[] { "700", "250", "100" }, ((ArrayList)printed[0]).ToArray());
                Assert.Equal(new object[] { "300", "150", "-" }, ((ArrayList)printed[1]).ToArray());
                Assert.Equal(new object[] { "260", "40", "120", "420" }, printer.SnmpGetFullScanCount().ToArray());

                // With fax off, the third printed column and the scan entry 40 drop out, so the
                // total becomes 380 (260 + 120).
                ApplicationData.IsFAXSupported = false;
                Assert.Equal(new object[] { "700", "250" }, ((ArrayList)printer.SnmpGetFuncBasePrintedCount()[0]).ToArray());
                Assert.Equal(new object[] { "260", "120", "380" }, printer.SnmpGetFullScanCount().ToArray());
            }
            finally
            {
                ApplicationData.IsFAXSupported = false;
            }
        }

        [Fact]
        public void ModelHandlerKnowsTheGroupsOfTheDrivers()
        {
            // The bare model name has a group while the PCL6 driver name has none, yet the fax and
            // printer checks accept full driver names. DoesBelongToAnyGroup is true here even
            // though the list also holds an unknown group.
            ModelHandler models = ModelHandler.Instance;

            Assert.Equal("Sirius_MFP_1_5_4in1", models.GetGroupName("SR-M154"));
            Assert.Equal("", models.GetGroupName("SR-M154 PCL6"));
            Assert.True(models.IsDeviceFAXCapable("SR-M154 PCL6"));
            Assert.False(models.IsDeviceFAXCapable("SR-M153 PCL6"));
            Assert.True(models.IsPrinterDevice("PT-EP300 PS"));
            Assert.False(models.IsPrinterDevice("PT-EM300 PS"));
            Assert.True(models.DoesBelongToAnyGroup("PT-M300", new[] { "Pictor_MFP", "Unknown" }));
        }
    }
}
