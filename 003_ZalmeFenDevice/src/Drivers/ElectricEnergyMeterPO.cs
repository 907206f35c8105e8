/*
 * Holds an energy meter's port and type and opens it through the factory under
 * \ElectricEnergyMeter\ named by that type, or DEMO in demo mode.
 */
using System;

namespace ZalmeFen.Device.Drivers
{
    /// <summary>
    /// 这个类是电表卡配置数据类，主要用来加载电表卡配置数据
    /// </summary>
    [Serializable]
    [NamePO("ElectricEnergyMeter")]
    public class ElectricEnergyMeterPO : PersistenceObject
    {
        /// <summary>
        /// 端口值
        /// </summary>
        public int DevicePort { get; set; }
        /// <summary>
        /// 电表类型
        /// </summary>
        public ElectricEnergyMeterType ElectricEnergyType { get; set; }
        /// <summary>
        /// 电表类型（枚举类型）
        /// </summary>
        public override Enum Type => ElectricEnergyType;
        /// <summary>
        /// 启用Device
        /// </summary>
        /// <returns></returns>
        public override bool CreateDevice()
        {
            // Type and this path both use ElectricEnergyType, so the reported kind and the factory
            // chosen come from the same value.
            string devicePath = "\\ElectricEnergyMeter\\" + GetEnumDes(ElectricEnergyType);
            return OpenDevice(devicePath);
        }
    }
}
