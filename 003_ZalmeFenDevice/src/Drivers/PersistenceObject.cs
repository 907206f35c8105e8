/*
 * Base of the configuration objects: it carries the shared identity and file fields, opens and
 * closes the device object created from a factory, and turns an enum value into the text used in
 * factory paths. Device subclasses such as CameraPO override Type and CreateDevice, building a
 * path like \Camera\<description> and passing it to OpenDevice, which stores the created device in
 * Device.
 */
using ZalmeFen.Device.Drivers.MC2000;
using ZalmeFen.Device.Interface;
using ZalmeFen.DeviceShared.Log;
using System.Reflection;
using System.Windows;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace ZalmeFen.Device.Drivers
{

    /// <summary>
    /// 这个类是硬件配置数据类，主要用来加载硬件配置数据
    /// </summary>
    [Serializable]
    public class PersistenceObject
    {

        /// <summary>
        /// Set by OpenDevice and kept out of XML, so a freshly read object has no device until
        /// CreateDevice runs.
        /// </summary>
        [XmlIgnore]
        public IMwDevice Device;

        public PersistenceObject()
        {
            // Defaults the file name to the runtime type name, e.g. "CameraPO.xml" for a CameraPO;
            // ModelTypeNames overwrites it after loading with the file the object came from.
            this.ConfigPath = this.GetType().Name+".xml";
        }

        /// <summary>
        /// 报警位置偏置
        /// </summary>
        public int AlarmOffset { get; set; }

        /// <summary>
        /// 设备类型，子类设备会进行重写
        /// </summary>
        public virtual Enum Type { get; }

        /// <summary>
        /// 配置显示名称
        /// </summary>
        public virtual string CategoryName { get; set; }
      
        /// <summary>
        /// 是否正在使用
        /// </summary>
        [Obsolete]
        [XmlIgnore]
        public bool IsUsed { get; set; }

        /// <summary>
        /// 自动读取类型名称
        /// </summary>
        public string ConfigType => GetType().FullName;
        /// <summary>
        /// 自动读取配置文件路径
        /// </summary>
        public string ConfigPath { get; set; }
        /// <summary>
        /// 自动读取配置文件名称
        /// </summary>
        [Obsolete]
        [XmlIgnore]
        public virtual string ConfigName => null;

        /// <summary>
        /// Each new instance gets a fresh GUID string; settings objects are matched to their device
        /// by this value.
        /// </summary>
        public string ID { get; set; } = Guid.NewGuid().ToString();
       
        /// <summary>
        /// 是否开启Log输出
        /// </summary>
        public bool EnableLog { get; set; } = false;

        /// <summary>
        /// 启用Device
        /// </summary>
        /// <returns></returns>
        public virtual bool CreateDevice()
        {
            return true;
        }

        /// <summary>
        /// 打开设备工厂
        /// </summary>
        /// <param name="devicePath"></param>
        /// <returns></returns>
        protected bool OpenDevice(string devicePath)
        {
            // No factory for the path, or no created device, gives false before Open is tried; a
            // device whose Open returns anything other than DriverLibNoError also gives false.
            var deviceFactory = DeviceManagement.GetInstance().GetDeviceFactory(devicePath);
            if (deviceFactory == null) return false;
            Device = deviceFactory.CreateDeviceFromDefault();
            if (Device == null) return false;
            // ConnectId links the device back to this configuration object before Open runs.
            this.Device.ConnectId = this;
            return Device.Open()== DriverLibResult.DriverLibNoError;
        }

        /// <summary>
        /// 关闭设备
        /// </summary>
        /// <returns></returns>
        public virtual bool CloseDevice()
        {
            if(Device == null) return false;
            return Device.Close()== DriverLibResult.DriverLibNoError;
        }

        public string GetEnumDes(System.Enum enumValue)
        {
            if (DeviceManagement.GetInstance().IsDemo) return "DEMO";
            return GetEnum(enumValue);
        }

        public string GetEnum(System.Enum enumValue)
        {
            string str = enumValue.ToString();
            // The enum value must be a named member; the first DescriptionAttribute on it is used,
            // so a member marked [Description("X")] gives "X" and an unmarked one gives its own
            // name.
            FieldInfo field = enumValue.GetType().GetField(str);
            object[] objs = field.GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (objs == null || objs.Length == 0) return str;
            DescriptionAttribute da = (DescriptionAttribute)objs[0];
            return da.Description;
        }

    }
}
