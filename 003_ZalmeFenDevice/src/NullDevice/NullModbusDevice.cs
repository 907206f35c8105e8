/*
 * Fake Modbus circular-read device. Open replaces ModbusDevices with a new list that holds one
 * NullGeneralParam; Close and InitAlarm report success and do nothing else. ModbusDevices is null
 * until Open runs, so code that walks the slave list must open the device first.
 */
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Model;
using System;
using System.Collections.Generic;

namespace ZalmeFen.Device.NullDevice
{
   public class NullModbusDevice: IModbusCircleReadDevice
    {
        #region IModbusDevice 成员

        /// <summary>
        /// Modbus从站设备列表
        /// </summary>
        public List<IDeviceParamExtend> ModbusDevices { get; set; }

        #endregion

        #region IMwDevice 成员
        public virtual bool InitAlarm()
        {
            return true;
        }
        public DriverLibResult Close()
        {
            return DriverLibResult.DriverLibNoError;
        }

        public DriverLibResult Open()
        {
            // A fresh list is made on every call, so opening twice still leaves exactly one entry
            // rather than two.
            ModbusDevices = new List<IDeviceParamExtend>();
            // The single entry is an empty parameter set, so any lookup by name on it throws
            // KeyNotFoundException.
            ModbusDevices.Add(new NullGeneralParam());
            return DriverLibResult.DriverLibNoError;
        }

        /// <summary>
        /// 连接ID，连接建立的通道
        /// </summary>
        public PersistenceObject ConnectId { get ;set;}
        public ModbusPO PO => ConnectId as ModbusPO;
        public string DeviceName => "";
        public string DeviceShowName { get; set; }
        public event DeviceTimeoutEvent DeviceTimeoutEvent;
        public event DeviceErrorEvent DeviceErrorEvent;
        public event DeviceMessageEvent DeviceMessageEvent;
        public event EventHandler<DeviceStateChangedEventArgs> DeviceStateChanged;
        /// <summary>
        /// Generated once per instance at construction and get-only, so each fake device keeps its
        /// own identity for its lifetime.
        /// </summary>
        public Guid DeviceGuid { get;} = Guid.NewGuid();
        public Devicetype DeviceType => Devicetype.Modbus;
        public event Action<long, bool> DeviceAlarmStateChanged;
        /// <summary>
        /// Open does not change DeviceStatus or IsOpen; they stay UnConnected and false until a
        /// caller sets them.
        /// </summary>
        public DeviceStatus DeviceStatus { get; set; } = DeviceStatus.UnConnected;
        public bool IsOpen { get; set; }=false;
        #endregion
    }
}
