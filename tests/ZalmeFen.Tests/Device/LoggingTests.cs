/*
 * Checks logging by reading the written files back from disk. Lines go through LogHelper and
 * AsyncLogService into daily files under the working directory's log folder. The NLog extension
 * methods write to per-logger, per-level hourly files. LogFileManager deletes entries older than
 * its keep days. The writes may land after the call returns, so reads go through ReadWhenContains.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using ZalmeFen.Device;
using ZalmeFen.Device.Communications;
using ZalmeFen.DeviceShared.Log;
using Xunit;

namespace ZalmeFen.Tests.Device
{
    public class LoggingTests
    {
        /// <summary>
        /// Polls up to 100 times at 20 ms, about two seconds, until the file contains text. It
        /// opens the file with ReadWrite and Delete sharing so a logger still holding it open does
        /// not block the read. If the text never appears, it returns the content or a note naming
        /// the missing path, which shows up in the failed assertion.
        /// </summary>
        private static string ReadWhenContains(string path, string text)
        {
            for (int i = 0; i < 100; i++)
            {
                if (File.Exists(path))
                {
                    using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                    using (var reader = new StreamReader(stream))
                    {
                        var content = reader.ReadToEnd();
                        if (content.Contains(text)) return content;
                    }
                }
                Thread.Sleep(20);
            }
            return File.Exists(path) ? File.ReadAllText(path) : "<no file " + path + ">";
        }

        [Fact]
        public void LogLinesLandInTheDailyFileUnderTheLogFolder()
        {
            string folder = Path.Combine(Environment.CurrentDirectory, "log");
            // Daily file names use the local date as yyyy-MM-dd, for example laser_2024-05-01.log.
            string day = DateTime.Now.ToString("yyyy-MM-dd");

            LogHelper.LogInfo("link opened", "laser");
            new AsyncLogService().LogInfo("queued line", "laser");
            // With no logger name given, the line goes to the LogInfo_ daily file.
            LogHelper.LogInfo("shared line");
            // CSV lines go to a .csv file named after the second argument. The written row must be
            // its last line.
            LogHelper.LogInfo_CSV("1,2,3", "power");

            Assert.Contains("queued line", ReadWhenContains(Path.Combine(folder, $"laser_{day}.log"), "queued line"));
            Assert.Contains("link opened", ReadWhenContains(Path.Combine(folder, $"laser_{day}.log"), "link opened"));
            Assert.Contains("shared line", ReadWhenContains(Path.Combine(folder, $"LogInfo_{day}.log"), "shared line"));
            Assert.Equal("1,2,3", File.ReadAllLines(Path.Combine(folder, $"power_{day}.csv")).Last());
        }

        [Fact]
        public void TheNLogLoggerWritesPerLoggerAndLevel()
        {
            "device opened".InfoLog(LogType.DeviceCore);
            "device failed".ErrorLog(LogType.DeviceCore);

            Assert.True(NlogManagerHelper.IsInitOk);
            // NLog files sit under D:\ValreVia, then the day as yyyyMMdd, the logger name, and the
            // level, in a file named by the hour as yyyyMMddHH. Messages are wrapped in
            // 【Message:…】.
            string folder = Path.Combine("D:", "ValreVia", DateTime.Now.ToString("yyyyMMdd"), LogType.DeviceCore);
            string file = DateTime.Now.ToString("yyyyMMddHH") + ".log";
            Assert.Contains("【Message:device opened】", ReadWhenContains(Path.Combine(folder, "Info", file), "device opened"));
            Assert.Contains("【Message:device failed】", ReadWhenContains(Path.Combine(folder, "Error", file), "device failed"));
        }

        [Fact]
        public void TheCleanUpDeletesOnlyEntriesOlderThanTheKeepDays()
        {
            var folder = Directory.CreateTempSubdirectory().FullName;
            var old = Path.Combine(folder, "old.log");
            var recent = Path.Combine(folder, "recent.log");
            // A directory five days old, holding a file, must be removed together with its
            // content.
            var oldDir = Directory.CreateDirectory(Path.Combine(folder, "20200101")).FullName;
            File.WriteAllText(old, "x");
            File.WriteAllText(recent, "y");
            File.WriteAllText(Path.Combine(oldDir, "a.log"), "z");
            // Times are set after the files are written, because writing a.log into the directory
            // would update the directory's time again.
            File.SetLastWriteTime(old, DateTime.Now.AddDays(-5));
            Directory.SetLastWriteTime(oldDir, DateTime.Now.AddDays(-5));

            // Five days is past the three keep days, so old.log and the directory go while
            // recent.log, written now, stays.
            var manager = new LogFileManager { LogFilePath = folder, LogKeepDays = 3, CheckPoint = 0 };
            manager.Start();
            // Waits up to about two seconds for the deletions, then stops the manager.
            for (int i = 0; i < 100 && (File.Exists(old) || Directory.Exists(oldDir)); i++) Thread.Sleep(20);
            manager.Stop();

            Assert.False(File.Exists(old));
            Assert.False(Directory.Exists(oldDir));
            Assert.True(File.Exists(recent));
        }
    }
}
