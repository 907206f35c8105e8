/*
 * Checks that SaveDataToCSVFile writes a header line of the item's property names and then one
 * line per item, quoting any field that holds a comma or a quote.
 */
using System.Collections.Generic;
using System.IO;
using ZalmeFen.AlarmManager;
using Xunit;

namespace ZalmeFen.Tests.Alarm
{
    public class ExportTests
    {
        [Fact]
        public void RowsAreWrittenAsCsvWithAHeaderOfTheirProperties()
        {
            var path = Path.Combine(Path.GetTempPath(), "alarm-export.csv");
            var rows = new List<AlarmCountItem> { new AlarmCountItem(1, 10001, "Emergency stop pressed", 2), new AlarmCountItem(2, 20001, "Air pressure low", 1), new AlarmCountItem(3, 30001, "Door open, check \"B\"", 4) };

            Assert.True(ExcelHelper.SaveDataToCSVFile(rows, path));

            var lines = File.ReadAllLines(path);
            Assert.Equal(4, lines.Length);
            Assert.Contains("AlarmId", lines[0]);
            Assert.Contains("10001", lines[1]);
            Assert.Contains("Air pressure low", lines[2]);
            // The message holds a comma and quotes, so it is wrapped in quotes with each inner
            // quote doubled, while the other fields stay bare.
            Assert.Equal("3,30001,\"Door open, check \"\"B\"\"\",4", lines[3]);
        }
    }
}
