/*
 * A device that enumerates its IFFUItem units, indexes them and switches all of them on or off at
 * once. Each item exposes settable on/off and velocity next to read-only current values, an ID,
 * and alarm and value-change events.
 */
using ZalmeFen.Device.Communications;
using ZalmeFen.Device.Model;
using System;
using System.Collections.Generic;

namespace ZalmeFen.Device.DeviceInterface
{
    public interface IFFU : IEnumerable<IFFUItem>, Interface.IMwDevice
    {
        FFUPO PO { get; }
        int Count { get; }

        bool OpenAll();
        bool CloseAll();
        IFFUItem this[int index] { get; }
    }


    public interface IFFUItem
    {
        // SystemStatus 状态        
        bool OnOff { get; set; }
        bool CurrentOnOff { get; }
        // TargetSpeed
        int SettingVelocity { get; set; }
        // RPM
        int CurrentVelocity { get; }
        int ID { get; }
        #region Alarm
        EFUState EFUAlarmState { get; }
        // 报警状态
        event Action<EFUState, int> EFUAlarmChanged;
        #endregion


        event Action EFUValueChanged;
    }
}
