namespace Jalrovik.CoreServices.Common
{
    /// <summary>
    /// The device the counter tool works with, shared by every controller.
    /// </summary>
    public static class ApplicationData
    {
        /// <summary>
        /// How the device is reached: through the USB mailslots or over the network (SNMP).
        /// </summary>
        public enum Connection
        {
            USB,
            Network
        }

        public static Connection ConnectionMode { get; set; }
        public static string DeviceIP { get; set; }
        public static string DeviceName { get; set; }
        public static string SerialNumber { get; set; }
        public static string DriverName { get; set; }
        public static bool IsPrinterModel { get; set; }
        public static bool IsFAXSupported { get; set; }
    }
}
