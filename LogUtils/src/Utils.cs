/*
 * Shared plumbing of the settings programs. SaveData writes an object as a BinaryFormatter graph
 * encrypted with Rijndael, and LoadData reads it back through DataBinder; both rely on
 * CreateRijndael giving the same key and IV on every call, since the file stores nothing but
 * ciphertext. The XML helpers, service control, registry lookup and the warning launcher stand
 * alone. Except for LaunchWarningApp, the public methods catch every exception and report failure
 * only through false, null or default, or not at all in the case of the service calls.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.ServiceProcess;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace LogUtils
{
    public static class Utils
    {
        /// <summary>
        /// Both strings feed Rfc2898DeriveBytes in CreateRijndael, so changing either makes
        /// LoadData return false for every file written before.
        /// </summary>
        private const string password = "<ENCRYPTION_PASSWORD>";
        private const string salt = "<ENCRYPTION_SALT>";

        /// <summary>
        /// Service start and stop wait at most this long.
        /// </summary>
        private static readonly TimeSpan serviceTimeout = TimeSpan.FromSeconds(10);

        /// <summary>
        /// Lets the formatter build only this library's data types, their lists and plain values,
        /// so a data file cannot name any other type.
        /// </summary>
        private sealed class DataBinder : System.Runtime.Serialization.SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // The formatter gives the assembly and type names separately; a name that cannot
                // be resolved yields null and is refused the same way as a disallowed type.
                Type type = Type.GetType(typeName + ", " + assemblyName);
                if (type == null || !IsDataType(type))
                {
                    // Thrown inside Deserialize, this ends in LoadData's catch, so the whole load
                    // returns false.
                    throw new System.Runtime.Serialization.SerializationException("Type not allowed in a data file: " + typeName);
                }
                return type;
            }

            private static bool IsDataType(Type type)
            {
                if (type.IsArray)
                {
                    // An array is judged by its element type, so string[] passes because string
                    // does.
                    return IsDataType(type.GetElementType());
                }
                if (type.IsGenericType)
                {
                    // Only List<T> of an allowed T passes: List<SendingIntervalChanges> does,
                    // List<object> and every other generic type do not.
                    return type.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>) && IsDataType(type.GetGenericArguments()[0]);
                }
                // Allowed are types compiled into this assembly, primitives, enums, string and
                // DateTime.
                return type.Assembly == typeof(DataBinder).Assembly || type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(DateTime);
            }
        }

        /// <summary>
        /// The cipher of the data files, keyed from the password and salt.
        /// </summary>
        private static Rijndael CreateRijndael()
        {
            Rijndael rijndael = Rijndael.Create();
            Rfc2898DeriveBytes pwdKey = new Rfc2898DeriveBytes(password, System.Text.Encoding.ASCII.GetBytes(salt));
            // Zero padding fills the last block with zero bytes instead of a length marker, so
            // decryption does no padding check and the decrypted stream can end with zero bytes
            // after the serialized graph.
            rijndael.Padding = PaddingMode.Zeros;
            // Key and IV are drawn one after the other from the same derived stream; with
            // Rijndael's default sizes that is 32 key bytes then 16 IV bytes, and swapping the
            // order would change both.
            rijndael.Key = pwdKey.GetBytes(rijndael.KeySize / 8);
            rijndael.IV = pwdKey.GetBytes(rijndael.BlockSize / 8);
            return rijndael;
        }

        /// <summary>
        /// Serializes and encrypts the object into the file.
        /// </summary>
        public static bool SaveData(object ClassData, string FileName, bool toHideFile = true)
        {
            try
            {
                using (Rijndael encryptrijndael = CreateRijndael())
                {
                    // OpenOrCreate, because Create refuses a hidden file
                    using (FileStream fileStream = new FileStream(FileName, FileMode.OpenOrCreate))
                    {
                        // OpenOrCreate keeps an existing file's length, so without truncating, a
                        // shorter new payload would leave old bytes after it.
                        fileStream.SetLength(0);
                        using (CryptoStream encryptCryptoStream = new CryptoStream(fileStream, encryptrijndael.CreateEncryptor(), CryptoStreamMode.Write))
                        {
                            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                            formatter.Serialize(encryptCryptoStream, ClassData);
                            // Writes the last, zero-padded block before the streams are closed.
                            encryptCryptoStream.FlushFinalBlock();
                        }
                    }
                }

                // The attribute value replaces all other attributes rather than adding to them;
                // the admin form's configuration export passes false here.
                if (toHideFile)
                {
                    FileInfo file = new FileInfo(FileName);
                    file.Attributes = FileAttributes.Hidden;
                }
            }
            catch (Exception)
            {
                // The file may already have been truncated or partly written when this is reached.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Decrypts and deserializes the file into ClassData. A missing or unreadable file gives
        /// false and leaves ClassData as it was.
        /// </summary>
        public static bool LoadData<T>(ref T ClassData, string FileName)
        {
            try
            {
                using (Rijndael decryptrijndael = CreateRijndael())
                {
                    using (FileStream fileStream = new FileStream(FileName, FileMode.Open, FileAccess.Read))
                    using (CryptoStream decryptCryptoStream = new CryptoStream(fileStream, decryptrijndael.CreateDecryptor(), CryptoStreamMode.Read))
                    {
                        System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                        formatter.Binder = new DataBinder();
                        // A file holding another type makes the cast throw, which also returns
                        // false with ClassData unchanged.
                        ClassData = (T)formatter.Deserialize(decryptCryptoStream);
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public static bool XMLSerializeToFile<T>(T DataObject, string FileName)
        {
            try
            {
                // StreamWriter replaces any existing file.
                using (StreamWriter sw = new StreamWriter(FileName))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    serializer.Serialize(sw, DataObject);
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public static bool XMLDeserializeFromFile<T>(out T DataObject, string FileName)
        {
            try
            {
                using (StreamReader sr = new StreamReader(FileName))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    DataObject = (T)serializer.Deserialize(sr);
                }
            }
            catch (Exception)
            {
                // For a reference type T this sets DataObject to null.
                DataObject = default(T);
                return false;
            }

            return true;
        }

        /// <summary>
        /// A machine without the service, or without a service manager, gives false.
        /// </summary>
        public static bool ServiceExists(string serviceName)
        {
            try
            {
                // The name is compared ordinally with case ignored, so "logservice" finds
                // "LogService".
                return ServiceController.GetServices().Any(s => s.ServiceName.Equals(serviceName, StringComparison.OrdinalIgnoreCase));
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static void StartService(string serviceName)
        {
            try
            {
                using (ServiceController sc = new ServiceController(serviceName))
                {
                    // A running service is left alone; otherwise Start is issued and the wait
                    // lasts up to serviceTimeout, 10 seconds. A timeout or start failure is
                    // swallowed, so callers cannot tell whether the service ended up running.
                    if (sc.Status != ServiceControllerStatus.Running)
                    {
                        sc.Start();
                        sc.WaitForStatus(ServiceControllerStatus.Running, serviceTimeout);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public static void StopService(string serviceName)
        {
            try
            {
                using (ServiceController sc = new ServiceController(serviceName))
                {
                    // Mirrors StartService: only a service not already stopped is stopped, with
                    // the same 10-second wait and the same silent failure.
                    if (sc.Status != ServiceControllerStatus.Stopped)
                    {
                        sc.Stop();
                        sc.WaitForStatus(ServiceControllerStatus.Stopped, serviceTimeout);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reads a printer's value from HKEY_LOCAL_MACHINE; null when the key or value is missing.
        /// </summary>
        /// <param name="valueName">Value name</param>
        /// <param name="keyPath">Key path under HKEY_LOCAL_MACHINE</param>
        /// <param name="is32BitView">true reads the 32-bit registry view</param>
        public static string GetPrinterRegKey(string valueName, string keyPath, bool is32BitView)
        {
            try
            {
                // The view is chosen explicitly, so a 32-bit process can still read the 64-bit
                // registry when is32BitView is false.
                using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, is32BitView ? RegistryView.Registry32 : RegistryView.Registry64))
                using (RegistryKey key = baseKey.OpenSubKey(keyPath))
                {
                    // A missing key gives a null key and a missing value a null value, both ending
                    // as null; a non-string value comes back as its ToString text.
                    return key?.GetValue(valueName)?.ToString();
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Starts the Log Utils Configuration Tool (LogSettings.exe beside this library), which
        /// warns that the storage size limit is reached.
        /// </summary>
        public static void LaunchWarningApp()
        {
            // Taken from this library's file location, not the current directory, so it works
            // whichever process loaded the library.
            string folder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            Process.Start(Path.Combine(folder, "LogSettings.exe"));
        }
    }
}
