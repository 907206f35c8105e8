using System;

namespace ZalmeFen.Device.Model
{
    /// <summary>
    /// Message can hold any type; handlers decide how to read it from MessageType.
    /// </summary>
    public class DeviceMessageEventArgs
    {
        /// <summary>
        /// 可以类型不同的值
        /// </summary>
        public object Message { get; set; }
        /// <summary>
        /// 类型：Message，Timedout等
        /// </summary>
        public string MessageType { get; set; }
        /// <summary>
        /// 触发时间
        /// </summary>
        public DateTime CurrentDateTime { set; get; }
    }
}
