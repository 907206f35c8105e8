using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Interface;

namespace ZalmeFen.Device.Model
{
    /// <summary>
    /// 设备状态
    /// </summary>
    public enum DeviceStatus
    {
        /// <summary>
        /// Connection and run state of a device.
        /// </summary>
        Connected,
        UnConnected,
        Idle,
        Busy,
        Error
    }
    /// <summary>
    /// 设备类型
    /// </summary>
    public enum Devicetype
    {
        /// <summary>
        /// Power and PowerMeter are separate members with the same meaning. So are
        /// WaferTransferRobot and Robot. Values are positional, so add new types only at the end.
        /// </summary>
        Unknown,
        Card, //运动控制卡
        IO, //IO
        Camera, //相机
        Lamp, //灯源
        SCAN, //扫描振镜
        Laser, //激光器
        DFT, //电控
        Diastimeter,//测距仪
        Slit,//角光阑
        Power,//能量计
        BarcodeScanner,//扫码枪
        PowerMeter,//能量计
        Transverter,//转台
        RangeFinder, // 红外测距仪
        Hexapod,//六维
        WaterCooler,//水冷机
        Heater,//加热器
        TH_CALC,//温湿度
        Apc,//尘埃粒子计数器
        UvLed,//UV
        LightMeter,//照度计
        CardReader,//读卡器
        FFU,//FFU
        SpectroMeter,//高精度光谱仪
        Modbus,//Modbus设备
        General,//通用设备
        ElectricEnergyMeter,//电子能源计量表
        PatternGenerator,//投影机
        _3D,//3D相机
        UPSPower,//UPS电源
        AutoFocus,//自动聚焦
        WaferTransferRobot,//机械手
        Robot //机械手
    }

    /// <summary>
    /// Device event delegates.
    /// </summary>
    public delegate void DeviceErrorEvent(DeviceErrorEventArgs args);

    /// <summary>
    /// Returns a bool.
    /// </summary>
    public delegate bool DeviceMessageEvent(DeviceMessageEventArgs args);

    public delegate void DeviceTimeoutEvent(DeviceTimeoutEventArgs args);
}
