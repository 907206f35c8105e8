using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Interface;

namespace ZalmeFen.Device.Drivers
{
    /// <summary>
    /// FFU设备
    /// </summary>
    public interface IPureHua : IMwDevice
    {
        /// <summary>
        /// Persisted configuration of the FFU unit. Speed and switch calls pick the high or low fan
        /// setting through ModeSwitch, and Switch uses Low when no mode is given.
        /// </summary>
        FFUPO PO { get; }
        /// <summary>
        /// 风机高速
        /// </summary>
        ushort FanHighVelocity { get; set; }
        /// <summary>
        /// 风机低速
        /// </summary>
        ushort FanLowVelocity { get; set; }
        /// <summary>
        /// 设置风机转速
        /// </summary>
        /// <param name="velocity"></param>
        /// <param name="modeSwitch"></param>
        /// <returns></returns>
        bool SetFanVelocity(ushort velocity, ModeSwitch modeSwitch);
        /// <summary>
        /// 读取风机转速
        /// </summary>
        /// <param name="velocity"></param>
        /// <param name="modeSwitch"></param>
        /// <returns></returns>
        bool ReadFanVelocity(ref ushort velocity, ModeSwitch modeSwitch);
        /// <summary>
        /// 开关
        /// </summary>
        /// <param name="flag"></param>
        /// <param name="modeSwitch"></param>
        /// <returns></returns>
        bool Switch(bool flag, ModeSwitch modeSwitch = ModeSwitch.Low);
        /// <summary>
        /// 状态改变事件
        /// </summary>
        event System.Action<object, StateMode> StateChange;
        /// <summary>
        /// 压力
        /// </summary>
        ushort PressData { get; set; }
    }
}
