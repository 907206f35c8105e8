// Stand-in for the maker's log query: reads back the lines the log library wrote.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ZallaVoGeneralLog.Extension;

namespace ZallaVoGeneralLog.Query
{
    public enum EnumQueryTargetFlag
    {
        File,
    }

    public enum EnumQueryDateFlag
    {
        Day,
    }

    /// <summary>
    /// One line the log library wrote: its time, level, category (LogUser) and message.
    /// </summary>
    public class LogRecord
    {
        public DateTime Time { get; set; }

        public string Level { get; set; }

        public string LogUser { get; set; }

        public string LogContent { get; set; }

        public string LogDetail { get; set; }

        public override string ToString() => Level;
    }

    public class FileLogQuery
    {
        /// <summary>
        /// Every line written on the days from start to end, both included, in date then file order.
        /// </summary>
        public List<LogRecord> QueryByDate(EnumQueryTargetFlag target, EnumQueryDateFlag dateFlag, DateTime start, DateTime end)
        {
            var records = new List<LogRecord>();
            for (var day = start.Date; day <= end.Date; day = day.AddDays(1))
            {
                var folder = Path.Combine(LogManagerExtension.Folder, day.ToString("yyyy-MM-dd"));
                if (!Directory.Exists(folder)) continue;
                foreach (var file in Directory.GetFiles(folder, "*.log").OrderBy(f => f))
                {
                    using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    using (var reader = new StreamReader(stream))
                    {
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            var parts = line.Split('|', 3);
                            if (parts.Length < 3) continue;
                            records.Add(new LogRecord
                            {
                                Time = DateTime.ParseExact(parts[0], "yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture),
                                Level = parts[1],
                                LogUser = Path.GetFileNameWithoutExtension(file),
                                LogContent = parts[2],
                            });
                        }
                    }
                }
            }
            return records;
        }
    }
}
