namespace ZalmeFen.Device.Drivers
{
    /// <summary>
    /// 代理相机类型
    /// </summary>
    public enum ProxyCameraType
    {
        /// <summary>
        /// 普通类型
        /// </summary>
        Normal,
        /// <summary>
        /// 蓝光
        /// </summary>
        BlueVision,
        /// <summary>
        /// 日立
        /// </summary>
        Hitachi
    }
}
