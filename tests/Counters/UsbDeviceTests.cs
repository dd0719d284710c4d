using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using Jalrovik.CoreServices.Common;
using Jalrovik.Device.Controller.DeviceController;
using Xunit;

namespace Tests.Counters
{
    /// <summary>
    /// Talks to the USB printer's stand-in (stubs/UsbPrinter) through the kernel32 mailslot
    /// stand-in, both in this test's own mailslot folder.
    /// </summary>
    public class UsbDeviceTests : WorkingFolder
    {
        private static string Printer()
        {
            // tests/bin/CONFIGURATION/net48 -> stubs/UsbPrinter/bin/CONFIGURATION/net48
            DirectoryInfo bin = new DirectoryInfo(Path.GetDirectoryName(typeof(UsbDeviceTests).Assembly.Location));
            return Path.Combine(bin.Parent.Parent.Parent.Parent.FullName, "stubs", "UsbPrinter", "bin", bin.Parent.Name, bin.Name, "UsbPrinter.exe");
        }

        /// <summary>
        /// Invokes a private instance method and returns its boxed result.
        /// </summary>
        private static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        [Fact]
        public void UsbPrinterStatusSerialAndCountsAreRead()
        {
            // Short, as a socket path is at most 107 bytes.
            string slots = Path.Combine(Path.GetTempPath(), "slots-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            // This process, where the controller runs, and the child, through its own environment,
            // must both see the same MAILSLOT_DIR so their mailslots meet in one folder.
            Environment.SetEnvironmentVariable("MAILSLOT_DIR", slots);
            File.WriteAllText("device.txt", "status = 10001\ndisplay = Ready\n1.3.6.1.4.1.1347.43.5.1.1.28.1 = 54455354\n1.3.6.1.2.1.43.10.2.1.4.1.1 = 77\n");
            ApplicationData.DeviceName = "Test Printer";
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Printer() + "\" \"Test Printer\" device.txt") { UseShellExecute = false };
            start.EnvironmentVariables["MAILSLOT_DIR"] = slots;
            using (Process printer = Process.Start(start))
            {
                USBDeviceController device = null;
                try
                {
                    for (int wait = 0; wait < 100 && !(Directory.Exists(slots) && Directory.GetFileSystemEntries(slots).Length > 0); wait++)
                    {
                        Thread.Sleep(100);
                    }
                    device = new USBDeviceController();

                    Assert.Equal("Ready", device.GetDeviceStatus());
                    Assert.Equal("TEST", device.GetSerialNumber());
                    Assert.Equal(77, device.GetPrintCount());
                    // The device file has no scan counter, so the printer answers STATUS=2.
                    Assert.Null(device.GetScanCount());
                }
                finally
                {
                    device?.CloseHandler();
                    printer.Kill();
                    Directory.Delete(slots, true);
                    Environment.SetEnvironmentVariable("MAILSLOT_DIR", null);
                }
            }
        }

        [Fact]
        public void HexSerialNumbersAndPjlRepliesAreDecoded()
        {
            USBDeviceController device = new USBDeviceController();
            // ConvertFromHexToString still works after CloseHandler. It takes dash-separated hex
            // pairs.
            device.CloseHandler();
            Assert.Equal("SN-1", device.ConvertFromHexToString("53-4E-2D-31"));

            MailSlotController controller = new MailSlotController();
            // With true, GetValueFromPJLResponse returns the CODE= value of an INFO STATUS reply.
            // With false, it returns the unquoted VALUE= of a KGETOBJ reply.
            Assert.Equal("10001", Call(controller, "GetValueFromPJLResponse", "@PJL INFO STATUS\r\nCODE=10001\r\nDISPLAY=\"Ready\"\r\n", true));
            Assert.Equal("1500", Call(controller, "GetValueFromPJLResponse", "@PJL KGETOBJ OBJ=\"#1.3.6.1\" STATUS=0 TYPE=INTEGER VALUE=\"1500\"\r\n", false));
            // RetrieveValue returns the raw text between the two markers, trailing space included,
            // and returns "none" when the start marker is absent.
            Assert.Equal("0 ", Call(controller, "RetrieveValue", "@PJL KGETOBJ OBJ=\"#1.3.6.1\" STATUS=0 TYPE=INTEGER VALUE=\"1500\"", "STATUS=", "TYPE"));
            Assert.Equal("none", Call(controller, "RetrieveValue", "@PJL INFO STATUS\r\nCODE=10001", "STATUS=", "TYPE"));
        }
    }
}
