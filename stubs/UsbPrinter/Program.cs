// Stand-in for a USB-connected printer off Windows: it reads the PJL requests the counter tool
// writes into the device's mailslot (jalrovikmita\kmstmvm300\send\NAME) and answers each on the
// tool's mailslot (jalrovik\utility\countermonitor\NAME), from a device file (device.txt beside it):
//   UsbPrinter NAME [DEVICE FILE]
// It runs until it is stopped.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Jalrovik.Service.DeviceConnection.MailSlotService;

namespace UsbPrinter
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("usage: UsbPrinter NAME [DEVICE FILE]");
                return 2;
            }
            string file = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "device.txt");
            Dictionary<string, string> device = File.ReadAllLines(file)
                .Where(line => line.Contains("=") && !line.StartsWith("#"))
                .ToDictionary(line => line.Substring(0, line.IndexOf('=')).Trim(), line => line.Substring(line.IndexOf('=') + 1).Trim());

            using (MailSlotServer requests = new MailSlotServer(@"jalrovikmita\kmstmvm300\send\" + args[0]))
            {
                MailSlotClient replies = new MailSlotClient(@"jalrovik\utility\countermonitor\" + args[0]);
                Console.WriteLine("Printer " + args[0] + " is ready.");
                while (true)
                {
                    string request = requests.GetNextMessage();
                    if (request == null)
                    {
                        Thread.Sleep(10);
                        continue;
                    }
                    try
                    {
                        replies.SendMessage(Answer(request, device));
                    }
                    catch (Win32Exception)
                    {
                        // The tool is not listening (yet); it asks again.
                    }
                }
            }
        }

        /// <summary>
        /// The PJL reply MailSlotController parses: CODE= up to the DISPLAY line for the status,
        /// STATUS= and VALUE= for an object.
        /// </summary>
        private static string Answer(string request, Dictionary<string, string> device)
        {
            if (request.StartsWith("@PJL INFO STATUS"))
            {
                return "@PJL INFO STATUS\r\nCODE=" + device["status"] + "\r\nDISPLAY=\"" + device["display"] + "\"\r\nONLINE=TRUE\r\n";
            }
            string oid = Regex.Match(request, "OBJ=\"#([0-9.]+)\"").Groups[1].Value;
            return device.TryGetValue(oid, out string value)
                ? "@PJL KGETOBJ OBJ=\"#" + oid + "\" STATUS=0 TYPE=INTEGER VALUE=\"" + value + "\"\r\n"
                : "@PJL KGETOBJ OBJ=\"#" + oid + "\" STATUS=2 TYPE=NONE\r\n";
        }
    }
}
