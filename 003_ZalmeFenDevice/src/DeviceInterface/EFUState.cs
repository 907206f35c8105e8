using ZalmeFen.Device.Model;

namespace ZalmeFen.Device.DeviceInterface
{
    /// <summary>
    /// Normal is 0, so default(EFUState) reads as Normal.
    /// </summary>
    public enum EFUState
    {
        /// <summary>
        /// 正常
        /// </summary>
        Normal,
        /// <summary>
        /// 断连
        /// </summary>
        Offline,
        /// <summary>
        /// 卡死
        /// </summary>
        Stuck,
        /// <summary>
        /// 过热
        /// </summary>
        OverHeat,
        /// <summary>
        /// 失速
        /// </summary>
        LostSpeed,
        /// <summary>
        /// 未定义错误
        /// </summary>
        UndefinedError
    }
}
