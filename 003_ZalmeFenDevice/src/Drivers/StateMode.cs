namespace ZalmeFen.Device.Drivers
{
    /// <summary>
    /// 运行状态
    /// </summary>
    public enum StateMode
    {
        /// <summary>
        /// 空闲
        /// </summary>
        Idle,
        /// <summary>
        /// 运行中
        /// </summary>
        Runing,
        /// <summary>
        /// 报警
        /// </summary>
        Alarm
    }
}
