// Stand-in for the maker's log query: reads back the lines the log library wrote.
using System;
using System.Collections.Generic;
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

    public class FileLogQuery
    {
        /// <summary>
        /// Every line written on the days from start to end, both included, in date then file order.
        /// </summary>
        public List<string> QueryByDate(EnumQueryTargetFlag target, EnumQueryDateFlag dateFlag, DateTime start, DateTime end)
        {
            var lines = new List<string>();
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
                        while ((line = reader.ReadLine()) != null) lines.Add(line);
                    }
                }
            }
            return lines;
        }
    }
}
