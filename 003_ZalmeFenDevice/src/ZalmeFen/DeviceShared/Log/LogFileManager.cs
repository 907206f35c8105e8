/*
 * Background cleanup of a log folder. Start runs Scan on a new task, which repeatedly lists the
 * top-level entries of LogFilePath, deletes any file or subfolder last written more than
 * LogKeepDays days ago, and then sleeps. Stop clears the flag the loop checks, so scanning ends
 * after the current sleep. The fields are read on each pass, so later changes apply from the next
 * scan.
 */
using System;
using System.Threading.Tasks;
using System.IO;
using System.Threading;

namespace ZalmeFen.DeviceShared.Log
{
    /// <summary>
    /// 日志文件管理类
    /// </summary>
    public class LogFileManager
    {
        /// <summary>
        /// 日志文件目录路径
        /// </summary>
        public string LogFilePath = string.Empty;

        /// <summary>
        /// 日志文件保存时间(天)
        /// </summary>
        public int LogKeepDays = 3;

        /// <summary>
        /// 日志文件扫描间隔
        /// </summary>
        public int CheckPoint = 1000;

        public FolderFilesAdapter FolderFilesAdapter = new FolderFilesAdapter();

        private System.Threading.Tasks.Task ScanLogFile;
        private bool ScanFlag = false;
        /// <summary>
        /// 开启线程
        /// </summary>
        /// <returns></returns>
        public bool Start()
        {
            ScanLogFile = new System.Threading.Tasks.Task(Scan);
            ScanFlag = true;
            ScanLogFile.Start();
            return true;
        }

        /// <summary>
        /// 停止扫描
        /// </summary>
        /// <returns></returns>
        public bool Stop()
        {
            // Only clears the flag and does not wait for the running task.
            ScanFlag = false;
            ScanLogFile = null;
            return true;
        }

        /// <summary>
        /// 扫描日志文件
        /// </summary>
        private void Scan()
        {
            try
            {
                while (ScanFlag)
                {
                    if (Directory.Exists(LogFilePath))
                    {
                        //目录下所有文件和文件夹
                        string[] LogFiles = Directory.GetFileSystemEntries(LogFilePath);
                        foreach (string fileName in LogFiles)
                        {
                            DateTime now = DateTime.Now;
                            //如果是文件夹，比较时间
                            if (Directory.Exists(fileName))
                            {
                                DirectoryInfo directoryInfo = new DirectoryInfo(fileName);
                                // With LogKeepDays 3, a folder last written four days ago gives
                                // lastWrite plus 3 days, which is earlier than now. Compare is
                                // then negative and the folder is deleted.
                                if (DateTime.Compare(directoryInfo.LastWriteTime.AddDays(LogKeepDays), DateTime.Now) < 0)
                                {
                                    FolderFilesAdapter.DeleteDir(fileName);
                                }
                            }
                            //如果是文件，比较时间
                            if (File.Exists(fileName))
                            {
                                FileInfo fileInfo = new FileInfo(fileName);
                                if (DateTime.Compare(fileInfo.LastWriteTime.AddDays(LogKeepDays), DateTime.Now) < 0)
                                {
                                    FolderFilesAdapter.DeleteFile(fileName);
                                }
                            }

                        }
                    }
                    // CheckPoint is in minutes. The default 1000 gives 1000 × 1000 × 60 =
                    // 60,000,000 ms, about 16.7 hours between scans.
                    Thread.Sleep(CheckPoint * 1000 * 60);
                }
            }
            catch (Exception ex)
            {
                // An exception ends the loop and faults the task, and the scan does not restart.
                throw ex;
            }
        }

    }
}
