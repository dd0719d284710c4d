/*
 * Command-line driver for a printer's counters. Main checks the argument count, fills the shared
 * ApplicationData with the device address, name and model flags, and picks a network or USB
 * controller. Run reads the status, serial number and page counts, then branches: status and
 * dialog also read the per-function counters and print or export them, send exports one file and
 * sends it at once, and schedule saves a schedule with server settings and keeps ScheduledSending
 * running. The USB controller is kept in MailSlotControllerData, where the sending code reads it,
 * and Main closes it on every exit path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Fenvevo.Core.Adaptors;
using Fenvevo.Core.Adaptors.Snmp;
using Jalrovik.CoreServices.Common;
using Jalrovik.CoreServices.Services.Configuration;
using Jalrovik.CounterFileSending.Controller;
using Jalrovik.CounterFileSending.Scheduler;
using Jalrovik.CounterFileSending.ValueObjects;
using Jalrovik.Device.Controller.DeviceController;

namespace CounterExample
{
    /// <summary>
    /// The counter tool's part for a network printer (ADDRESS) or a USB one ("usb"), in the
    /// working folder:
    ///   CounterExample ADDRESS|usb NAME DRIVER status
    ///   CounterExample ADDRESS|usb NAME DRIVER dialog
    ///   CounterExample ADDRESS|usb NAME DRIVER send csv|xml
    ///   CounterExample ADDRESS|usb NAME DRIVER schedule csv|xml daily|weekly|monthly HH:MM DAY|DATE SERVER FOLDER USER PASSWORD
    /// DAY is a day of the week (Monday ...) for weekly, DATE a day of the month for monthly, "-" otherwise.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            // Needs 4 arguments for status or dialog, exactly 5 for send and 12 for schedule; for
            // example "send" with 4 arguments prints usage and exits 2. Other command words pass
            // this check and are rejected in Run.
            if (args.Length < 4 || (args[3] == "send" && args.Length != 5) || (args[3] == "schedule" && args.Length != 12))
            {
                Console.WriteLine("usage: CounterExample ADDRESS|usb NAME DRIVER status | dialog | send csv|xml | schedule csv|xml daily|weekly|monthly HH:MM DAY|DATE SERVER FOLDER USER PASSWORD");
                return 2;
            }
            // Only the exact lower-case word "usb" selects USB; args[0] is still stored as
            // DeviceIP in that case.
            bool usb = args[0] == "usb";
            ApplicationData.ConnectionMode = usb ? ApplicationData.Connection.USB : ApplicationData.Connection.Network;
            ApplicationData.DeviceIP = args[0];
            ApplicationData.DeviceName = args[1];
            ApplicationData.DriverName = args[2];
            // Both model flags come from the driver name, and they later decide which counters are
            // sent and shown.
            ApplicationData.IsFAXSupported = ModelHandler.Instance.IsDeviceFAXCapable(args[2]);
            ApplicationData.IsPrinterModel = ModelHandler.Instance.IsPrinterDevice(args[2]);
            Directory.CreateDirectory(FinalDefinition.APP_DATA);

            // Created for both connection kinds; on USB it is passed along but not used.
            NetworkDeviceController device = new NetworkDeviceController();
            if (usb)
            {
                // As the counter tool does: SendFileController.ScheduledSending reads the device here.
                MailSlotControllerData.UsbDeviceController = new USBDeviceController();
            }
            try
            {
                // Run's result is the exit code: 0 on success, 1 when the device is offline or
                // sending or saving fails, 2 for an unknown command.
                return Run(args, usb, device, MailSlotControllerData.UsbDeviceController);
            }
            finally
            {
                // Ends the USB controller's mailslot server thread.
                MailSlotControllerData.UsbDeviceController?.CloseHandler();
            }
        }

        private static int Run(string[] args, bool usb, NetworkDeviceController device, USBDeviceController usbDevice)
        {
            string status = usb ? usbDevice.GetDeviceStatus() : device.GetDeviceStatus(ApplicationData.DeviceIP);
            Console.WriteLine("Status: " + status);
            // Compared with the controller's localized offline text; an offline device stops here
            // before any counter is read.
            if (status == NetworkDeviceController.resmgr.GetString("status_offline"))
            {
                return 1;
            }
            if (!usb)
            {
                // Runs for network devices only, before the serial number is read.
                device.HandleNewDeviceEvent();
            }
            ApplicationData.SerialNumber = usb ? usbDevice.GetSerialNumber() : device.GetSerialNumber();
            int printCount = usb ? usbDevice.GetPrintCount() : device.GetPrintCount();
            string scanCount = usb ? usbDevice.GetScanCount() : device.GetScanCount();

            switch (args[3])
            {
                case "status":
                case "dialog":
                    // The function counters, read only for the two commands that use them.
                    SnmpTarget target = (SnmpTarget)AdaptorFactory.Instance.GetTarget("Snmp", new Hashtable { { "address", ApplicationData.DeviceIP } });
                    SNMPDeviceController snmp = new SNMPDeviceController(null, target);
                    // Each of the three lists comes from the USB controller or from SNMP, matching
                    // the connection kind.
                    ArrayList printed = usb ? usbDevice.GetFuncBasePrintedCount() : snmp.SnmpGetFuncBasePrintedCount();
                    ArrayList scanned = usb ? usbDevice.GetFuncBaseScannedCount() : snmp.SnmpGetFullScanCount();
                    ArrayList printerOnly = usb ? usbDevice.GetFuncBasePrintedCount_PRT() : snmp.SnmpGetPrintCount_Printer();
                    if (args[3] == "status")
                    {
                        ShowCounters(printCount, scanCount, printed, scanned, printerOnly);
                    }
                    else
                    {
                        ExportInDialog(printed, scanned, printerOnly);
                    }
                    return 0;
                case "send":
                    // A printer model sends only the print count; other models also send the scan
                    // count.
                    List<string> counters = new List<string> { printCount.ToString() };
                    if (!ApplicationData.IsPrinterModel)
                    {
                        counters.Add(scanCount);
                    }
                    // The path of the exported file is what ManualSending sends next.
                    string file = new ExportController(args[4]).StartExport(counters, false);
                    Console.WriteLine("Exported " + file);
                    bool sent = new SendFileController().ManualSending(file);
                    Console.WriteLine(sent ? "Sent." : "Not sent.");
                    return sent ? 0 : 1;
                case "schedule":
                    return Schedule(args);
                default:
                    Console.WriteLine("unknown command " + args[3]);
                    return 2;
            }
        }

        private static void ShowCounters(int printCount, string scanCount, ArrayList printed, ArrayList scanned, ArrayList printerOnly)
        {
            Console.WriteLine("Serial number: " + ApplicationData.SerialNumber);
            Console.WriteLine("Printed pages: " + printCount);
            Console.WriteLine("Scanned pages: " + scanCount);
            if (ApplicationData.IsPrinterModel)
            {
                Console.WriteLine("Printed black and white, colour, total: " + string.Join(", ", printerOnly.ToArray()));
                return;
            }
            foreach (ArrayList row in printed)
            {
                Console.WriteLine("Printed by printer, copier" + (ApplicationData.IsFAXSupported ? ", fax" : "") + ": " + string.Join(", ", row.ToArray()));
            }
            Console.WriteLine("Scanned by copier, " + (ApplicationData.IsFAXSupported ? "fax, " : "") + "other, total: " + string.Join(", ", scanned.ToArray()));
        }

        /// <summary>
        /// The counter tool's export through a save dialog: the printed pages per function (both
        /// image modes added up), the totals, the scanned pages, or for a printer model its own list.
        /// </summary>
        private static void ExportInDialog(ArrayList printed, ArrayList scanned, ArrayList printerOnly)
        {
            ArrayList perFunction = new ArrayList();
            int[] totals = new int[2];
            // The function count comes from the first row; each row is one image mode, and totals
            // has room for two modes. For example, rows 10,5 and 3,2 give per-function sums 13 and
            // 7, totals 15 and 7, and a total list of 22, 15, 7 and an empty entry.
            for (int function = 0; function < ((ArrayList)printed[0]).Count; function++)
            {
                int sum = 0;
                for (int mode = 0; mode < printed.Count; mode++)
                {
                    // A value that is not a number counts as 0.
                    int.TryParse((string)((ArrayList)printed[mode])[function], out int count);
                    totals[mode] += count;
                    sum += count;
                }
                perFunction.Add(sum.ToString());
            }
            // ExportToCSV writes every total but the last entry.
            ArrayList total = new ArrayList { (totals[0] + totals[1]).ToString(), totals[0].ToString(), totals[1].ToString(), "" };
            new ExportController("CSV").StartExport(perFunction, scanned, total, printerOnly);
        }

        /// <summary>
        /// Saves the sending schedule and the server settings, then sends on that schedule until
        /// Enter is pressed or the input ends.
        /// </summary>
        private static int Schedule(string[] args)
        {
            // HH:MM splits on the colon, so "07:30" gives hour 7 and minute 30.
            string[] time = args[6].Split(':');
            SendingInterval interval = (SendingInterval)Enum.Parse(typeof(SendingInterval), args[5], true);
            GeneralSettingsSchedulingValue scheduling = new GeneralSettingsSchedulingValue(
                (FileFormat)Enum.Parse(typeof(FileFormat), args[4], true), interval, int.Parse(time[0]), int.Parse(time[1]),
                interval == SendingInterval.Weekly ? (DayOfWeek)Enum.Parse(typeof(DayOfWeek), args[7], true) : DayOfWeek.Sunday,
                interval == SendingInterval.Monthly ? int.Parse(args[7]) : 1);
            ServerSettingsData server = new ServerSettingsData
            {
                IPaddress = args[8],
                FolderPath = args[9],
                Username = args[10],
                Password = args[11],
                NetworkUri = @"\\" + args[8] + @"\" + args[9],
            };
            CounterMonitorSettingsData settings = new CounterMonitorSettingsData { GeneralSettingsSchedulingValue = scheduling, ServerSettings = server };
            // When the save fails, no sending is started.
            if (!DataController.SaveData(settings, FinalDefinition.APP_DATA + FinalDefinition.COUNTERMONITOR_SETTINGSDATA_FILENAME))
            {
                Console.WriteLine("The settings could not be saved.");
                return 1;
            }

            new ScheduledSending().Start();
            Console.WriteLine("Sending " + scheduling.SendingInterval + " at " + args[6] + "; press Enter to stop.");
            // ReadLine returns null when input ends, for example when redirected; the process then
            // sleeps forever so scheduled sending continues. Pressing Enter returns 0, and Main's
            // finally closes the USB controller.
            if (Console.ReadLine() == null)
            {
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
