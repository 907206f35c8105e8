using System;

namespace ZalmeFen.AlarmManager
{
    /// <summary>
    /// 报警信息
    /// </summary>
    public class AlarmInfo
    {
        /// <summary>
        /// 报警ID
        /// </summary>
        public long AlarmID { get; set; }

        /// <summary>
        /// 报警信息
        /// </summary>
        public string AlarmMessage { get; set;}

        /// <summary>
        /// English counterpart of AlarmMessage, held alongside it for display in either language.
        /// </summary>
        public string AlarmMessageEN { get; set; } // 英文

        /// <summary>
        /// 报警原因
        /// </summary>
        public string AlarmReason { get; set; }

        /// <summary>
        /// 报警类型
        /// </summary>
        public string AlarmType { get; set; }

        /// <summary>
        /// 报警解决方法
        /// </summary>
        public string AlarmSolution { get; set; }

        /// <summary>
        /// 报警触发时间
        /// </summary>
        public DateTime TriggerTime { get; set; }
    }
}
