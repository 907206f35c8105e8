namespace ZalmeFen.Device.Drivers
{
    /// <summary>
    /// FFU模式切换
    /// </summary>
    public enum ModeSwitch
    {
        /// <summary>
        /// 高速
        /// </summary>
        High,
        /// <summary>
        /// 低速
        /// </summary>
        Low
    }
}
