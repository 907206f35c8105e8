using System;

namespace ZalmeFen.Device.Model
{
    /// <summary>
    /// 报警触发的事件参数
    /// </summary>
    public class AlarmEventArgs : EventArgs
    {
        /// <summary>
        /// 报警等级
        /// </summary>
        public AlarmLevel AlarmLevel { set; get; }
        /// <summary>
        /// 报警Id
        /// </summary>
        public int AlarmID { set; get; }
        /// <summary>
        /// 报警提示
        /// </summary>
        public string AlarmMessage { set; get; }
        /// <summary>
        /// 报警原因
        /// </summary>
        public string AlarmReason { set; get; }
        /// <summary>
        /// 报警解决方法
        /// </summary>
        public string AlarmSolution { set; get; }
        /// <summary>
        /// 触发时间
        /// </summary>
        public DateTime TriggerTime { set; get; }
        /// <summary>
        /// 报警来源（出现 报警的服务名，模块名）
        /// </summary>
        public string AlarmSource { set; get; }
    }
}
