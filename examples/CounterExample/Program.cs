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
    /// The counter tool's part for a network printer, in the working folder:
    ///   CounterExample ADDRESS NAME DRIVER status
    ///   CounterExample ADDRESS NAME DRIVER send csv|xml
    ///   CounterExample ADDRESS NAME DRIVER schedule csv|xml daily|weekly|monthly HH:MM DAY|DATE SERVER FOLDER USER PASSWORD
    /// DAY is a day of the week (Monday ...) for weekly, DATE a day of the month for monthly, "-" otherwise.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 4 || (args[3] == "send" && args.Length != 5) || (args[3] == "schedule" && args.Length != 12))
            {
                Console.WriteLine("usage: CounterExample ADDRESS NAME DRIVER status | send csv|xml | schedule csv|xml daily|weekly|monthly HH:MM DAY|DATE SERVER FOLDER USER PASSWORD");
                return 2;
            }
            ApplicationData.ConnectionMode = ApplicationData.Connection.Network;
            ApplicationData.DeviceIP = args[0];
            ApplicationData.DeviceName = args[1];
            ApplicationData.DriverName = args[2];
            ApplicationData.IsFAXSupported = ModelHandler.Instance.IsDeviceFAXCapable(args[2]);
            ApplicationData.IsPrinterModel = ModelHandler.Instance.IsPrinterDevice(args[2]);
            Directory.CreateDirectory(FinalDefinition.APP_DATA);

            NetworkDeviceController device = new NetworkDeviceController();
            string status = device.GetDeviceStatus(ApplicationData.DeviceIP);
            Console.WriteLine("Status: " + status);
            if (status == NetworkDeviceController.resmgr.GetString("status_offline"))
            {
                return 1;
            }
            device.HandleNewDeviceEvent();
            ApplicationData.SerialNumber = device.GetSerialNumber();

            switch (args[3])
            {
                case "status":
                    ShowCounters(device);
                    return 0;
                case "send":
                    List<string> counters = new List<string> { device.GetPrintCount().ToString() };
                    if (!ApplicationData.IsPrinterModel)
                    {
                        counters.Add(device.GetScanCount());
                    }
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

        private static void ShowCounters(NetworkDeviceController device)
        {
            Console.WriteLine("Serial number: " + ApplicationData.SerialNumber);
            Console.WriteLine("Printed pages: " + device.GetPrintCount());
            Console.WriteLine("Scanned pages: " + device.GetScanCount());
            SnmpTarget target = (SnmpTarget)AdaptorFactory.Instance.GetTarget("Snmp", new Hashtable { { "address", ApplicationData.DeviceIP } });
            SNMPDeviceController snmp = new SNMPDeviceController(null, target);
            if (ApplicationData.IsPrinterModel)
            {
                Console.WriteLine("Printed black and white, colour, total: " + string.Join(", ", snmp.SnmpGetPrintCount_Printer().ToArray()));
                return;
            }
            foreach (ArrayList row in snmp.SnmpGetFuncBasePrintedCount())
            {
                Console.WriteLine("Printed by printer, copier" + (ApplicationData.IsFAXSupported ? ", fax" : "") + ": " + string.Join(", ", row.ToArray()));
            }
            Console.WriteLine("Scanned by copier, " + (ApplicationData.IsFAXSupported ? "fax, " : "") + "other, total: " + string.Join(", ", snmp.SnmpGetFullScanCount().ToArray()));
        }

        /// <summary>
        /// Saves the sending schedule and the server settings, then sends on that schedule until
        /// Enter is pressed or the input ends.
        /// </summary>
        private static int Schedule(string[] args)
        {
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
            if (!DataController.SaveData(settings, FinalDefinition.APP_DATA + FinalDefinition.COUNTERMONITOR_SETTINGSDATA_FILENAME))
            {
                Console.WriteLine("The settings could not be saved.");
                return 1;
            }

            new ScheduledSending().Start();
            Console.WriteLine("Sending " + scheduling.SendingInterval + " at " + args[6] + "; press Enter to stop.");
            if (Console.ReadLine() == null)
            {
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
