/*
 * Writes text log lines to daily files under a "log" folder. LogInfo overloads build a LogMesg and
 * hand it to the replaceable _writeMesg delegate, on a pool thread except in LogInfo_Synchronize.
 * The default writer appends under _fileLock and moves a file aside to a numbered .BAK once it
 * passes the size limit. LogInfo_CSV appends raw lines to a daily CSV under the same lock.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace ZalmeFen.Device
{
    public static class LogHelper
    {
        #region 私有变量

        /// <summary>
        /// One lock serializes all appends, size checks and renames. Monitor is reentrant, so
        /// WriteMessageToFile can call GetFileSize and CopyToBak while it holds the lock.
        /// </summary>
        private static readonly object _fileLock = new object();

        /// <summary>
        /// 日志文件目录
        /// </summary>

        private static readonly string _filePath = string.Empty;

        /// <summary>
        /// 日志文件大小，5M
        /// </summary>
        private static long _fileSize = 5120;
        #endregion

        #region 构造函数

        /// <summary>
        /// The folder is LocalDataPath\log when that setting exists, otherwise log under the
        /// current directory. The trailing separator lets later code build file paths by
        /// concatenation. _fileSize is compared with GetFileSize's kilobytes, so 5120 means 5 MB.
        /// </summary>
        static LogHelper()
        {
            var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            var appSection = (AppSettingsSection)config.GetSection("appSettings");

            //写文件路径
            if (appSection.Settings.AllKeys.ToList().Contains("LocalDataPath"))
                _filePath = Path.Combine(appSection.Settings["LocalDataPath"].Value, "log") + Path.DirectorySeparatorChar;
            else
                _filePath = Path.Combine(Environment.CurrentDirectory, "log") + Path.DirectorySeparatorChar;

            // This is the default writer. The public field can be replaced, redirecting every
            // LogInfo call.
            _writeMesg = WriteMessageToFile;
        }

        #endregion

        #region Main Method

        public delegate void WriteMesgHandle(LogMesg mesg);

        #endregion

        #region Write Methods

        public static WriteMesgHandle _writeMesg;

        public static void LogInfo(string msg)
        {
            LogMesg mesg = new LogMesg($"{DateTime.Now.ToString("yyyy-MM-dd HH:mm:sss")} {msg} ");
            // Writes on a thread-pool thread, so write order across calls is not fixed and
            // exceptions are not seen by the caller.
            Task.Run(() => _writeMesg(mesg));
        }

        public static void LogInfo(LogMesg msg) => Task.Run(() => _writeMesg(msg));

        public static void LogInfo(string msg, string filename)
        {
            // This overload stamps only the time of day, with milliseconds, and names the target
            // file stem.
            LogMesg mesg = new LogMesg($"{DateTime.Now.ToString("HH:mm:ss-fff")} {msg} ", filename);
            Task.Run(() => _writeMesg(mesg));
        }

        public static void LogInfo_Synchronize(string msg, string filename)
        {
            LogMesg mesg = new LogMesg($"{DateTime.Now.ToString("yyyy-MM-dd HH:mm:sss")} {msg} ", filename);
            _writeMesg.Invoke(mesg);
        }

        public static void LogInfo_CSV(string msg, string filename, string filePath ="")
        {
            Monitor.Enter(_fileLock);
            try
            {
            // An empty filePath falls back to the log folder, and the file is named
            // <filename>_<yyyy-MM-dd>.csv, so each day starts a new file.
            var directory = string.IsNullOrEmpty(filePath)? _filePath: filePath;
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
            string path = Path.Combine(directory, $"{filename}_{DateTime.Now:yyyy-MM-dd}.csv");
            using (StreamWriter sw = new StreamWriter(path, true, Encoding.UTF8))
            {              
                sw.WriteLine($"{msg}");           
            }
            }
            finally
            {
                Monitor.Exit(_fileLock);
            }
        }

        /// <summary>
        /// 添加消息到日志文件中
        /// </summary>
        /// <param name="str"></param>
        private static void WriteMessageToFile(LogMesg mesg)
        {
            Monitor.Enter(_fileLock);
            try
            {
            if (!Directory.Exists(_filePath))
                Directory.CreateDirectory(_filePath);

            string path = mesg.FileName;

            if (string.IsNullOrEmpty(path))
            {
                // With no FileName the line goes to LogInfo_<date>.log; a FileName of "Axis" gives
                // Axis_<date>.log in the same folder.
                path = $"{_filePath}LogInfo_{DateTime.Now:yyyy-MM-dd}.log";
            }
            else
            {
                path = $"{_filePath}{path}_{DateTime.Now:yyyy-MM-dd}.log";
            }

            using (StreamWriter sw = new StreamWriter(path, true))
            {
                sw.WriteLine(mesg.Mesg);
            }

            // 判断文件是否超过 5M
            if (GetFileSize(path) > _fileSize)
            {
                // The size check runs after the write, so a file can go past the limit by its last
                // line before it is moved aside.
                CopyToBak(path);
            }
            }
            finally
            {
                Monitor.Exit(_fileLock);
            }
        }

        /// <summary>
        /// 获取某个日志文件的大小，单位 KB
        /// </summary>
        /// <param name="logFileName"></param>
        /// <returns></returns>
        private static long GetFileSize(string fileName)
        {
            long len = 0;
            lock (_fileLock)
            {
                if (File.Exists(fileName))
                {
                    using (FileStream fs = new FileStream(fileName, FileMode.Open))
                    {
                        // Integer division truncates, so a 5,000-byte file reports 4 KB.
                        len = fs.Length / 1024;
                    }
                }
            }
            return len;
        }

        //文件改名
        private static void CopyToBak(string sFileName)
        {
            int i = 0;
            string sTempName = string.Empty;

            Monitor.Enter(_fileLock);
            try
            {
            //产生一个不存在的循环文件名
            do
            {
                // Finds the first unused suffix: if X.log.1.BAK exists, the copy becomes
                // X.log.2.BAK. After the delete, the next write starts a fresh X.log.
                i++;
                sTempName = $"{sFileName}.{i}.BAK";
            } while (File.Exists(sTempName));

            //将原来的文件COPY成一个新的文件，然后再删除，相当于MOVE
            File.Copy(sFileName, sTempName);
            File.Delete(sFileName);
            }
            finally
            {
                Monitor.Exit(_fileLock);
            }
        }
        #endregion
    }
}
