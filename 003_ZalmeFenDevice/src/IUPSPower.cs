using ZalmeFen.Device.Communications;
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Model;
using System;
using System.Collections.Concurrent;
using System.Xml.Serialization;

namespace ZalmeFen.Device
{
    /// <summary>
    /// Read-only UPS readings. The comments name the register code behind each value.
    /// </summary>
    public interface IUPSPower : IMwDevice
    {
        // B12 输入频率 
        double InputFrequency { get; }
        // B13 输出频率
        double OutputFrequency { get; }
        // B21 正电压值
        double PositiveVoltage { get; }
        double NegatveVoltage { get; }
        //D20 电网的输出电压值
        double OutputVoltage { get; }
        //D35 电网的输入电压值
        double InputVoltage { get; }
        // D52
        double RPhaseLoad { get; }
        //D53 S相负载百分比
        double SPhaseLoad { get; }
        //D54 T相负载百分比
        double TPhaseLoad { get; }
        // D55 三相各相平均负载百分比
        double WholePhaseLoad { get; }
        // E30 功能状态
        UPSMode Mode { get; }
        /// <summary>
        /// Power state changes arrive as strings through this event. The properties stay get-only.
        /// </summary>
        event Action<string> PowerStateChanged;
    }

}
