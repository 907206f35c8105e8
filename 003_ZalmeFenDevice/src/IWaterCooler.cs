/*
 * Water cooler contract with its control modes, running states and alarm codes. Connect and
 * DisConnect manage the link, and getters and setters read or change temperature and flow. Run and
 * Stop switch the unit, and StartMonitor and StopMonitor sit beside the read-only properties and
 * the StateChanged and AlarmEvent events.
 */
using ZalmeFen.Device.Communications;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Model;
using System;
using System.ComponentModel;

namespace ZalmeFen.Device
{
    /// <summary>
    /// Two control modes, Int and Ext, numbered 0 and 1.
    /// </summary>
    public enum WCControlMode
    {
        Int,
        Ext,
    }

    /// <summary>
    /// Running states numbered 0 to 3; Idle is the default value.
    /// </summary>
    public enum WaterCoolerState
    {
        Idle,
        Running,
        Stop,
        Alarm,
    }

    /// <summary>
    /// Codes are numbered from 0, so E001 is 0 and E033 is 32. To map a numeric alarm code n to a
    /// member, subtract one: 5 gives E005 at value 4. Each Description holds the Chinese alarm text
    /// for display.
    /// </summary>
    public enum WaterCoolerEAlarmNo
    {
        [Description("冷水机水箱水位低,请即时加注冷却液")]
        E001,
        [Description("流体温度高，请检查冷水机")]
        E002,
        [Description("循环液排放温度上升")]
        E003,
        [Description("循环液排放温度降低")]
        E004,
        [Description("循环液回流温度高")]
        E005,
        [Description("循环液排放压力高")]
        E006,
        [Description("运行不正常，请按照手册运行")]
        E007,
        [Description("循环液排放压力高增长")]
        E008,
        [Description("循环液排放压力过低")]
        E009,
        [Description("压缩机吸气温度高")]
        E010,
        [Description("压缩机吸气温度低")]
        E011,
        [Description("低超热温度")]
        E012,
        [Description("压缩机排放压力高")]
        E013,
        [Description("不使用的")]
        E014,
        [Description("制冷剂回路压力（高压侧压力侧）下降")]
        E015,
        [Description("制冷剂回路压力（低压侧压力侧）下降")]
        E016,
        [Description("制冷剂回路压力（低压侧压力侧）下降")]
        E017,
        [Description("压缩机运行故障")]
        E018,
        [Description("通信异常")]
        E019,
        [Description("记忆错误")]
        E020,
        [Description("直流线路保险丝切断")]
        E021,
        [Description("循环液排放温度传感器故障")]
        E022,
        [Description("循环液回流温度传感器故障")]
        E023,
        [Description("压缩机吸气温度传感器故障")]
        E024,
        [Description("循环液排放压力 传感器故障")]
        E025,
        [Description("压缩机排气压力传感器故障")]
        E026,
        [Description("压缩机吸气压力传感器故障")]
        E027,
        [Description("泵维护")]
        E028,
        [Description("风扇维护")]
        E029,
        [Description("压缩机维护")]
        E030,
        [Description("触点输入1信号检测")]
        E031,
        [Description("触点输入2信号检测")]
        E032,
        [Description("流量故障")]
        E033,
    }
    public interface IWaterCooler : Interface.IMwDevice
    {
        WaterCoolerPO PO { get; }

        bool Connect();
        bool DisConnect();
        double GetActualTemperature();
        double GetSetTemperature();
        // 设定温度设定
        bool SetTemperature(double setTemp);
        double GetFlowRate();
        // 返回工作状态
        bool GetMashineStatus();
        WaterCoolerState RunningState { get; }
        WCControlMode ControlMode { get; set; }

        bool StartMonitor();
        bool StopMonitor();
        bool Run();
        bool Stop();
        double ActualTemprature { get; }
        double SettingTemprature { get; set; }
        double Flowrate { get; }
        /// <summary>
        /// 压力
        /// </summary>
        double Pressure { get; }
        /// <summary>
        /// IsRemote is read-only and separate from the settable ControlMode.
        /// </summary>
        bool IsRemote { get; }
        event Action StateChanged;
        event EventHandler<WaterCoolerAlarmArgs> AlarmEvent;
    }

}
