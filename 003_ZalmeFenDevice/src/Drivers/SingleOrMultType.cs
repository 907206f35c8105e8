using System;


namespace ZalmeFen.Device.Drivers
{
    /// <summary>
    /// 单工控卡是多工控卡标记
    /// </summary>
    [Serializable]
    public enum SingleOrMultType
    {
       /// <summary>
        /// 0 单工控卡
       /// </summary>
        Single,
       /// <summary>
        /// 1 多工控卡
       /// </summary>
        Mult
    }
}
