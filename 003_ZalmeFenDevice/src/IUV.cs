/*
 * UV light contracts. IUV controls one channel by switching, timing and power percent per UVMode.
 * IUVs groups channels by index under a shared configuration, with monitoring start and stop,
 * alarm reset and a mode set for the group.
 */
using ZalmeFen.Device.Communications;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Model;
using ZalmeFen.Device.Spectro;
using ZalmeFen.Device.Subscribes;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Serialization;

namespace ZalmeFen.Device
{
    public interface IUV : IDeviceParamExtend
    {
        bool Switch(bool onOff);
        bool SetTimeSpan(double timevalue);
        bool GetUseTime(out double timevalue);
        /// <summary>
        /// Mode and power come back together as out values, matching the Mode and PowerPercent
        /// property pair.
        /// </summary>
        bool GetPowerPercent(out UVMode mode, out int powerValue);
        //set powpercent of mode adapated type
        bool SetPowerPercent(UVMode mode, int powervalue);

        int Index { get; }
        /// <summary>
        /// 开启or关闭
        /// </summary>
        bool OnOff { get; set; }
        /// <summary>
        /// UV模式百分比
        /// </summary>
        int PowerPercent { get; set; }
        /// <summary>
        /// 模式,对应PowerPercent
        /// </summary>
        UVMode Mode { get; set; }
        /// <summary>
        /// 计时器累计时间
        /// </summary>
        double TimeSpan { get; set; }
    }


    /// <summary>
    /// Combines the device interface, enumeration of IUV channels and the parameter extension, so a
    /// group can be walked with foreach or read through this[int].
    /// </summary>
    public interface IUVs : IMwDevice, IEnumerable<IUV>,IDeviceParamExtend
    {
        int LightMeter { get; }

        int Count { get; }
        IUV this[int index] { get; }
        UvLedPO PO { get; }

        /// <summary>
        /// 开启监控
        /// </summary>
        /// <param name="interval"></param>
        /// <returns></returns>
        bool StartMonitor(int interval = 500);
        /// <summary>
        /// 关闭监控
        /// </summary>
        /// <returns></returns>
        bool StopMonitor();

        bool ResetAlarm();

        bool SetMode(UVMode mode);
    }
}
