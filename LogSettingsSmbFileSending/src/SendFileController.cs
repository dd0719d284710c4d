using System;
using System.Collections;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.ServiceProcess;
using System.Text;
using log4net;
using LogUtils;

namespace LogSettingsSmbFileSending
{
    internal interface ISendFileController
    {
        bool TestConnection(string uri, string username, string password);
        bool CancelConnection(string uri);

        int ManualSending();
        void ScheduledSending();

        string GetShareName(string uri);
    }

    public enum SendResult
    {
        Success = 0,
        PartialSuccess = 1,
        NotSettingFilePath = 2,
        NotExistingLogFile = 3,
        Error = 4,
        ServiceStopped = 5
    }

    public class SendFileController : ISendFileController
    {
        /// <summary>
        /// NETRESOURCE.dwType value that marks the resource as a disk share.
        /// </summary>
        private const int RESOURCETYPE_DISK = 0x00000001;     //SMB를 통해 액세스되는 디스크의 리소스

        private const int CONNECT_UPDATE_PROFILE = 0x00000001;

        private static string networkUri;

        /// <summary>
        /// Fixed local folder that every send reads from and deletes from.
        /// </summary>
        private const string SOURCE_FOLDER = @"C:\Logs\LogService\";

        /// <summary>
        /// Static state shared by every instance: CopyFiles fills it and DeleteFiles reads it, so
        /// the two must run in that order within a single send, and concurrent sends would
        /// overwrite each other.
        /// </summary>
        private static ArrayList filesToBeDeleted = new ArrayList();
        private static int filesToBeCopied = 0;
        private static int totalFile = 0;

        const int NO_ERROR = 0;
        const int SEND_NO_ERROR = 0;
        const int SEND_EMPTY_FILES = 1;
        const int SEND_ERROR = 2;

        internal static ILog logger = LogManager.GetLogger("LogSettings.log");

        // Error 번호에 따라 보여줄 error message
        const int ERROR_ACCESS_DENIED = 5;                  // 네트워크 연결에 대한 액세스가 거부되었습니다.
        const int ERROR_ALREADY_ASSIGNED = 85;              // 원하는 연결을 할당할 수 없습니다. 이 장치는 사용 중입니다.
        const int ERROR_BAD_DEVICE = 1200;                  // 장치의 시스템 식별자가 잘못되었습니다.
        const int ERROR_BAD_NET_NAME = 67;                  // 네트워크 이름을 찾을 수 없습니다.
        const int ERROR_BAD_PROVIDER = 1204;                // 이 장치를 통해 액세스할 수 없기 때문에 제공된 이름을 사용할 수 없습니다.
        const int ERROR_CANCELLED = 1223;                   // 작업이 사용자에 의해 취소되었습니다.
        const int ERROR_EXTENDED_ERROR = 1208;              // 확장된 오류가 발생했습니다.
        const int ERROR_INVALID_ADDRESS = 487;              // 해제하는 항목이 연결 상태가 아닙니다.
        const int ERROR_INVALID_PARAMETER = 87;             // 매개 변수가 잘못되었습니다.
        const int ERROR_INVALID_PASSWORD = 1216;            // 지정된 암호가 잘못되었거나 누락되었습니다.
        const int ERROR_MORE_DATA = 234;                    // 추가적인 데이터를 사용할 수 있습니다.
        const int ERROR_NO_MORE_ITEMS = 259;                // 데이터를 사용할 수 없습니다.
        const int ERROR_NO_NET_OR_BAD_PATH = 1203;          // 네트워크 이름의 정확한 경로 또는 프로토타입을 확인할 수 없습니다.
        const int ERROR_NO_NETWORK = 1222;                  // 네트워크에 액세스할 수 없습니다.
        const int ERROR_SESSION_CREDENTIAL_CONFLICT = 1219; // 지정된 이름으로 이미 열려 있는 연결이 있습니다. 각 개별 연결에 대해 필요한 경우 지정된 이름을 다시 인증하지 마십시오.
        const int ERROR_BAD_PROFILE = 1206;                 // 사용자 프로필이 잘못된 형식이며 처리할 수 없습니다.
        const int ERROR_CANNOT_OPEN_PROFILE = 1205;         // 사용자 프로필이 있는 파일을 열 수 없습니다.
        const int ERROR_DEVICE_IN_USE = 2404;               // 장치가 사용 중이기 때문에 작업을 완료할 수 없습니다. 이 장치에 대한 모든 연결을 강제로 끊으려면 강제 플래그를 지정하십시오.
        const int ERROR_NOT_CONNECTED = 2250;               // 이 네트워크 연결이 존재하지 않습니다.
        const int ERROR_OPEN_FILES = 2401;                  // 지정된 팬시 연결에 열려 있는 파일이 있습니다. 다음 명령에서 이러한 오류와 함께 실패합니다.

        /// <summary>
        /// 이 구조체는 개체가 공유 또는 장치에 액세스할때 사용 되는 파라미터 값을 지정할 때 사용합니다.
        /// </summary>
        internal struct NETRESOURCE
        {
            public int dwScope;
            public int dwType;
            public int dwDisplayType;
            public int dwUsage;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpLocalName;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpRemoteName;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpComment;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpProvider;
        }

        public SendFileController()
        { }

        /// <summary>
        /// Sets the static networkUri, which affects all instances.
        /// </summary>
        public SendFileController(string uri)
        {
            networkUri = uri;
        }

        /// <summary>
        /// 이 함수는 디바이스에 대하여 원격 네트워크의 연결을 설정합니다.
        /// </summary>
        /// <param name="lpNetResource">연결에 대한 상세 정보를 포함 한 NETRESOURCE 구조체에 대한 포인터</param>
        /// <param name="lpPassword">네트워크 연결에 사용할 암호</param>
        /// <param name="lpUsername">연결할 사용자 이름</param>
        /// <param name="dwFlags">연결 옵션</param>
        /// <returns>네트워크 라인에 연결할 수 있었는지의 여부 반환</returns>
        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        private static extern int WNetAddConnection2(ref NETRESOURCE lpNetResource, string lpPassword, string lpUsername, int dwFlags);

        /// <summary>
        /// 지정된 장치를 사용 중인 연결을 취소합니다. 연결은 사용자가 프로필 데이터베이스에 있을 수 있는 로컬 장치를 가이드합니다.
        /// </summary>
        /// <param name="lpName">연결할 장치의 디바이스 이름 지정</param>
        /// <param name="dwFlags">연결을 고정시키는 옵션</param>
        /// <param name="fForce">워크스테이션이 파일이나 장치가 열려 있는지 또는 나가는 연결이 현재 사용 중인지 여부를 결정할 지시 도</param>
        /// <returns>성공여부 반환</returns>
        [DllImport("mpr.dll")]
        private static extern int WNetCancelConnection2(string lpName, int dwFlags, int fForce);

        /// <summary>
        /// 연결된 디바이스의 원격 네트워크 이름을 결정합니다.
        /// </summary>
        /// <param name="localName">해당 디바이스의 디바이스 이름을 지정하는 문자열에 대한 포인터</param>
        /// <param name="remoteName">네트워크 이름을 수신하는 버퍼에 대한 포인터</param>
        /// <returns>원격 이름을 반환하고 성공여부를 반환</returns>
        [DllImport("mpr.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int WNetGetConnection([MarshalAs(UnmanagedType.LPTStr)] string localName, [MarshalAs(UnmanagedType.LPTStr)] StringBuilder remoteName, ref int length);

        /// <summary>
        /// 네트워크 경로에 연결하는 함수
        /// </summary>
        /// <param name="uri">연결할 대상 네트워크 경로</param>
        /// <param name="username">사용자명</param>
        /// <param name="password">비밀번호</param>
        /// <returns>connection에 성공하면 true, 그렇지 않으면 false 반환</returns>
        private static Boolean ConnectToShare(string uri, string username, string password)
        {
            NETRESOURCE NetResource = new NETRESOURCE();
            NetResource.dwType = RESOURCETYPE_DISK;
            NetResource.lpRemoteName = uri; // NetResource 구조체 연결에 대한 디스크 리소스 설정 및 대상 네트워크 경로 지정 

            // 대상 네트워크 경로로 연결 시도
            if (WNetAddConnection2(ref NetResource, password, username, 0) == NO_ERROR)
            {
                // 연결에 성공하면 true 반환
                return true;
            }

            // 연결 실패하면 false 반환
            return false;
        }

        /// <summary>
        /// 네트워크 경로에 연결을 취소하는 함수
        /// </summary>
        /// <param name="uri">연결할 대상 네트워크 경로</param>
        /// <returns>연결 취소에 성공하면 true, 그렇지 않으면 false 반환</returns>
        private static Boolean DisconnectFromShare(string uri)
        {
            logger.Debug("SendFileController.DisconnectFromShare() method called");

            // Network Path 연결 취소 시도
            if (WNetCancelConnection2(uri, CONNECT_UPDATE_PROFILE, 0) == NO_ERROR)
            {
                // 연결 취소에 성공하면 true 반환
                return true;
            }

            // 연결 취소에 실패하면 false 반환
            return false;
        }

        /// <summary>
        /// 로그파일이 있는 경로에서 Log 파일만 대상경로에 복사하는 함수
        /// </summary>
        /// <param name="uri">대상 경로</param>
        private void CopyFiles(string uri)
        {
            filesToBeCopied = 0;

            logger.Debug("SendFileController.CopyFiles() method called");

            filesToBeDeleted.Clear();

            // Only files directly in the folder are taken; subfolders are not searched.
            string[] fileEntries = Directory.GetFiles(SOURCE_FOLDER);
            totalFile = fileEntries.Length;

            // fileEntics가 0이면 비어있어서 넘어간다.
            if (fileEntries.Length != 0)
            {
                // Log 복사
                foreach (string fileName in fileEntries)
                {
                    // Only names containing "_SC_" or "_PR_" are sent; other files in the folder
                    // stay untouched. The check runs on the full path, not just the file name.
                    if (fileName.Contains("_SC_") || fileName.Contains("_PR_"))
                    {
                        // Overwrites a file of the same name on the share. An exception here stops
                        // the loop, and files already copied stay recorded for deletion.
                        File.Copy(fileName, Path.Combine(uri, Path.GetFileName(fileName)), true);
                        filesToBeCopied++;
                        filesToBeDeleted.Add(fileName);
                    }
                }
            }
        }

        /// <summary>
        /// 파일을 보낸 후 사본을 삭제 하는 함수
        /// </summary>
        private void DeleteFiles()
        {
            // Lists the folder again and deletes only exact path matches from filesToBeDeleted, so
            // files that appeared after copying are kept.
            string[] fileEntries = Directory.GetFiles(SOURCE_FOLDER);

            // fileEntics가 0이면 비어있어서 넘어간다.
            if (fileEntries.Length != 0)
            {
                foreach (string fileName in fileEntries)
                {
                    foreach (var item in filesToBeDeleted)
                    {
                        if (item.Equals(fileName))
                        {
                            File.Delete(fileName);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the change-history file to the share, then deletes it locally. A file whose copy
        /// failed is kept.
        /// </summary>
        private void DeleteEventLog(string uri, string eventlogfilename)
        {
            //Default 로그 경로 셋팅
            string[] fileEntries = Directory.GetFiles(SOURCE_FOLDER);

            if (fileEntries.Length != 0)
            {
                foreach (string fileName in fileEntries)
                {
                    if (Path.GetFileName(fileName).Equals(eventlogfilename))
                    {
                        try
                        {
                            File.Copy(fileName, Path.Combine(uri, Path.GetFileName(fileName)), true);
                        }
                        catch (Exception e)
                        {
                            logger.Debug("SendFileController.DeleteEventLog() copying file error : " + e.StackTrace);
                            continue;
                        }
                        try
                        {
                            File.Delete(Path.Combine(SOURCE_FOLDER, Path.GetFileName(fileName)));
                        }
                        catch (Exception e)
                        {
                            logger.Debug("SendFileController.DeleteEventLog() deleting file error : " + e.StackTrace);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Network Path에 연결 test하는 함수
        /// </summary>
        /// <param name="uri">연결할 대상 Network Path</param>
        /// <param name="username">사용자명</param>
        /// <param name="password">비밀번호</param>
        /// <returns>연결하는데 성공하면 true, 그렇지 않으면 false 반환</returns>
        public bool TestConnection(string uri, string username, string password)
        {
            logger.Debug("SendFileController.TestConnection() method called");
            try
            {
                // Network Path에 연결 시도
                if (!ConnectToShare(uri, username, password))
                {
                    return false;
                }

                // 연결에 성공하면 true 반환
                return true;
            }
            catch (Exception e)
            {
                logger.Debug("SendFileController.TestConnection() error: " + e.StackTrace);
                return false;
            }

        }
        /// <summary>
        /// Network Path의 연결을 취소하는 함수
        /// </summary>
        /// <param name="uri">연결 취소할 대상 Network Path</param>
        /// <returns>연결 취소하는데 성공하면 true, 그렇지 않으면 false 반환</returns>
        public bool CancelConnection(string uri)
        {
            try
            {
                logger.Debug("SendFileController.CancelConnection() method called");
                // Directory.Exists on the share path is false when it is unreachable, and then no
                // cancel is attempted.
                if (!Directory.Exists(uri))
                {
                    return false;
                }
                else
                {
                    // Network Path에 연결 취소 시도
                    if (!DisconnectFromShare(uri))
                    {
                        return false;
                    }

                    // 연결 취소에 성공하면 true 반환
                    return true;
                }
            }
            catch (Exception e)
            {
                logger.Debug("SendFileController.CancelConnection() error: " + e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// 연결 취소 후 다시 연결한 후 로그파일을 경로에서 복사하는 함수
        /// </summary>
        /// <returns>리턴값 - SEND_NO_ERROR(0), SEND_EMPTY_FILES(1), SEND_ERROR(2)</returns>
        public int ManualSending()
        {
            filesToBeDeleted.Clear();
            totalFile = 0;
            logger.Debug("SendFileController.ManualSending() method called");
            try
            {
                // The result codes are 0 for success, 1 when no matching files were found and 2
                // for a connection failure or exception.
                return CopyFiles((int)eTypeManualScheduled.Manual);
            }
            catch (Exception ex)
            {
                logger.Debug("SendFileController.ManualSending() error: " + ex.StackTrace);
                return SEND_ERROR;
            }
        }

        public int CopyFiles(int type)
        {
            logger.Debug("SendFileController.CopyFiles() method called");
            ImageLogClassData data = new ImageLogClassData();
            ServerSettings serverSettings = new ServerSettings();
            // When loading fails, ServerSettings keeps its defaults and the connect attempt uses
            // them.
            if (Utils.LoadData(ref data, Defines.DATAFILENAME_FULLPATH))
            {
                serverSettings = data.ServerSettings;
            }

            LogHistory logHistory = new LogHistory();
            if (!Utils.LoadData(ref logHistory, Defines.CHANGEHISTORY_FULLPATH))
            {
                logHistory = new LogHistory();
            }

            try
            {
                //Create New Connection
                CancelConnection(serverSettings.NetworkUri);

                if (TestConnection(serverSettings.NetworkUri, serverSettings.Username, serverSettings.Password) == true)
                {
                    //file send
                    //Copy Files
                    CopyFiles(serverSettings.NetworkUri);
                    // When nothing is copied the method returns early: no history is written and no
                    // Success event is recorded.
                    if (filesToBeDeleted.Count < 1)
                    {
                        logger.Debug("SendFileController.CopyFiles() empty files");
                        CancelConnection(serverSettings.NetworkUri);
                        return SEND_EMPTY_FILES;
                    }
                    // Local logs are deleted only after every copy succeeded; a copy exception
                    // goes to the catch block instead.
                    DeleteFiles();
                    // The history is written to a file, cleared, then that file is sent and
                    // removed. This order keeps the cleared history from being lost before it is
                    // sent.
                    string eventfilename = logHistory.CreateChangeHistoryXML();
                    logHistory.DeleteLogHistory();
                    DeleteEventLog(serverSettings.NetworkUri, eventfilename);

                }
                else
                {
                    logger.Debug("SendFileController.CopyFiles() error");
                    logHistory.EventLogRecord((int)eEventLogResultType.Error);
                    Utils.SaveData(logHistory, Defines.CHANGEHISTORY_FULLPATH, true);
                    return SEND_ERROR;
                }
                //Cancel Connection
                CancelConnection(serverSettings.NetworkUri);
            }
            catch (Exception e)
            {
                logger.Debug("SendFileController.CopyFiles() error: " + e.StackTrace);
                // Deletes whatever files copied before the failure, so files that did reach the
                // share are not left locally too.
                DeleteFiles();
                logHistory.CreateChangeHistoryXML();
                logHistory.DeleteLogHistory();
                logHistory.EventLogRecord((int)eEventLogResultType.Error);
                Utils.SaveData(logHistory, Defines.CHANGEHISTORY_FULLPATH, true);
                return SEND_ERROR;
            }
            // Event Log에 전송완료  
            logHistory.EventLogRecord((int)eEventLogResultType.Success);
            Utils.SaveData(logHistory, Defines.CHANGEHISTORY_FULLPATH, true);

            return SEND_NO_ERROR;
        }

        /// <summary>
        /// 정해진 일정에 의해서 로그파일을 전송하는 기능을 처리하는 함수
        /// </summary>
        public void ScheduledSending()
        {

            filesToBeDeleted.Clear();
            totalFile = 0;
            logger.Debug("SendFileController.ScheduledSending() method called");
            // The result is not used; failures are visible only through the event record and the
            // log.
            CopyFiles((int)eTypeManualScheduled.Scheduled);
        }
        
        /// <summary>
        /// 서버로 전송된 파일들을 삭제후 삭제된 파일 갯수를 반환하는 함수
        /// </summary>
        /// <returns>서버로 전송된 파일 갯수 반환</returns>
        public int GetDeletedFilesCount()
        {
            // Reflects the last CopyFiles run, across all instances.
            return filesToBeDeleted.Count;
        }

        /// <summary>
        /// 전송된 파일 갯수를 반환하는 함수
        /// </summary>
        /// <returns>총 서버로 전송된 파일 갯수 반환</returns>
        public int GetFilesToBeCopiedCount()
        {
            // Counts every file in the folder, not only the ones copied.
            return totalFile;
        }

        /// <summary>
        /// 폴더 공유 여부를 체크하는 함수
        /// </summary>
        /// <param name="folderName">체크할 폴더 경로</param>
        /// <returns>폴더가 공유 되어있으면 true, 공유 되어 있지 않으면 false 반환</returns>
        public bool CheckFolder(string folderName)
        {
            logger.Debug("SendFileController.CheckFolder() method called");
            ManagementObjectSearcher search = new ManagementObjectSearcher("select * from win32_share");
            ManagementClass management = new ManagementClass("Win32_Share");
            try
            {
                using (ManagementObjectCollection sharesFound = search.Get())
                {
                    foreach (ManagementObject shares in sharesFound)
                    {
                        string share = shares.GetPropertyValue("Name").ToString();

                        if (folderName.Equals(share))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            catch (Exception e)
            {
                logger.Debug("SendFileController.CheckFolder() error: " + e.StackTrace);
                return false;
            }
            finally
            {
                search.Dispose();
                management.Dispose();
            }
        }
        
        /// <summary>
        /// 폴더의 공유 이름을 반환하는 함수
        /// </summary>
        /// <param name="sFolderPath">폴더의 로컬 경로를 대입하여 공유이름에 접근하는 함수</param>
        /// <returns>폴더의 공유이름 경로 반환</returns>
        public string GetShareName(string sFolderPath)
        {
            logger.Debug("SendFileController.GetShareName() method called");
            try
            {
                ManagementScope oManagementScope = new ManagementScope(@"root\cimv2");
                oManagementScope.Connect();
                /* Select specific field in Win32_Share class */
                ObjectQuery oObjectQuery = new ObjectQuery("SELECT * FROM Win32_Share");
                ManagementObjectSearcher oSearcher =
                                   new ManagementObjectSearcher(oManagementScope, oObjectQuery);
                foreach (ManagementObject oItem in oSearcher.Get())
                {
                    // Case-insensitive path comparison. A share with a null Path throws here, the
                    // catch returns null, and the search stops.
                    if (oItem.Properties["Path"].Value.ToString().ToUpper() == sFolderPath.ToUpper())
                    {
                        return (string)oItem.Properties["Name"].Value;
                    }
                }
            }
            catch (Exception e)
            {
                logger.Debug("SendFileController.GetShareName() error: " + e.StackTrace);
                // This will occur if the folder does not have a share
                return null;
            }
            return null;
        }

        /// <summary>
        /// Restart Service
        /// </summary>
        /// <param name="timeoutMilliseconds">Timeout period.</param>
        public void RestartService(int timeoutMilliseconds)
        {
            ServiceController sc = new ServiceController("LogService");

            try
            {
                int stopStartTicks = Environment.TickCount;
                TimeSpan timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);

                sc.Stop();
                sc.WaitForStatus(ServiceControllerStatus.Stopped, timeout);

                // Count the elapsed time
                int stopEndTicks = Environment.TickCount;
                // The start wait gets what is left of the timeout. Example: a 10000 ms timeout
                // with a 3000 ms stop leaves 7000 ms. If the stop took longer than the timeout the
                // span is negative, which throws and is silently swallowed.
                timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds - (stopEndTicks - stopStartTicks));

                sc.Start();
                sc.WaitForStatus(ServiceControllerStatus.Running, timeout);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Error 번호에 따라 보여줄 message 반환하는 함수
        /// </summary>
        /// <param name="errNum">에러 발생하였을때 Error 번호를 기반에 따라 확인하는 함수</param>
        /// <returns>Error 번호를 확인하고 해당하는 message 반환</returns>
        private static string GetError(int errNum)
        {
            foreach (ErrorClass ec in ERROR_LIST)
            {
                if (ec.num == errNum)
                    return ec.message;
            }
            // Unlisted codes return the number as text, e.g. "Error: Unknown, 53".
            return "Error: Unknown, " + errNum;
        }

        /// <summary>
        /// Error Class
        /// </summary>
        private struct ErrorClass
        {
            public int num;
            public string message;

            public ErrorClass(int num, string message)
            {
                this.num = num;
                this.message = message;
            }
        }

        /// <summary>
        /// Error 번호에 따라 return하는 message
        /// </summary>
        private static ErrorClass[] ERROR_LIST = new ErrorClass[]
        {
            new ErrorClass(ERROR_ACCESS_DENIED, "Error: Access Denied"),
            new ErrorClass(ERROR_ALREADY_ASSIGNED, "Error: Already Assigned"),
            new ErrorClass(ERROR_BAD_DEVICE, "Error: Bad Device"),
            new ErrorClass(ERROR_BAD_NET_NAME, "Error: Bad Net Name"),
            new ErrorClass(ERROR_BAD_PROVIDER, "Error: Bad Provider"),
            new ErrorClass(ERROR_CANCELLED, "Error: Cancelled"),
            new ErrorClass(ERROR_EXTENDED_ERROR, "Error: Extended Error"),
            new ErrorClass(ERROR_INVALID_ADDRESS, "Error: Invalid Address"),
            new ErrorClass(ERROR_INVALID_PARAMETER, "Error: Invalid Parameter"),
            new ErrorClass(ERROR_INVALID_PASSWORD, "Error: Invalid Password"),
            new ErrorClass(ERROR_MORE_DATA, "Error: More Data"),
            new ErrorClass(ERROR_NO_MORE_ITEMS, "Error: No More Items"),
            new ErrorClass(ERROR_NO_NET_OR_BAD_PATH, "Error: No Net Or Bad Path"),
            new ErrorClass(ERROR_NO_NETWORK, "Error: No Network"),
            new ErrorClass(ERROR_BAD_PROFILE, "Error: Bad Profile"),
            new ErrorClass(ERROR_CANNOT_OPEN_PROFILE, "Error: Cannot Open Profile"),
            new ErrorClass(ERROR_DEVICE_IN_USE, "Error: Device In Use"),
            new ErrorClass(ERROR_EXTENDED_ERROR, "Error: Extended Error"),
            new ErrorClass(ERROR_NOT_CONNECTED, "Error: Not Connected"),
            new ErrorClass(ERROR_OPEN_FILES, "Error: Open Files"),
            new ErrorClass(ERROR_SESSION_CREDENTIAL_CONFLICT, "Error: Credential Conflict"),
        };

    }
}
