/*
 * A fan-filter unit device (IFFU) with no hardware behind it. Open and Close report
 * DriverLibNoError without changing anything, so IsOpen stays false and DeviceStatus stays
 * UnConnected. The indexer builds a fresh NullEFUDeviceItem for whatever index it is given, so
 * items keep no settings between lookups. Each instance gets its own random DeviceGuid when it is
 * constructed.
 */
using System;
using ZalmeFen.Device.Drivers;
using System.Collections;
using System.Collections.Generic;
using ZalmeFen.Device.Model;
using ZalmeFen.Device.DeviceInterface;

namespace ZalmeFen.Device.NullDevice
{
    /// <summary>
    /// 示空烟净化设备
    /// </summary>
    public class NullEFUDevice : IFFU
    {
        /// <summary>
        /// 设备的唯一标识符
        /// </summary>
        public PersistenceObject ConnectId
        {
            get;
            set;
        }

        /// <summary>
        /// 设备名称
        /// </summary>
        public string DeviceName { get { return ""; } }

        /// <summary>
        /// 设备简称
        /// </summary>
        public string DeviceShowName
        {
            get;
            set;
        }

        /// <summary>
        /// 设备GUID
        /// </summary>
        public System.Guid DeviceGuid { get; } = System.Guid.NewGuid();

        /// <summary>
        /// 设备类型
        /// </summary>
        public Devicetype DeviceType { get; } = Devicetype.FFU;

        /// <summary>
        /// 设备状态
        /// </summary>
        public DeviceStatus DeviceStatus { get; } = DeviceStatus.UnConnected;

        /// <summary>
        /// Fixed at false, since Open does not change it.
        /// </summary>
        public bool IsOpen { get { return false; } }

        /// <summary>
        /// 设备超时错误处理委托
        /// </summary>
        public event DeviceTimeoutEvent DeviceTimeoutEvent;

        /// <summary>
        /// 设备发生错误委托
        /// </summary>
        public event DeviceErrorEvent DeviceErrorEvent;

        /// <summary>
        /// 设备返回信息委托
        /// </summary>
        public event DeviceMessageEvent DeviceMessageEvent;

        /// <summary>
        /// 设备通讯状态委托
        /// </summary>
        public event EventHandler<DeviceStateChangedEventArgs> DeviceStateChanged;

        /// <summary>
        /// 设备广播报警触发事件
        /// </summary>
        public event Action<long, bool> DeviceAlarmStateChanged;

        /// <summary>
        /// 初始化设备报警;
        /// </summary>
        public virtual bool InitAlarm()
        {
            return true;
        }

        /// <summary>
        /// 关闭设备
        /// </summary>
        /// <returns></returns>
        public DriverLibResult Close()
        {
            // IsOpen and DeviceStatus are fixed for this class, so closing leaves them as they
            // were.
            return DriverLibResult.DriverLibNoError;
        }

        /// <summary>
        /// 打开设备
        /// </summary>
        /// <returns></returns>
        public DriverLibResult Open()
        {
            return DriverLibResult.DriverLibNoError;
        }

        /// <summary>
        /// There is no check against Count: index 7 gives an item with ID 7 just as index 0 gives
        /// ID 0. Each read creates a new object, so a SettingVelocity written through this[0] is
        /// gone on the next this[0].
        /// </summary>
        public IFFUItem this[int index]
        {
            get { return new NullEFUDeviceItem(index); }
        }

        /// <summary>
        /// Null unless ConnectId holds an FFUPO.
        /// </summary>
        public FFUPO PO { get { return ConnectId as FFUPO; } }

        /// <summary>
        /// A constant 4 that the indexer does not enforce.
        /// </summary>
        public int Count
        {
            get
            {
                return 4;
            }
        }

        public bool CloseAll()
        {
            throw new NotImplementedException();
        }

        public IEnumerator<IFFUItem> GetEnumerator()
        {
            return null;
        }

        public bool OpenAll()
        {
            throw new NotImplementedException();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    /// <summary>
    /// 空的风速机模拟子设备
    /// </summary>
    public class NullEFUDeviceItem : IFFUItem
    {
        /// <summary>
        /// FanVelocity and SettingVelocity keep whatever is written to them. CurrentVelocity and
        /// CurrentOnOff have no setter, so they stay at their defaults of 0 and false.
        /// </summary>
        public ushort FanVelocity { get; set; }

        /// <summary>
        /// Set once by the constructor from the indexer's argument.
        /// </summary>
        public int ID { get; }

        public int SettingVelocity { get; set; }

        public int CurrentVelocity { get; }

        /// <summary>
        /// Always reports Normal.
        /// </summary>
        public EFUState EFUAlarmState
        {
            get { return EFUState.Normal; }
        }

        /// <summary>
        /// Explicit implementation, so OnOff can be reached only through an IFFUItem reference;
        /// writing it does not change CurrentOnOff.
        /// </summary>
        bool IFFUItem.OnOff
        {
            get;
            set;
        }

        public bool CurrentOnOff { get; }

        /// <summary>
        /// 错误处理委托
        /// </summary>
        public event Action<EFUState, int> EFUAlarmChanged;

        /// <summary>
        /// 值变化委托
        /// </summary>
        public event Action EFUValueChanged;

        /// <summary>
        /// Stores the requested index as ID without any range check, so negative indexes are kept
        /// as they are.
        /// </summary>
        public NullEFUDeviceItem(int index)
        {
            this.ID = index;
        }

        /// <summary>
        /// Returns true for either flag without touching OnOff or CurrentOnOff.
        /// </summary>
        public bool Switch(bool flag)
        {
            return true;
        }
    }
}
