using System;

namespace ZalmeFen.Device.Model
{
    /// <summary>
    /// 报警触发的事件参数
    /// </summary>
    public class DeviceTimeoutEventArgs : EventArgs
    {
        /// <summary>
        /// 当前设备名
        /// </summary>
        public string CurrentDevice { set; get; }
        /// <summary>
        /// 当前流程
        /// </summary>
        public string CurrentProcess { set; get; }
        /// <summary>
        /// 当前处理状态
        /// </summary>
        public string CurrentState { set; get; }
        /// <summary>
        /// 触发时间
        /// </summary>
        public DateTime CurrentDateTime { set; get; }
    }
}
