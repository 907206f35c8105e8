namespace ZalmeFen.Device.Drivers
{
    /// <summary>
    /// 镜像类型
    /// </summary>
    public enum MirrorType
    {
        /// <summary>
        /// 无
        /// </summary>
        None,
        /// <summary>
        /// 列
        /// </summary>
        Column,
        /// <summary>
        /// 行
        /// </summary>
        Row,
        /// <summary>
        /// 对角线
        /// </summary>
        Diagonal
    }
}
