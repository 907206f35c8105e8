namespace ZalmeFen.Device.Drivers
{
    /// <summary>
    /// 旋转方式
    /// </summary>
    public enum RotateType
    {
        /// <summary>
        /// 0偏移
        /// </summary>
        Zero,
        /// <summary>
        /// 90偏移
        /// </summary>
        D90,
        /// <summary>
        /// 180偏移
        /// </summary>
        D180,
        /// <summary>
        /// 270偏移
        /// </summary>
        D270
    }
}
