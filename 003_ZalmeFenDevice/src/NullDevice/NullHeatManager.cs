/*
 * A heater list device that needs no hardware. Open rebuilds Heaters with one open NullHeater per
 * entry in the configured HeaterPO and marks the manager Connected. Close marks the manager and
 * every heater closed again but keeps the list. ConnectId must hold a HeaterPO before Open runs,
 * because Open reads PO.Heaters. NullHeater only carries its configuration entry in PO and an
 * IsOpen flag; its temperature properties have no setter or initializer and stay null.
 */
using System;
using System.Collections.Generic;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.GeneralModbus;
using ZalmeFen.Device.Model;

namespace ZalmeFen.Device.NullDevice
{
    /// <summary>
    /// 盲加热器
    /// </summary>
    public class NullHeater : IHeater
    {
        /// <summary>
        /// Filled by NullHeaterManager.Open with one entry of the manager's HeaterPO.Heaters.
        /// </summary>
        public HeaterPara PO { get; set; }

        public IComValue<double> Temprature { get; }

        public IComValue<double> ActualTemprature { get; }

        /// <summary>
        /// The public setter lets NullHeaterManager open and close each heater.
        /// </summary>
        public bool IsOpen { get; set; } = false;
    }

    /// <summary>
    /// 示空加热设备
    /// </summary>
    public class NullHeaterManager : IHeaterList
    {
        /// <summary>
        /// Null unless ConnectId holds a HeaterPO, which is the case Open depends on.
        /// </summary>
        public HeaterPO PO { get { return ConnectId as HeaterPO; } }

        /// <summary>
        /// A readonly reference: Open clears and refills this same list instance, so a caller
        /// holding the list sees the rebuilt contents.
        /// </summary>
        public List<IHeater> Heaters { get; } = new List<IHeater>();
        /// <summary>
        /// Backing field for the explicit IMwDevice.DeviceAlarmStateChanged event.
        /// </summary>
        private event Action<long, bool> deviceAlarmStateChanged;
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

        public virtual bool InitAlarm()
        {
            return true;
        }

        /// <summary>
        /// 获取该设备的唯一标识
        /// </summary>
        public PersistenceObject ConnectId
        {
            get;
            set;
        }

        /// <summary>
        /// 获取该设备的名称
        /// </summary>
        public string DeviceName
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 获取该设备的别名
        /// </summary>
        public string DeviceShowName
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// A new random Guid per instance, fixed for the instance's lifetime.
        /// </summary>
        public Guid DeviceGuid { get; } = Guid.NewGuid();

        /// <summary>
        /// 获取该设备的类型
        /// </summary>
        public Devicetype DeviceType
        {
            get
            {
                return Devicetype.Heater;
            }
        }

        /// <summary>
        /// 获取状态
        /// </summary>
        public DeviceStatus DeviceStatus { get; private set; } = DeviceStatus.UnConnected;

        /// <summary>
        /// 设备超时委托
        /// </summary>
        public event DeviceTimeoutEvent DeviceTimeoutEvent;

        /// <summary>
        /// 设备故障委托
        /// </summary>
        public event DeviceErrorEvent DeviceErrorEvent;

        /// <summary>
        /// 设备消息反馈
        /// </summary>
        public event DeviceMessageEvent DeviceMessageEvent;

        /// <summary>
        /// 设备通讯状态委托
        /// </summary>
        public event EventHandler<DeviceStateChangedEventArgs> DeviceStateChanged;

        /// <summary>
        /// False until Open completes, and false again after Close.
        /// </summary>
        public bool IsOpen { get; private set; } = false;

        /// <summary>
        /// 关闭设备
        /// </summary>
        /// <returns></returns>
        public DriverLibResult Close()
        {
            IsOpen = false;
            DeviceStatus = Model.DeviceStatus.UnConnected;
            // The cast to NullHeater reaches the IsOpen setter declared on that class; the heaters
            // stay in the list until the next Open replaces them.
            Heaters.ForEach(p =>(p as NullHeater).IsOpen = false);
            return DriverLibResult.DriverLibNoError;
        }

        /// <summary>
        /// 打开设备
        /// 启动设备通讯，设备上电(需要通讯有响应)
        /// </summary>
        public DriverLibResult Open()
        {
            // Throws NullReferenceException if ConnectId is not a HeaterPO. Each call rebuilds
            // the heater list from the configured heaters.
            this.Heaters.Clear();
            // With two configured heaters, Heaters ends up holding exactly two NullHeater objects,
            // however many the previous Open left, because the list was cleared first.
            foreach (var item in PO.Heaters)
            {
                this.Heaters.Add(new NullHeater { PO =item,IsOpen = true });
            }

            // Set only after the list is built, so if reading PO.Heaters throws, IsOpen and
            // DeviceStatus keep their earlier values.
            IsOpen = true;
            DeviceStatus = Model.DeviceStatus.Connected ;
            return DriverLibResult.DriverLibNoError;
        }
    }
}
