using System.Collections.Generic;

namespace ZalmeFen.Device.Drivers
{
    /// <summary>
    /// 设备管理
    /// </summary>
    public interface IDeviceManager
    {
    }

    /// <summary>
    /// 已打开的设备清单
    /// </summary>
    public interface IDeviceList
    {
        List<T> GetDevices<T>();

        /// <summary>
        /// 按配置名称（CategoryName）取设备
        /// </summary>
        T GetDevice<T>(string name);
    }
}
