using System.ComponentModel;

namespace ZalmeFen.Device.Drivers
{
    /// <summary>
    /// 3D相机枚举
    /// </summary>
    public enum Enum3DType
    {
        /// <summary>
        /// DEMO
        /// </summary>
        [Description("DEMO")]
        DEMO,
        /// <summary>
        /// SR300P
        /// </summary>
        [Description("SR3D")]
        SR3D,
        /// <summary>
        /// SizectorS
        /// </summary>
        [Description("SizectorS")]
        SizectorS
    }
}
