namespace ZalmeFen.Device.Drivers
{
    /// <summary>
    /// 使用传感器的数量：0-无，1-1个，2-2个
    /// </summary>
    public enum EnumSensorNum
    {
        /// <summary>
        /// 等于0
        /// </summary>
        ZREO = 0,
        /// <summary>
        /// 等于1
        /// </summary>
        ONE = 1,
        /// <summary>
        /// 等于2
        /// </summary>
        TWO = 2
    }
}
