using ZalmeFen.Device.Drivers;
using System;

namespace ZalmeFen.Device.DeviceInterface
{
    /// <summary>
    /// Adds two-speed control. Both speeds are ushort (0..65535), and Switch runs at Low unless
    /// another ModeSwitch is passed.
    /// </summary>
    public interface IPureHuaItem : IFFUItem
    {
        /// <summary>
        /// 设置FFU高速运转速度
        /// </summary>
        ushort FanHighVelocity { get; set; }

        /// <summary>
        /// 设置FFU低速运转速度
        /// </summary>
        ushort FanLowVelocity { get; set; }

        /// <summary>
        /// 调节风机转速
        /// </summary>
        /// <param name="velocity"></param>
        /// <param name="modeSwitch"></param>
        /// <returns></returns>
        bool SetFanVelocity(ushort velocity, ModeSwitch modeSwitch);

        /// <summary>
        /// 读取风机速度 加已设置范围参数内
        /// </summary>
        /// <param name="velocity"></param>
        /// <param name="modeSwitch"></param>
        /// <returns></returns>
        bool ReadFanVelocity(ref ushort velocity, ModeSwitch modeSwitch);

        /// <summary>
        /// 开关FFU, 在低速或高速运行.
        /// 已配置还是用这个.
        /// 高低速都是减速方式.
        /// </summary>
        /// <param name="flag"></param>
        /// <param name="modeSwitch">高速或低速</param>
        /// <returns></returns>
        bool Switch(bool flag, ModeSwitch modeSwitch = ModeSwitch.Low);

        /// <summary>
        /// StateChange reports a StateMode, separately from the inherited EFUValueChanged.
        /// </summary>
        event Action<StateMode> StateChange;
    }
}
