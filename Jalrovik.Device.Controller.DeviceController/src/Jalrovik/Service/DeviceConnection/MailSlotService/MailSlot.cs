/*
 * Passes UTF-8 text between programs through Windows mailslots, using kernel32 calls.
 * MailSlotServer creates the slot when constructed, holds its handle until Dispose, and reads one
 * message per GetNextMessage. MailSlotClient opens the existing slot anew for each message, writes
 * it and closes the handle again, so the server must exist before any client writes. Both add the
 * same prefix to the given name, so a client and a server built with the same name meet at the
 * same slot.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;

namespace Jalrovik.Service.DeviceConnection.MailSlotService
{
    /// <summary>
    /// Writes messages into a Windows mailslot (\\.\mailslot\ + name) that another program reads.
    /// </summary>
    public class MailSlotClient
    {
        private readonly string mailSlotName;

        public MailSlotClient(string name)
        {
            // The name "Foo", for example, becomes \\.\mailslot\Foo.
            mailSlotName = MailSlotNativeMethods.MAILSLOT_PREFIX + name;
        }

        public string GetClientMailSlotName()
        {
            return mailSlotName;
        }

        /// <summary>
        /// Writes the message as one datagram; throws Win32Exception when no program holds the
        /// mailslot.
        /// </summary>
        public void SendMessage(string message)
        {
            // OPEN_EXISTING makes this fail instead of creating anything when no server holds the
            // slot.
            IntPtr slot = MailSlotNativeMethods.CreateFile(mailSlotName, MailSlotNativeMethods.GENERIC_WRITE, MailSlotNativeMethods.FILE_SHARE_READ,
                IntPtr.Zero, MailSlotNativeMethods.OPEN_EXISTING, 0, IntPtr.Zero);
            if (slot == MailSlotNativeMethods.INVALID_HANDLE_VALUE)
            {
                // SetLastError = true on the import is what lets GetLastWin32Error report the code
                // of this failed call.
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
            try
            {
                // UTF-8 matches the decoding in GetNextMessage, so the server reads back the same
                // text.
                byte[] bytes = Encoding.UTF8.GetBytes(message);
                if (!MailSlotNativeMethods.WriteFile(slot, bytes, (uint)bytes.Length, out uint written, IntPtr.Zero))
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }
            }
            finally
            {
                // Runs even when the write throws, so the per-message handle is never left open.
                MailSlotNativeMethods.CloseHandle(slot);
            }
        }
    }

    /// <summary>
    /// Creates and holds a Windows mailslot (\\.\mailslot\ + name) and reads the messages written
    /// into it, one at a time.
    /// </summary>
    public class MailSlotServer : IDisposable
    {
        private IntPtr slot;

        public MailSlotServer(string name)
        {
            // Maximum message size 0 accepts messages of any size, and read timeout 0 makes
            // ReadFile return at once instead of waiting for a message.
            slot = MailSlotNativeMethods.CreateMailslot(MailSlotNativeMethods.MAILSLOT_PREFIX + name, 0, 0, IntPtr.Zero);
            if (slot == MailSlotNativeMethods.INVALID_HANDLE_VALUE)
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
        }

        /// <summary>
        /// The oldest waiting message, or null when none waits.
        /// </summary>
        public string GetNextMessage()
        {
            if (!MailSlotNativeMethods.GetMailslotInfo(slot, out uint maxSize, out uint nextSize, out uint count, out uint timeout))
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
            // Checked before allocating, so the buffer is never sized from this marker value.
            if (nextSize == MailSlotNativeMethods.MAILSLOT_NO_MESSAGE)
            {
                return null;
            }

            // Sized to exactly the next message, so one ReadFile takes the whole message, since a
            // mailslot read returns one message at a time.
            byte[] buffer = new byte[nextSize];
            if (!MailSlotNativeMethods.ReadFile(slot, buffer, nextSize, out uint read, IntPtr.Zero))
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
            // Decodes only the bytes actually read.
            return Encoding.UTF8.GetString(buffer, 0, (int)read);
        }

        public void Dispose()
        {
            // Resetting the handle below makes a second Dispose call do nothing.
            if (slot != MailSlotNativeMethods.INVALID_HANDLE_VALUE)
            {
                MailSlotNativeMethods.CloseHandle(slot);
                slot = MailSlotNativeMethods.INVALID_HANDLE_VALUE;
            }
        }
    }

    internal static class MailSlotNativeMethods
    {
        internal const string MAILSLOT_PREFIX = @"\\.\mailslot\";
        internal const uint GENERIC_WRITE = 0x40000000;
        internal const uint FILE_SHARE_READ = 0x00000001;
        internal const uint OPEN_EXISTING = 3;
        internal const uint MAILSLOT_NO_MESSAGE = 0xFFFFFFFF;
        /// <summary>
        /// The handle value that CreateFile and CreateMailslot return on failure.
        /// </summary>
        internal static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);

        /// <summary>
        /// CharSet.Unicode binds the wide-character entry point, so the name is passed as UTF-16.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern IntPtr CreateMailslot(string lpName, uint nMaxMessageSize, uint lReadTimeout, IntPtr lpSecurityAttributes);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool GetMailslotInfo(IntPtr hMailslot, out uint lpMaxMessageSize, out uint lpNextSize, out uint lpMessageCount, out uint lpReadTimeout);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern IntPtr CreateFile(string lpFileName, uint dwDesiredAccess, uint dwShareMode, IntPtr lpSecurityAttributes, uint dwCreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplateFile);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool ReadFile(IntPtr hFile, byte[] lpBuffer, uint nNumberOfBytesToRead, out uint lpNumberOfBytesRead, IntPtr lpOverlapped);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool WriteFile(IntPtr hFile, byte[] lpBuffer, uint nNumberOfBytesToWrite, out uint lpNumberOfBytesWritten, IntPtr lpOverlapped);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool CloseHandle(IntPtr hObject);
    }
}
