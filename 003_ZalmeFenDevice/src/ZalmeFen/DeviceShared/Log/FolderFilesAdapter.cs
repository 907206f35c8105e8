/*
 * File and folder utilities used by log housekeeping. They delete files even when read-only, move
 * or copy a file into a target folder, delete or copy whole folder trees, and GZip-compress or
 * decompress a single file. Target folders are created on demand, and names are taken from the
 * text after the last backslash of a path. ApplicationException during compression is stored in
 * ErrorMsg instead of being thrown, other I/O errors propagate, and DeleteDir swallows every
 * error.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace ZalmeFen.DeviceShared.Log
{
    public class FolderFilesAdapter
    {
        /// <summary>
        /// 读取文件夹名称
        /// 
        /// </summary>
        public String FolderName
        {
            get;
            set;
        }

        /// <summary>
        /// 读取文件名称
        /// 
        /// </summary>
        public String FileName
        {
            get;
            set;
        }

        /// <summary>
        /// 源路径
        /// 
        /// </summary>
        public String FromPath
        {
            get;
            set;
        }

        /// <summary>
        /// 目标路径
        /// 
        /// </summary>
        public String ToPath
        {
            get;
            set;
        }

        public void DeleteFile(string destinationFile)
        {
            if (File.Exists(destinationFile))
            {
                FileInfo fi = new FileInfo(destinationFile);

                // File.Delete fails on a read-only file, so the attribute is reset to Normal
                // first. A missing file is simply skipped.
                if (fi.Attributes.ToString().IndexOf("ReadOnly") != -1)
                    fi.Attributes = FileAttributes.Normal;

                File.Delete(destinationFile);
            }
        }

        public void MoveFile(string strSourceFileName, string strToPath)
        {
            // Keeps the text after the last backslash, so a\b\c.log gives c.log. With no
            // backslash, LastIndexOf returns -1 and the whole string is kept.
            string tempPath = strSourceFileName.Substring(strSourceFileName.LastIndexOf(@"\") + 1,
            strSourceFileName.Length - strSourceFileName.LastIndexOf(@"\") - 1);
            if (!Directory.Exists(strToPath))
            {
                Directory.CreateDirectory(strToPath);
            }
            // File.Move throws if a file of that name already exists in the target folder, unlike
            // CopyFile, which overwrites.
            File.Move(strSourceFileName, Path.Combine(strToPath, tempPath));
        }

        public void CopyFile(string strSourceFileName, string strToPath)
        {
            string tempPath = strSourceFileName.Substring(strSourceFileName.LastIndexOf(@"\") + 1,
            strSourceFileName.Length - strSourceFileName.LastIndexOf(@"\") - 1);
            if (!Directory.Exists(strToPath))
            {
                Directory.CreateDirectory(strToPath);
            }
            File.Copy(strSourceFileName, Path.Combine(strToPath, tempPath), true);
        }

        public void DeleteDir(string aimPath)
        {
            try
            {
                // 检查目标目录是否以目录分割字符结束如果不是则添加之
                if (aimPath[aimPath.Length - 1] != Path.DirectorySeparatorChar)
                {
                    // Adding the separator makes aimPath plus an entry name below form a child
                    // path.
                    aimPath += Path.DirectorySeparatorChar;
                }
                // Each entry is rebuilt as the folder path plus its own name, and subfolders
                // recurse first. The final Directory.Delete with recursive true removes whatever
                // remains. Any failure, including an empty or null path, is swallowed, so the
                // caller never learns whether the folder is gone.
                string[] fileList = Directory.GetFileSystemEntries(aimPath);
                // 遍历所有的文件和目录
                foreach (string file in fileList)
                {
                    if (Directory.Exists(file))
                    {
                        DeleteDir(aimPath + Path.GetFileName(file));
                    }
                    else
                    {
                        File.Delete(aimPath + Path.GetFileName(file));
                    }
                }
                Directory.Delete(aimPath, true);
            }
            catch (Exception)
            {

            }
        }

        public void CopyFolder(string strFromPath, string strToPath)
        {
            // A missing source is created empty, so the copy yields an empty folder rather than an
            // error.
            if (!Directory.Exists(strFromPath))
            {
                Directory.CreateDirectory(strFromPath);
            }
            // Copies into a new folder named after the source's last segment, so copying a\logs
            // into b yields b\logs with the same files and subfolders.
            string tempPath = strFromPath.Substring(strFromPath.LastIndexOf(@"\") + 1,
            strFromPath.Length - strFromPath.LastIndexOf(@"\") - 1);
            if (!Directory.Exists(strToPath + @"\" + tempPath))
            {
                Directory.CreateDirectory(strToPath + @"\" + tempPath);
            }
            string[] arrFile = Directory.GetFiles(strFromPath);
            for (int i = 0; i < arrFile.Length; i++)
            {
                string dirTemp = arrFile[i].Substring(arrFile[i].LastIndexOf(@"\") + 1,
                arrFile[i].Length - arrFile[i].LastIndexOf(@"\") - 1);
                // Existing files in the target are overwritten.
                File.Copy(arrFile[i], strToPath + @"\" + tempPath + @"\" + dirTemp, true);
            }

            DirectoryInfo rootDir = new DirectoryInfo(strFromPath);
            DirectoryInfo[] arrDir = rootDir.GetDirectories();
            for (int j = 0; j < arrDir.Length; j++)
            {
                string tempDir = strFromPath + @"\" + arrDir[j].ToString();
                // Each subfolder recurses with the new target folder as its parent, reproducing
                // the tree level by level.
                CopyFolder(tempDir, strToPath + @"\" + tempPath);
            }
        }

        public void CompressFile(String sourceFile, String destinationFile)
        {
            if (!File.Exists(sourceFile))
                throw new FileNotFoundException();

            System.IO.FileStream sourceStream = null;
            System.IO.FileStream destinationStream = null;
            System.IO.Compression.GZipStream compressedStream = null;
            try
            {
                sourceStream = new FileStream(sourceFile, FileMode.Open, FileAccess.Read, FileShare.Read);
                // The whole source is read into memory in one Read. A short read raises
                // ApplicationException, which the catch turns into ErrorMsg before any output file
                // is created.
                byte[] buffer = new byte[sourceStream.Length];
                int checkCounter = sourceStream.Read(buffer, 0, buffer.Length);

                if (checkCounter != buffer.Length)
                {
                    throw new System.ApplicationException();
                }

                destinationStream = new FileStream(destinationFile, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                // leaveOpen is true, so in finally the GZip stream is closed before the file
                // stream. That order writes the GZip trailer into the file before the file is
                // closed.
                compressedStream = new System.IO.Compression.GZipStream(destinationStream, System.IO.Compression.CompressionMode.Compress, true);

                compressedStream.Write(buffer, 0, buffer.Length);
            }
            catch (System.ApplicationException)
            {
                ErrorMsg = "An Error occured during compression";
            }
            finally
            {
                if (sourceStream != null)
                    sourceStream.Close();

                if (compressedStream != null)
                    compressedStream.Close();

                if (destinationStream != null)
                    destinationStream.Close();
            }
        }

        public void DecompressFile(String sourceFile, String destinationFile)
        {
            if (!File.Exists(sourceFile))
                throw new FileNotFoundException();

            System.IO.FileStream sourceStream = null;
            System.IO.FileStream destinationStream = null;
            System.IO.Compression.GZipStream gzipStream = null;
            try
            {
                sourceStream = new System.IO.FileStream(sourceFile, System.IO.FileMode.Open);
                gzipStream = new System.IO.Compression.GZipStream(sourceStream, System.IO.Compression.CompressionMode.Decompress, true);
                byte[] quartetBuffer = new byte[4];
                // A GZip file ends with the uncompressed length in its last four bytes, which
                // BitConverter reads in the machine's byte order. That length sizes the output
                // buffer, with 100 spare bytes for the final chunk.
                int position = (int)sourceStream.Length - 4;
                sourceStream.Position = position;
                sourceStream.Read(quartetBuffer, 0, 4);
                sourceStream.Position = 0;
                int checkLength = System.BitConverter.ToInt32(quartetBuffer, 0);

                byte[] buffer = new byte[checkLength + 100];
                int offset = 0;
                int total = 0;
                while (true)
                {
                    // Reads up to 100 bytes at a time at the running offset until the stream
                    // returns 0, and offset and total grow together.
                    int bytesRead = gzipStream.Read(buffer, offset, 100);
                    if (bytesRead == 0)
                        break;

                    offset += bytesRead;
                    total += bytesRead;
                }
                destinationStream = new System.IO.FileStream(destinationFile, System.IO.FileMode.Create);
                destinationStream.Write(buffer, 0, total);
                destinationStream.Flush();
            }
            catch (System.ApplicationException)
            {
                ErrorMsg = "An Error occured during compression";
            }
            finally
            {
                if (sourceStream != null)
                    sourceStream.Close();

                if (gzipStream != null)
                    gzipStream.Close();

                if (destinationStream != null)
                    destinationStream.Close();
            }
        }

        public string ErrorMsg { get; internal set; }

    }
}
