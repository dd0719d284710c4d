/*
 * Saves objects as encrypted binary files and keeps an event log on top of them. SaveData
 * serializes an object through a Rijndael stream whose key and IV come from a fixed password and
 * salt. LoadData reverses this with the same key derivation and a type allow-list binder, so the
 * two methods must stay in step. LogEventRecord loads the whole LogHistory through GetEntries,
 * appends one event and saves the full list again, and GenerateEventLogFile exports that history
 * as a read-only XML file. SaveData, LoadData, XMLSerializeToFile and LogEventRecord catch their
 * exceptions and return false instead of throwing.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Xml.Serialization;
using Jalrovik.CounterFileSending.ValueObjects;
using System.Collections.Generic;
using Jalrovik.CoreServices.Services.Configuration;

namespace Jalrovik.CounterFileSending.Controller
{
    public class DataController
    {
        /// <summary>
        /// SaveData and LoadData both derive their key from this value, so changing it or the salt
        /// makes every file saved earlier unreadable, and LoadData then returns false.
        /// </summary>
        private const string password = "<ENCRYPTION_PASSWORD>";
        /// <summary>
        /// The salt is converted to bytes as ASCII, so any non-ASCII character would be replaced
        /// before key derivation.
        /// </summary>
        private const string salt = "<ENCRYPTION_SALT>";

        /// <summary>
        /// Lets the formatter build only this library's data types, their lists and plain values,
        /// so a data file cannot name any other type.
        /// </summary>
        private sealed class DataBinder : System.Runtime.Serialization.SerializationBinder
        {
            /// <summary>
            /// Resolves the type from the names recorded in the stream and throws when it does not
            /// resolve or fails IsDataType. That exception ends Deserialize, and LoadData then
            /// reports false.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName);
                if (type == null || !IsDataType(type))
                {
                    throw new System.Runtime.Serialization.SerializationException("Type not allowed in a data file: " + typeName);
                }
                return type;
            }

            /// <summary>
            /// Arrays and List&lt;T&gt; are checked through their element type.
            /// List&lt;LogEvent&gt; passes, but Dictionary&lt;string, string&gt; or
            /// Nullable&lt;int&gt; is refused, because List&lt;&gt; is the only generic definition
            /// accepted. Enums pass from any assembly, which admits values such as DayOfWeek.
            /// </summary>
            private static bool IsDataType(Type type)
            {
                if (type.IsArray)
                {
                    return IsDataType(type.GetElementType());
                }
                if (type.IsGenericType)
                {
                    return type.GetGenericTypeDefinition() == typeof(List<>) && IsDataType(type.GetGenericArguments()[0]);
                }
                return type.Assembly == typeof(DataBinder).Assembly || type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(DateTime);
            }
        }

        /// <summary>
        /// Overwrites FileName with the encrypted binary form of ClassData and returns true only
        /// when every step succeeds, including the optional hiding. ClassData and everything it
        /// references must be marked serializable, and each of those types must also pass
        /// DataBinder for LoadData to read the file back.
        /// </summary>
        public static bool SaveData(Object ClassData, String FileName, bool toHideFile = true)
        {
            bool DataSaved = false;
            try
            {
                // Encryption
                using (Rijndael encryptrijndael = Rijndael.Create())
                {
                    Rfc2898DeriveBytes pwdKey = new Rfc2898DeriveBytes(password, System.Text.Encoding.ASCII.GetBytes(salt));
                    // LoadData must use the same padding. With zero padding the decryptor returns
                    // the trailing zero bytes as well, and the formatter reads only up to the end
                    // of the serialized graph.
                    encryptrijndael.Padding = PaddingMode.Zeros;
                    // Each GetBytes call continues the same derived byte stream. The key takes the
                    // first KeySize/8 bytes (32 with Rijndael's default 256-bit key) and the IV
                    // the next BlockSize/8 (16 for its 128-bit block). LoadData repeats this order
                    // exactly, so reordering the calls on one side only would break decryption.
                    encryptrijndael.Key = pwdKey.GetBytes(encryptrijndael.KeySize / 8);
                    encryptrijndael.IV = pwdKey.GetBytes(encryptrijndael.BlockSize / 8);

                    // Serialization and Save
                    using (System.IO.FileStream fileStream = new System.IO.FileStream(FileName, System.IO.FileMode.OpenOrCreate))
                    {
                        // OpenOrCreate keeps an existing file's content, so truncating here stops
                        // bytes of an older, longer payload from trailing the new one.
                        fileStream.SetLength(0);
                        using (CryptoStream encryptCryptoStream = new CryptoStream(fileStream, encryptrijndael.CreateEncryptor(), CryptoStreamMode.Write))
                        {
                            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

                            formatter.Serialize(encryptCryptoStream, ClassData);
                            // Pushes the last zero-padded block to the file stream before the hide
                            // step and before the streams close.
                            encryptCryptoStream.FlushFinalBlock();

                            if (toHideFile)
                            {
                                FileInfo file = new FileInfo(FileName);
                                // Assigning Hidden replaces the whole attribute set, which clears
                                // flags such as ReadOnly or Archive that the file had.
                                file.Attributes = FileAttributes.Hidden;
                            }

                        }
                    }
                }

                DataSaved = true;
            }
            catch (Exception ex)
            {                
                return DataSaved;
            }

            return DataSaved;
        }

        /// <summary>
        /// Reads FileName back with the same key, IV and padding as SaveData and casts the result
        /// to T. A missing file, a wrong key, a disallowed type or a stored object of another type
        /// all end in the catch. The catch sets ClassData to default(T), which is null for classes,
        /// and returns false.
        /// </summary>
        public static bool LoadData<T>(out T ClassData, string FileName)
        {
            bool DataLoaded = false;
            try
            {

                // Decryption
                using (Rijndael decryptrijndael = Rijndael.Create())
                {
                    Rfc2898DeriveBytes pwdkey = new Rfc2898DeriveBytes(password, System.Text.Encoding.ASCII.GetBytes(salt));
                    decryptrijndael.Padding = PaddingMode.Zeros;
                    decryptrijndael.Key = pwdkey.GetBytes(decryptrijndael.KeySize / 8);
                    decryptrijndael.IV = pwdkey.GetBytes(decryptrijndael.BlockSize / 8);

                    // Deserialization and Load
                    using (System.IO.FileStream fileStream = new System.IO.FileStream(FileName, System.IO.FileMode.Open))
                    {
                        using (CryptoStream decryptCryptoStream = new CryptoStream(fileStream, decryptrijndael.CreateDecryptor(), CryptoStreamMode.Read))
                        {
                            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                            // Set before Deserialize so that every type named in the stream is
                            // checked by DataBinder, not only the outer one.
                            formatter.Binder = new DataBinder();
                            ClassData = (T)formatter.Deserialize(decryptCryptoStream);
                        }

                    }

                }

                DataLoaded = true;
            }
            catch (Exception ex)
            {
                ClassData = default(T);
                return DataLoaded;
            }
            return DataLoaded;
        }

        /// <summary>
        /// Writes DataObject as XML and replaces any existing file. The serializer is built for
        /// typeof(T), so T and the types it reaches need public parameterless constructors. Any
        /// failure, such as a read-only target, returns false.
        /// </summary>
        public static bool XMLSerializeToFile<T>(T DataObject, String FileName)
        {
            bool XMLCreated = false;
            try
            {
                using (StreamWriter sw = new StreamWriter(FileName))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    serializer.Serialize(sw, DataObject);
                }

                XMLCreated = true;
            }
            catch (Exception ex)
            {                
                return XMLCreated;
            }

            return XMLCreated;
        }

        public static bool CheckFileSettingsExist()
        {
            // Paths are joined by plain concatenation, so APP_DATA must end with a directory
            // separator for the file name to land inside that folder.
            if (File.Exists(FinalDefinition.APP_DATA + FinalDefinition.COUNTERMONITOR_SETTINGSDATA_FILENAME))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Appends one event to the stored history and rewrites the whole encrypted log. When no
        /// log file exists, a new history is started. A loaded history whose list is null throws in
        /// Add, so the method returns false and leaves the file untouched.
        /// </summary>
        public static bool LogEventRecord(LogEvent logEvent)
        {
            LogHistory history = DataController.GetEntries();
            try
            {
                if (history == null)
                {
                    // A log that exists but cannot be read is kept rather than overwritten.
                    if (File.Exists(FinalDefinition.APP_DATA + FinalDefinition.COUNTERMONITOR_LOGEVENTSHISTORYDATA))
                    {
                        return false;
                    }
                    history = new LogHistory();
                    history.LogEventHistory = new List<LogEvent>();
                }

                history.LogEventHistory.Add(logEvent);
            }
            catch (Exception ex)
            {               
                return false;
            }


            // The log is saved with hiding on, so every append resets its attributes to Hidden.
            if (DataController.SaveData(history, FinalDefinition.APP_DATA + FinalDefinition.COUNTERMONITOR_LOGEVENTSHISTORYDATA, true))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns null for any load failure, so callers cannot tell a missing log from an
        /// unreadable one; LogEventRecord checks File.Exists to separate the two.
        /// </summary>
        public static LogHistory GetEntries()
        {
            LogHistory history;
            
            if (DataController.LoadData<LogHistory>(out history, FinalDefinition.APP_DATA + FinalDefinition.COUNTERMONITOR_LOGEVENTSHISTORYDATA))
            {                
                return (history);
            }
            return null;
        }

        public static string GetDate()
        {
            // The month is zero-padded but the day is not. In custom format strings '/' and ':'
            // are culture-dependent separators, so the text can differ between machines.
            return DateTime.Now.ToString("yyyy/MM/d HH:mm:ss");
        }

        public static void SetFileReadAccess(string FileName, bool SetReadOnly)
        {
            FileInfo fInfo = new FileInfo(FileName);
            fInfo.IsReadOnly = SetReadOnly;
        }

        public static string GetUsername()
        {
            return System.Security.Principal.WindowsIdentity.GetCurrent().Name;
        }

        /// <summary>
        /// Exports the encrypted log as a read-only XML file in the documents folder, named with
        /// the current time to the second, and returns its path. It returns an empty string when
        /// the log cannot be loaded or the XML write fails. A second export within the same second
        /// targets the existing read-only file, so that write fails and the result is empty.
        /// </summary>
        public static string GenerateEventLogFile()
        {
            string exportedPath = "";
            LogHistory history;

            if (DataController.LoadData<LogHistory>(out history, FinalDefinition.APP_DATA + FinalDefinition.COUNTERMONITOR_LOGEVENTSHISTORYDATA))
            {
                exportedPath = Path.Combine(FinalDefinition.COUNTERMONITOR_MYDOCUMENTS_PATH, "EVENTLOG_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xml");
                if (!XMLSerializeToFile<LogHistory>(history, exportedPath))
                {
                    return "";
                }
                SetFileReadAccess(exportedPath, true);
            }

            return exportedPath;
        }
    }
}
