/*
 * Checks the alarm manager's history queries against rows written straight into AlarmRecord. It
 * covers the count and the paged list for January 2020, the per-alarm counts ranked by frequency,
 * and that ClearAlarmRecord removes only the rows its filter matches.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using ZalmeFen.AlarmManager;
using Xunit;
using ZalmeFen.Tests;

namespace ZalmeFen.Tests.Alarm
{
    public class AlarmHistoryTests
    {
        /// <summary>
        /// It starts with "and", so it extends a condition already in the manager's query. The
        /// range keeps the three January rows and leaves out the February one.
        /// </summary>
        private const string January = " and record.TriggerTime >= '2020-01-01' and record.TriggerTime < '2020-02-01'";

        /// <summary>
        /// Goes to the table directly, not through the manager, so the test sets each trigger time
        /// itself.
        /// </summary>
        private static void Record(long code, string time)
        {
            SqliteHelper.ExecuteNonQuery("Insert Into AlarmRecord Values(@Code,true,@Time)", new SQLiteParameter("@Code", code), new SQLiteParameter("@Time", time));
        }

        [Fact]
        public void HistoryIsPagedCountedAndCountedPerAlarm()
        {
            var manager = TestHost.Manager;
            // Empties everything before 2021 so that rows from earlier runs don't change the
            // counts below.
            manager.ClearAlarmRecord(" where TriggerTime < '2021-01-01'");
            Record(10001, "2020-01-02 08:00:00");
            Record(20001, "2020-01-03 08:00:00");
            Record(10001, "2020-01-04 08:00:00");
            Record(30001, "2020-02-04 08:00:00");

            Assert.Equal(3, manager.GetQueryRecordCount(January));
            // Newest first, two per page: page 1 is Jan 4 (10001) and Jan 3 (20001), and page 2
            // holds only Jan 2 (10001).
            var first = manager.QueryResolvedAlarms(January + " order by record.TriggerTime desc", 1, 2);
            var second = manager.QueryResolvedAlarms(January + " order by record.TriggerTime desc", 2, 2);
            Assert.Equal(new long[] { 10001, 20001 }, first.Select(r => r.AlarmID));
            Assert.Equal("Emergency stop pressed", first[0].AlarmMessage);
            Assert.Equal(new long[] { 10001 }, second.Select(r => r.AlarmID));

            // Substring(4) drops the leading " and", giving " where record.TriggerTime >= ...".
            // Code 10001 occurs twice and ranks 1; 20001 occurs once and ranks 2.
            var counts = manager.QueryAllAlarmsStatistics(" where" + January.Substring(4));
            Assert.Equal(new[] { (1, 10001L, 2), (2, 20001L, 1) }, counts.Select(c => (c.Num, c.AlarmId, c.Count)));
            Assert.Equal("Air pressure low", counts[1].AlarmMessage);
            // Page 2 with one row per page is the second-ranked alarm.
            Assert.Equal(20001, manager.QueryAlarmsStatistics(" where" + January.Substring(4), 2, 1).Single().AlarmId);

            // Only the January rows match, so the February row survives and the count up to 2021
            // is 1.
            manager.ClearAlarmRecord(" where TriggerTime < '2020-02-01'");
            Assert.Equal(0, manager.GetQueryRecordCount(January));
            Assert.Equal(1, manager.GetQueryRecordCount(" and record.TriggerTime < '2021-01-01'"));
        }
    }
}
