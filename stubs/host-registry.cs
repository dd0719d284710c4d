// The host's registry values that the programs read, written into Mono's registry (it keeps HKLM in
// files under /etc/mono/registry) by the start scripts with Mono's csharp: the .NET Framework 4.8
// release that LogSettings checks, and the serial number and spool folder that LogInfo.GetDriverList
// reads for the WMI stand-in's printers (stubs/System.Management/wmi.xml). Printer B has no spool
// folder value, so the default EMF folder is used for it.
using Microsoft.Win32;
using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full")) key.SetValue("Release", 528040);
using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\LogService\StatusMonitor\Office Printer A")) key.SetValue("SerialNumber", "A1B2C3D4");
using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\LogService\StatusMonitor\Office Printer B")) key.SetValue("SerialNumber", "E5F6G7H8");
using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\Control\Print\Printers\Office Printer A")) key.SetValue("SpoolDirectory", @"C:\Windows\System32\spool\PRINTERS\Office Printer A\");
