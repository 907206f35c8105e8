/*
 * Provides file helpers: appending and reading text lines at one fixed path, a single background
 * loop that calls one action about once a second, and zip packing and unpacking with SharpZipLib.
 * TxtHelper fixes its path at construction and creates the folder, so later writes only need the
 * file itself. ZipHelper's folder methods share rootPath: Zip or the public ZipDirectory sets it
 * before the recursive helper names entries from it. UnZip expects the first entry's top folder to
 * match the zip file's name, which is the layout ZipDirectory produces. ValueObjContext only pairs
 * an object with value-change arguments.
 */
using ICSharpCode.SharpZipLib.Zip;
using ZallavoControl.Controls;
using ZallavoControl.Data;
using ZallavoControl.Language;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO.Ports;
using System.Net.Mail;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.IO;

namespace ZalmeFen.Controls.UIControl.Helper
{
    /// <summary>
    /// Pairs a target object with value-change arguments carrying double values, so both can travel
    /// as one object.
    /// </summary>
    public class ValueObjContext
    {
        public object Target { get; set; }

        public ValueChangedEventArgs<double> Args { get; set; }
    }

    /// <summary>
    /// Each instance is bound to the one path given at construction, and no method changes that
    /// path.
    /// </summary>
    public class TxtHelper
    {
        public List<string> TxtList { get => _txtList; }
        /// <summary>
        /// Within this class only ReadFromFile adds to the list and nothing here clears it, so a
        /// second read appends the file's lines again.
        /// </summary>
        private List<string> _txtList = new List<string>();

        protected string _fullPath;
        protected string _fileName;
        protected string _fileExtension;
        protected string _fileDir;

        public TxtHelper(string fullPath)
        {
            // Forward slashes become the platform separator, so "Data/Recipe/a.txt" turns into
            // "Data\Recipe\a.txt" on Windows. FileInfo resolves a relative path against the
            // current directory.
            _fullPath = fullPath.Replace('/', Path.DirectorySeparatorChar);
            //获取文件名
            var fileInfo = new FileInfo(_fullPath);
            _fileName = fileInfo.Name;
            //获取文件扩展名
            _fileExtension = fileInfo.Extension;
            //获取文件所在文件夹
            _fileDir = fileInfo.DirectoryName;
            // With the folder created here, the append writers can create the file on the first
            // write without a missing-directory error.
            if (!Directory.Exists(_fileDir))
            {
                Directory.CreateDirectory(_fileDir);
            }
        }

        /// <summary>
        /// Opens in append mode on each call, creating the file if it is absent, and closes it at
        /// once, so the line is flushed before the method returns.
        /// </summary>
        public void TxtWrite(string txtLine)
        {
            using (var stream = new StreamWriter(_fullPath, true))
            {
                stream.WriteLine(txtLine);
            }
        }

        /// <summary>
        /// Appends the same way as the single-line overload but keeps one writer open for the whole
        /// list. An empty list only creates the file if it is missing.
        /// </summary>
        public void TxtWrite(List<string> txtList)
        {
            using (var stream = new StreamWriter(_fullPath, true))
            {
                foreach (var item in txtList)
                {
                    stream.WriteLine(item);
                }
            }
        }

        /// <summary>
        /// Returns false when the file is missing or unreadable, and lines read before a failure
        /// stay in TxtList. The reader detects the encoding from a byte order mark.
        /// </summary>
        public bool ReadFromFile()
        {
            var result = true;
            try
            {
                string temp = string.Empty;

                using (StreamReader tr = new StreamReader(_fullPath, true))
                {
                    while (!tr.EndOfStream)
                    {
                        // Blank lines are dropped, so a file with "a", "", "b" yields two entries.
                        if (!string.IsNullOrEmpty(temp = tr.ReadLine()))
                        {
                            _txtList.Add(temp);
                        }
                    }
                }
            }
            catch
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Also returns true when the file is already absent, because File.Delete does not throw
        /// for a missing file in an existing folder. Any exception yields false.
        /// </summary>
        public bool DeleteFile()
        {
            bool result = false;

            try
            {
                File.Delete(_fullPath);
                result = true;
            }
            catch
            {
            }

            return result;
        }

        public bool ExistFile()
        {
            return System.IO.File.Exists(_fullPath);
        }
    }

    /// <summary>
    /// Runs UpdateAction in one background loop, about once a second, for the life of the process.
    /// Instance is the only way to reach it.
    /// </summary>
    class UpdateThread
    {
        /// <summary>
        /// The Lazy's Value is read at once, so the instance, and its loop, is created during type
        /// initialization the first time the class is used.
        /// </summary>
        public static readonly UpdateThread Instance = new Lazy<UpdateThread>(() => new UpdateThread()).Value;

        /// <summary>
        /// The loop reads this on every pass, so a new assignment takes effect from the next pass.
        /// While it is null the loop only sleeps.
        /// </summary>
        public Action UpdateAction;

        /// <summary>
        /// Cancelling this source from anywhere ends the loop after its current sleep.
        /// </summary>
        public CancellationTokenSource token;

        /// <summary>
        /// The loop waits this long only once, before its first call. The gap between later calls
        /// is a fixed 1000 ms.
        /// </summary>
        public int DelayTime { get => _delayTime; set => _delayTime = value; }

        private int _delayTime = 100;

        private Task LongTask;

        private UpdateThread()
        {
            token = new CancellationTokenSource();

            // LongRunning asks for a dedicated thread, so the blocking Thread.Sleep calls do not
            // hold a thread-pool worker.
            LongTask = Task.Factory.StartNew(() =>
            {
                Thread.Sleep(_delayTime);
                while (!token.IsCancellationRequested)
                {
                    try
                    {
                        // Exceptions from the action are swallowed, so one failing pass does not
                        // end the loop.
                        UpdateAction?.Invoke();
                    }
                    catch (Exception)
                    {
                    }

                    Thread.Sleep(1000);
                }
            }, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// Blocks until the loop exits, which can take up to one 1000 ms sleep plus a running
        /// UpdateAction. LongTask is then null, so later calls and the finalizer skip this. Nothing
        /// here starts the loop again.
        /// </summary>
        public void DestoryAll()
        {
            if (LongTask != null)
            {
                token.Cancel();
                LongTask.Wait();
                LongTask = null;
            }
        }

        /// <summary>
        /// Repeats DestoryAll's shutdown when the object is finalized, and does nothing if
        /// DestoryAll has already run.
        /// </summary>
        ~UpdateThread()
        {
            if (LongTask != null)
            {
                token.Cancel();
                LongTask.Wait();
                LongTask = null;
            }
        }
    }

    /// <summary>
    /// 配方压缩 解压缩
    /// </summary>
    class ZipHelper
    {
        /// <summary>
        /// Zip and ZipDirectory assign this, as the parent of the source path. Directory entries are
        /// named by removing it: with C:\r\Recipe, entries begin "\Recipe/".
        /// </summary>
        private string rootPath = string.Empty;

        /// <summary>
        ///  压缩文件夹
        /// </summary>
        /// <param name="folderToZip">待压缩的文件夹，全路径格式</param>
        /// <param name="zipedFile">压缩后的文件名，全路径格式</param>
        /// <param name="password">解压缩密码</param>
        /// <returns>压缩结果</returns>
        public bool ZipDirectory(string folderToZip, string zipedFile, string password)
        {
            // Returns false without creating zipedFile when the folder does not exist.
            bool result = false;
            if (!Directory.Exists(folderToZip))
                return result;
            // The parent becomes rootPath, so entry names start at the folder itself: C:\r\Recipe
            // gives rootPath C:\r.
            rootPath = Path.GetDirectoryName(folderToZip);

            ZipOutputStream zipStream = new ZipOutputStream(File.Create(zipedFile));
            // Level 6 sits in the middle of the 0 to 9 deflate scale. The password, when given,
            // applies to the entries written after this point.
            zipStream.SetLevel(6);
            if (!String.IsNullOrEmpty(password))
                zipStream.Password = password;
            result = ZipDirectory(folderToZip, zipStream, "");
            // Finish writes the central directory that makes the archive readable, and Close then
            // releases the output file.
            zipStream.Finish();
            zipStream.Close();

            return result;
        }

        /// <summary>
        /// Adds a directory entry for folderToZip, then each of its files, then recurses into its
        /// subfolders. Entry names come from removing rootPath, so rootPath must be set before the
        /// first call. Returns false if any step in this folder or a subfolder failed.
        /// </summary>
        private bool ZipDirectory(string folderToZip, ZipOutputStream zipStream, string parentFolderName)
        {
            //定义递归压缩文件夹方法
            bool result = true;
            FileStream fileStream = null;
            ZipEntry ZipEntry = null;

            try
            {
                string[] filenames;
                //建立当前文件夹
                string entryName = folderToZip.Replace(rootPath, string.Empty) + "/";
                ZipEntry = new ZipEntry(entryName);
                zipStream.PutNextEntry(ZipEntry);
                zipStream.Flush();
                //添加当前文件
                filenames = Directory.GetFiles(folderToZip);
                foreach (string file in filenames)
                {
                    fileStream = File.OpenRead(file);
                    // Each file is read whole into memory, so the buffer is as large as the file.
                    byte[] buffer = new byte[fileStream.Length];
                    fileStream.Read(buffer, 0, buffer.Length);

                    ZipEntry = new ZipEntry(entryName + Path.GetFileName(file));
                    ZipEntry.DateTime = DateTime.Now;
                    // Size is set from the file length, so the entry header records it before the
                    // data is written.
                    ZipEntry.Size = fileStream.Length;

                    fileStream.Close();
                    zipStream.PutNextEntry(ZipEntry);
                    zipStream.Write(buffer, 0, buffer.Length);
                }
            }
            catch
            {
                // A failure marks the result false, but the code after the finally block still
                // zips the subfolders.
                result = false;
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                    fileStream.Dispose();
                }
                if (ZipEntry != null)
                {
                    ZipEntry = null;
                }
                // Runs a full collection and then a generation-1 collection after every folder,
                // which can reclaim the whole-file buffers before the next folder is read.
                GC.Collect();
                GC.Collect(1);
            }

            // Recursion is depth-first. The first subfolder that fails stops the remaining ones
            // and makes the whole call return false.
            var folders = Directory.GetDirectories(folderToZip);
            //添加当前文件夹中的子文件夹
            foreach (string folder in folders)
                if (!ZipDirectory(folder, zipStream, folderToZip))
                    return false;

            return result;
        }

        /// <summary>
        ///  压缩文件夹
        /// </summary>
        /// <param name="folderToZip">待压缩的文件夹，全路径格式</param>
        /// <param name="zipedFile">压缩后的文件名，全路径格式</param>
        /// <returns>压缩结果</returns>
        public bool ZipDirectory(string folderToZip, string zipedFile)
        {
            bool result = ZipDirectory(folderToZip, zipedFile, null);
            return result;
        }

        /// <summary>
        /// 压缩文件
        /// </summary>
        /// <param name="fileToZip">待压缩的文件，全路径格式</param>
        /// <param name="zipedFile">压缩后的文件名，全路径格式</param>
        /// <param name="password">解压缩密码</param>
        /// <returns>压缩结果</returns>
        public bool ZipFile(string fileToZip, string zipedFile, string password)
        {
            // Zips one file as a single entry named by its file name alone, so C:\r\a.txt becomes
            // entry "a.txt".
            bool result = true;
            ZipOutputStream zipStream = null;
            FileStream fileStream = null;
            ZipEntry ZipEntry = null;
            // Returns false before creating any output when the source file is missing.
            if (!System.IO.File.Exists(fileToZip))
                return false;

            try
            {
                fileStream = File.OpenRead(fileToZip);
                byte[] buffer = new byte[fileStream.Length];
                fileStream.Read(buffer, 0, buffer.Length);
                fileStream.Close();

                // fileStream is reused for the output file after the source is closed, so the
                // finally block closes the archive's file.
                fileStream = File.Create(zipedFile);
                zipStream = new ZipOutputStream(fileStream);
                if (!string.IsNullOrEmpty(password)) zipStream.Password = password;
                ZipEntry = new ZipEntry(Path.GetFileName(fileToZip));
                zipStream.PutNextEntry(ZipEntry);
                zipStream.SetLevel(6);
                zipStream.Write(buffer, 0, buffer.Length);
            }
            catch
            {
                result = false;
            }
            finally
            {
                // Finish and Close run even after a failure, leaving in zipedFile whatever was
                // written.
                if (zipStream != null)
                {
                    zipStream.Finish();
                    zipStream.Close();
                }
                if (ZipEntry != null)
                {
                    ZipEntry = null;
                }
                if (fileStream != null)
                {
                    fileStream.Close();
                    fileStream.Dispose();
                }
            }
            GC.Collect();
            GC.Collect(1);
            return result;
        }

        /// <summary>
        /// 压缩文件
        /// </summary>
        /// <param name="fileToZip">待压缩的文件，全路径格式</param>
        /// <param name="zipedFile">压缩后的文件名，全路径格式</param>
        /// <returns>压缩结果</returns>
        public bool ZipFile(string fileToZip, string zipedFile)
        {
            bool result = ZipFile(fileToZip, zipedFile, null);
            return result;
        }

        /// <summary>
        /// Picks the method by what exists at fileToZip: a folder goes to ZipDirectory and a file
        /// to ZipFile. A path that is neither returns false without creating zipedFile.
        /// </summary>
        public bool Zip(string fileToZip, string zipedFile, string password)
        {
            var ret = false;
            if (Directory.Exists(fileToZip))
            {
                rootPath = Path.GetDirectoryName(fileToZip);
                ret = ZipDirectory(fileToZip, zipedFile, password);
            }
            else if (File.Exists(fileToZip))
            {
                rootPath = Path.GetDirectoryName(fileToZip);
                ret = ZipFile(fileToZip, zipedFile, password);
            }
            return ret;
        }

        public bool Zip(string fileToZip, string zipedFile)
        {
            bool result = Zip(fileToZip, zipedFile, null);
            return result;
        }

        /// <summary>
        /// Unpacks in two passes. The first checks that the archive's top folder matches its file
        /// name, and the second extracts every entry under zipedFolder. Errors are shown in a
        /// message box and return false.
        /// </summary>
        public bool UnZip(string fileToUnZip, string zipedFolder, string password)
        {
            bool result = true;
            FileStream fileStreamIn = null;
            ZipInputStream zipInputStream = null;
            ZipEntry ZipEntry = null;

            ZipInputStream zipStream = null;
            ZipEntry ZipEntry1 = null;
            var prefix = "";

            if (!System.IO.File.Exists(fileToUnZip))
                return false;

            // The target folder is created before the name check, so it stays in place even when
            // the check fails.
            if (!Directory.Exists(zipedFolder))
                Directory.CreateDirectory(zipedFolder);

            try
            {
                zipStream = new ZipInputStream(File.OpenRead(fileToUnZip));
                if (!string.IsNullOrEmpty(password)) zipStream.Password = password;
                ZipEntry1 = zipStream.GetNextEntry();
                if (ZipEntry1 != null)
                {
                    // The top folder is the first entry's name up to its first '/', with
                    // backslashes removed: "\Recipe/" from ZipDirectory gives "Recipe", which
                    // matches Recipe.zip.
                    prefix = ZipEntry1.Name.Split('/')[0];
                    prefix = prefix.Replace("\\", "");
                    var zipName = Path.GetFileNameWithoutExtension(fileToUnZip);
                    // A mismatch shows a localized message and returns false before anything is
                    // extracted. An archive with no entries skips this check.
                    if (prefix != zipName)
                    {
                        ZallavoControl.Controls.MessageBox.Show(LangGet.GetMessage("TheCompressedPackageNameDoesNotMatchTheInternalFolder"), null);
                        if (zipStream != null)
                        {
                            zipStream.Close();
                            zipStream.Dispose();
                        }
                        return false;
                    }
                    if (zipStream != null)
                    {
                        zipStream.Close();
                        zipStream.Dispose();
                    }
                }

                string filePath;
                // The normalized target always ends in exactly one backslash, so D:\out and
                // D:\out\ both give "D:\out\", and D:\outside fails the prefix test.
                string baseFolder = Path.GetFullPath(zipedFolder).TrimEnd('\\', '/') + "\\";
                zipInputStream = new ZipInputStream(File.OpenRead(fileToUnZip));
                if (!string.IsNullOrEmpty(password)) zipInputStream.Password = password;

                while ((ZipEntry = zipInputStream.GetNextEntry()) != null)
                {
                    if (!string.IsNullOrEmpty(ZipEntry.Name))
                    {
                        // With zipedFolder D:\out, entry "Recipe/a.txt" becomes
                        // D:\out\Recipe\a.txt once the slashes are turned into backslashes.
                        filePath = zipedFolder + "/" + ZipEntry.Name;
                        filePath = filePath.Replace('/', '\\');
                        string fullFilePath = Path.GetFullPath(filePath);
                        // Entries whose resolved path falls outside the target folder, such as
                        // ones climbing with "..\", are skipped and not written.
                        if (!fullFilePath.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }
                        // Parent folders are created first, because a file entry may arrive
                        // without its own directory entry.
                        string directoryName = Path.GetDirectoryName(filePath);
                        if (!Directory.Exists(directoryName))
                        {
                            Directory.CreateDirectory(directoryName);
                        }

                        // A name ending in a slash is a directory entry and produces only a
                        // folder.
                        if (filePath.EndsWith(@"\"))
                        {
                            //文件夹
                            Directory.CreateDirectory(filePath);
                        }
                        else//文件
                        {
                            // File.Create overwrites any existing file of the same name. The
                            // entry's data is copied in 2048-byte chunks until Read returns 0.
                            fileStreamIn = File.Create(filePath);
                            int size = 2048;
                            byte[] data = new byte[size];

                            while (true)
                            {
                                size = zipInputStream.Read(data, 0, data.Length);
                                if (size > 0)
                                    fileStreamIn.Write(data, 0, size);
                                else
                                {
                                    break;
                                }
                            }

                            if (fileStreamIn != null)
                            {
                                fileStreamIn.Close();
                                fileStreamIn.Dispose();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ZallavoControl.Controls.MessageBox.Show(ex.Message, null);
                result = false;
            }
            finally
            {
                if (zipInputStream != null)
                {
                    zipInputStream.Close();
                    zipInputStream.Dispose();
                }
                if (ZipEntry != null)
                {
                    ZipEntry = null;
                }
                GC.Collect();
                GC.Collect(1);
            }
            return result;
        }

        public bool UnZip(string fileToUnZip, string zipedFolder)
        {
            bool result = UnZip(fileToUnZip, zipedFolder, null);
            return result;
        }

        /// <summary>
        /// 压缩文件夹为压缩包
        /// </summary>
        /// <param name="directoryPath">文件夹地址</param>
        /// <param name="zipPath">zip压缩包地址</param>
        public static void CompressDirectoryToZip(string directoryPath, string zipPath, CancellationToken token)
        {
            // Packs a folder with no password at the default level. Disposing the stream finishes
            // the archive, so a cancelled run still leaves zipPath holding whatever was written
            // before the cancel.
            using (var outStream = new ZipOutputStream(File.Create(zipPath)))
            {
                AddDirectoryToZip(directoryPath, outStream, token);
            }
        }

        /// <summary>
        /// Writes file entries only, with no directory entries. On the first call rootPath is the
        /// parent of the top folder, and it is passed down unchanged so nested names stay relative
        /// to it.
        /// </summary>
        private static void AddDirectoryToZip(string directoryPath, ZipOutputStream outStream, CancellationToken token, string rootPath = null)
        {
            rootPath = rootPath ?? Directory.GetParent(directoryPath).FullName;
            // foreach file in the directory add it to the output stream
            foreach (string file in Directory.GetFiles(directoryPath))
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }

                // Files whose names end in lowercase ".zip" are left out of the archive.
                if (file.EndsWith(".zip"))
                {
                    continue;
                }

                // Removes the parent of the top folder: C:\r\Recipe\a.txt gives \Recipe\a.txt, and
                // C:\r\Recipe\Sub\b.txt gives \Recipe\Sub\b.txt.
                string entryName = Path.GetFullPath(file).Replace(rootPath, "");
                ZipEntry entry = new ZipEntry(entryName);
                outStream.PutNextEntry(entry);

                // Copies in 4096-byte chunks rather than reading the whole file at once.
                var fs = File.OpenRead(file);
                byte[] data = new byte[4096];
                int byteSum;
                while ((byteSum = fs.Read(data, 0, data.Length)) > 0)
                {
                    // Cancellation is checked per file, per chunk and per subfolder. Stopping
                    // mid-file closes the source and leaves the current entry unclosed.
                    if (token.IsCancellationRequested)
                    {
                        fs.Close();
                        return;
                    }

                    outStream.Write(data, 0, byteSum);
                }

                fs.Close();
                outStream.CloseEntry();
            }

            // recursively add sub directories
            foreach (string directory in Directory.GetDirectories(directoryPath))
            {
                // Once cancelled, the remaining subfolders are skipped. A nested call that stopped
                // early returns normally, and this check then ends the loop.
                if (token.IsCancellationRequested)
                {
                    break;
                }
                AddDirectoryToZip(directory, outStream, token, rootPath);
            }
        }
    }
}
