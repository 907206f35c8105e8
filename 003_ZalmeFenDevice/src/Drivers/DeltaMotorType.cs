namespace ZalmeFen.Device.Drivers
{
    /// <summary>
    /// 台达电机类型
    /// </summary>
    public enum DeltaMotorType
    {
        /// <summary>
        /// 开环
        /// </summary>
        OpenLoop,
        /// <summary>
        /// 闭环
        /// </summary>
        ClosedLoop
    }
}
