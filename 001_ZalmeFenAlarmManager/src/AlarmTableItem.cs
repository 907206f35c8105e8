/*
 * Holds one alarm entry as settable properties, with no validation or behaviour of its own.
 */
using System;

namespace ZalmeFen.AlarmManager

{
    public class AlarmTableItem
    {
        public long AlarmID { get; set; }

        public string AlarmMessage { get; set; }

        public string AlarmMessageEN { get; set; }

        public string AlarmReason { get; set; }

        public string AlarmType { get; set; }

        public string AlarmLevel { get; set; }
        public string AlarmSolution { get; set; }

        /// <summary>
        /// Time the alarm was raised; it stays DateTime.MinValue if never set.
        /// </summary>
        public DateTime TriggerTime { get; set; }
    }


}
