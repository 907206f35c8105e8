/*
 * Plain record for one alarm occurrence: equipment type, recipe, alarm id, message text and start
 * and end time. SQLOperation maps MTBAAlarm rows onto it.
 */
using System;

namespace ZalmeFen.AlarmManager.DataBase
{
    public class MTBAAlarmItemBase
    {
        public string MTType { get; set; }

        public string RecipeId { get; set; }

        public int AlarmId { get; set; } = 0;

        public string AlarmMessage { get; set; } = "";

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }
    }
}
