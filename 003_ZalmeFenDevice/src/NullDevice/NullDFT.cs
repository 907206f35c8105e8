/*
 * A near-field scan device that satisfies IDFT without any hardware behind it. Every IDFTParam
 * property returns null, so callers that read a parameter must cope with null, because none is
 * ever built. Open and Close only switch IsOpen and DeviceStatus and report DriverLibNoError.
 * SendCommend succeeds with an empty reply. Its only state is IsOpen, DeviceStatus, ConnectId and
 * DeviceShowName, so Open, Close and the other calls can come in any order and any number of
 * times.
 */
using System;
using ZalmeFen.Device.DFT;
using ZalmeFen.Device.Model;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Interface;

namespace ZalmeFen.Device.NullDevice
{
    /// <summary>
    /// 示空近场设备
    /// </summary>
    public class NullDFT : IDFT
    {
        /// <summary>
        /// Backing field for the explicit IMwDevice.DeviceAlarmStateChanged event; handlers added
        /// through the interface are stored here.
        /// </summary>
        event Action<long, bool> deviceAlarmStateChanged;
        /// <summary>
        /// Implemented explicitly, so handlers can be attached only through an IMwDevice reference,
        /// not through a variable typed as NullDFT.
        /// </summary>
        event Action<long, bool> IMwDevice.DeviceAlarmStateChanged
        {
            add
            {
                deviceAlarmStateChanged += value;
            }
            remove
            {
                deviceAlarmStateChanged -= value;
            }
        }

        /// <summary>
        /// Reports success without setting anything up; it is virtual, so a derived class can
        /// replace it.
        /// </summary>
        public virtual bool InitAlarm()
        {
            return true;
        }

        /// <summary>
        /// 移动微调系数
        /// </summary>
        public IDFTParam<int> DeltaX
        {
            get
            {
                return null;
            }
        }

        /// <summary> 
        /// 输出波形选择 
        /// </summary>
        public IDFTParam<EgdaEnum> Egda
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// 初始化数据波形正极性电平
        /// </summary>
        public IDFTParam<int> EFIX
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// 初始化数据波形负极性电平
        /// </summary>
        public IDFTParam<int> EFIT
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// 初始化数据坐标原点
        /// </summary>
        public IDFTParam<int> XORG
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// 正极性电平阈值
        /// </summary>
        public IDFTParam<double> Vsr
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// 负极性电平阈值
        /// </summary>
        public IDFTParam<double> Vsf
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// AFDIR 自动/手动平台控制
        /// </summary>
        public IDFTParam<AfdirEnum> AFDIR
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// 平台正负极性状态
        /// </summary>
        public IDFTParam<string> Act
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Z向扫描起始位置
        /// </summary>
        public IDFTParam<double> PiMax
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Z向扫描结束位置
        /// </summary>
        public IDFTParam<double> PiMin
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// 初始门限的电平阈值
        /// </summary>
        public IDFTParam<double> Pic
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// 平台当前位置在XY平面的判断
        /// </summary>
        public IDFTParam<ZEnum> Z
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// X向扫描起始位置
        /// </summary>
        public IDFTParam<int> X
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// X向扫描及采集偏移调整步进值
        /// </summary>
        public IDFTParam<string> Err
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// 清除状态和错误信息
        /// </summary>
        /// <returns></returns>
        public bool ErrorReset()
        {
            // There is no status or error kept anywhere in this class, so the reset has nothing to
            // clear and always returns true.
            return true;
        }

        /// <summary>
        /// 获取该设备的连接标识
        /// </summary>
        public PersistenceObject ConnectId
        {
            // Keeps whatever object the caller assigns; nothing in this class reads it.
            get;
            set;
        }

        /// <summary>
        /// 获取设备名称
        /// </summary>
        public string DeviceName { get { return "DFT"; } }

        /// <summary>
        /// 获取该设备的引用名称
        /// </summary>
        public string DeviceShowName { get; set; }

        /// <summary>
        /// 获取设备的唯一标识
        /// </summary>
        public System.Guid DeviceGuid { get { return Guid.Empty; } }

        /// <summary>
        /// 设备类型
        /// </summary>
        public Devicetype DeviceType { get { return Devicetype.DFT; } }

        /// <summary>
        /// 获取设备状态
        /// </summary>
        public DeviceStatus DeviceStatus { get; private set; }

        /// <summary>
        /// False until Open is first called; only Open and Close change it.
        /// </summary>
        public bool IsOpen { get; private set; }

        /// <summary>
        /// 初始化数据波形正极性电平
        /// </summary>
        public IDFTParam<int> Efix
        {
            // Efix, Efit and XOrg carry the same descriptions as EFIX, EFIT and XORG above; both
            // sets return null, so neither can be used to read or write a value.
            get
            {
                return null;
            }
        }

        /// <summary>
        /// 初始化数据波形负极性电平
        /// </summary>
        public IDFTParam<int> Efit
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// 初始化数据坐标原点
        /// </summary>
        public IDFTParam<int> XOrg
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// 输出激励频率
        /// </summary>
        public IDFTParam<double> SetOut
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// 移动微调系数
        /// </summary>
        public IDFTParam<int> DeltCG
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// 偏置
        /// </summary>
        public IDFTParam<double> OffsetAD
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// 设备超时委托
        /// </summary>
        public event DeviceTimeoutEvent DeviceTimeoutEvent;

        /// <summary>
        /// 设备故障委托
        /// </summary>
        public event DeviceErrorEvent DeviceErrorEvent;

        /// <summary>
        /// 设备消息委托
        /// </summary>
        public event DeviceMessageEvent DeviceMessageEvent;

        /// <summary>
        /// 设备连接委托
        /// </summary>
        public event EventHandler<DeviceStateChangedEventArgs> DeviceStateChanged;

        /// <summary>
        /// 关闭设备
        /// </summary>
        /// <returns></returns>
        public DriverLibResult Close()
        {
            // Moves to the disconnected state whether or not Open was ever called, and never
            // fails.
            IsOpen = false;
            DeviceStatus = Model.DeviceStatus.UnConnected;
            return DriverLibResult.DriverLibNoError;
        }

        /// <summary>
        /// 打开设备
        /// </summary>
        /// <returns></returns>
        public DriverLibResult Open()
        {
            // Marks the device connected without touching any port; calling it twice just assigns
            // the same values again.
            IsOpen = true;
            DeviceStatus = Model.DeviceStatus.Connected;
            return DriverLibResult.DriverLibNoError;
        }
        
        /// <summary>
        /// 向近场扫描发送命令程序
        /// </summary>
        /// <param name="cmd">输入命令</param>
        /// <param name="val">返回结果</param>
        /// <returns></returns>
        public bool SendCommend(string cmd, out string val)
        {
            // The command is ignored and val is set to an empty string rather than null, so a
            // caller that parses the reply gets "" together with success.
            val = "";
            return true;
        }

        /// <summary>
        /// No cycle is ever started by this class, so there is nothing here to stop.
        /// </summary>
        public void StopCycel()
        {
        }
        
    }
}
