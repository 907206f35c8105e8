using System.ComponentModel;

namespace ZalmeFen.Device.Drivers
{
    /// <summary>
    /// 扫描振镜类型
    /// </summary>
    public enum ScanType
    {
        /// <summary>
        /// DEMO
        /// </summary>
        [Description("DEMO")]
        DEMO,
        /// <summary>
        /// CTI
        /// </summary>
        [Description("CTI")]
        CTI,
        /// <summary>
        /// CTI33
        /// </summary>
        [Description("CTI33")]
        CTI33,
        /// <summary>
        /// Ray Lase
        /// </summary>
        [Description("RayLase")]
        RayLase,
        /// <summary>
        /// Ray Lase Sharp
        /// </summary>
        [Description("RayLaseSharp")]
        RayLaseSharp,
        /// <summary>
        /// Scan Lab
        /// </summary>
        [Description("ScanLab")]
        ScanLab,
        /// <summary>
        /// Scan Lab RTC6
        /// </summary>
        [Description("ScanLabRTC6")]
        ScanLabRTC6,

        /// <summary>
        /// 2D设备
        /// </summary>
        [Description("UltraMotion")]
        UltraMotion,
        /// <summary>
        /// 3D设备
        /// </summary>
        [Description("UltraMultiAxis")]
        UltraMultiAxis
    }
}
