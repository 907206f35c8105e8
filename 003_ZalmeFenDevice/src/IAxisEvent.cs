using System;

namespace ZalmeFen.Device
{
    /// <summary>
    /// Axis events.
    /// </summary>
    public interface IAxisEvent
    {
        /// <summary>
        /// 回零变更事件
        /// </summary>
        event Action<bool> HomeDone;

        /// <summary>
        /// 轴状态变更事件
        /// </summary>
        event Action<string> StateChanged;
    }
}
