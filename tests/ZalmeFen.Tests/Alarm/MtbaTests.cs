/*
 * Checks the MTBA figures for one recipe over a day: run time summed over the recipe's process
 * periods, alarms counted only inside a period, and the mean time between them. It also checks the
 * alarm list for one period and that ClearMTBAAlarm empties the count.
 */
using System;
using System.Linq;
using ZalmeFen.AlarmManager.DataBase;
using Xunit;
using ZalmeFen.Tests;

namespace ZalmeFen.Tests.Alarm
{
    public class MtbaTests
    {
        private static readonly DateTime Day = new DateTime(2020, 3, 1);

        [Fact]
        public void MtbaIsRunTimePerAlarmOverThePeriodsOfTheRecipe()
        {
            var db = DataBaseManager.Instance;
            // Clears the day's MTBA rows matched by the filter before anything is inserted.
            TestHost.Manager.ClearMTBAAlarm(" where StartTime >= '2020-03-01' and EndTime <= '2020-03-02'");
            // Two periods: 8:00 to 14:00 is 6 h and 15:00 to 19:30 is 4.5 h, 10.5 h in all.
            db.SQOperation.InsertMTBAProcessItem(new MTBAProcessItemBase { RecipeId = "WaferA", StartTime = Day.AddHours(8), EndTime = Day.AddHours(14) });
            db.SQOperation.InsertMTBAProcessItem(new MTBAProcessItemBase { RecipeId = "WaferA", StartTime = Day.AddHours(15), EndTime = Day.AddHours(19.5) });
            // Four half-hour alarms at 9, 10, 16 and 18 o'clock, each inside one of the periods.
            foreach (var (code, hour) in new[] { (10001, 9), (10001, 10), (20001, 16), (10002, 18) })
                db.SQOperation.InsertMTBAAlarmItem(new MTBAAlarmItemBase { MTType = "MTBA", RecipeId = "WaferA", AlarmId = code, StartTime = Day.AddHours(hour), EndTime = Day.AddHours(hour + 0.5) });
            // Outside every period, so not counted.
            db.SQOperation.InsertMTBAAlarmItem(new MTBAAlarmItemBase { MTType = "MTBA", RecipeId = "WaferA", AlarmId = 10001, StartTime = Day.AddHours(14.2), EndTime = Day.AddHours(14.3) });

            var item = db.CountRecipeMTBAData(1, "WaferA", Day, Day.AddDays(1), "MTBA");

            // 10.5 h of run time over 4 alarms gives 2.625 h between alarms.
            Assert.Equal(("10:30:00", 4, 2.625), (item.RunTime, item.AlarmCount, item.MTBAValue));
            // No alarm was stored with MTType MTBF, so that kind gives zero.
            Assert.Equal(0, db.CountRecipeMTBAData(1, "WaferA", Day, Day.AddDays(1), "MTBF").MTBAValue);
            // Only the first period's window, 8:00 to 14:00, is searched: the alarms at 9 and 10,
            // both 10001, numbered 1 and 2.
            var alarms = db.CountRecipeAlarmData("MTBA", "WaferA", Day.AddHours(8), Day.AddHours(14));
            Assert.Equal(new[] { 1, 2 }, alarms.Select(a => a.Num));
            Assert.All(alarms, a => Assert.Equal("Emergency stop pressed", a.AlarmMessage));

            TestHost.Manager.ClearMTBAAlarm(" where StartTime >= '2020-03-01' and EndTime <= '2020-03-02'");
            // With the day's alarms cleared, none are left to count.
            Assert.Equal(0, db.CountRecipeMTBAData(1, "WaferA", Day, Day.AddDays(1), "MTBA").AlarmCount);
        }
    }
}
