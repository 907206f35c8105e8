using ZalmeFen.Device.Communications;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Model;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Xml.Serialization;
using ZalmeFen.Device.Spectro;

namespace ZalmeFen.Device
{
    /// <summary>
    /// Robot commands are named after the robot's command words and return success as a bool. Text
    /// replies come back through out strings that the caller has to parse.
    /// </summary>
    public interface IWaferTransferRobot : IMwDevice
    {
        #region Common
        /// <summary>
        /// AERRM返回的错误信息
        /// </summary>
        string ErrorMessage { get;}
        /// <summary>
        /// Configuration object for the robot, and the only property besides ErrorMessage.
        /// </summary>
        WaferTransferRobotPO PO { get; }

        /// <summary>
        /// Servo ON/OFF
        /// </summary>
        /// <param name="OnOff"></param>
        /// <returns></returns>
        bool Serve(bool OnOff);

        /// <summary>
        /// INIT
        /// </summary>
        /// <returns></returns>
        bool Init();

        /// <summary>
        /// 查询当前速度
        /// </summary>
        /// <returns></returns>
        double GetSpeed();
        
        /// <summary>
        /// 设置速度
        /// </summary>
        /// <param name="Speed"></param>
        /// <returns></returns>
        bool SetSpeed(double Speed);

        /// <summary>
        /// 设置 IO控制量
        /// </summary>
        /// <param name="IONum"></param>
        /// <param name="OnOff"></param>
        /// <returns></returns>
        bool SetIO(int IONum, bool OnOff);

        /// <summary>
        /// 查询 IO状态
        /// </summary>
        /// <param name="StartNum"></param>
        /// <param name="OnOff"></param>
        /// <returns></returns>
        bool GetIO(int StartNum, int nums, ref List<bool> values);

        /// <summary>
        /// 显示 机械手上Slot的状态
        /// </summary>
        /// <param name="Status"></param>
        /// <param name="Param"></param>
        /// <returns></returns>
        bool GetWaferStatus(out string Status, int Param = -1);

        /// <summary>
        /// 查询机器人状态
        /// </summary>
        /// <param name="Status"></param>
        /// <returns></returns>
        bool GetRobotStatus(out string Status);
        
        /// <summary>
        /// 由伽马设备给出
        /// </summary>
        /// <param name="Position"></param>
        /// <returns></returns>
        bool GetRobotPositon(out string Position);
        #endregion       
        #region COMMAND
        /// <summary>
        /// 完整的GET指令
        /// </summary>
        /// <param name="HD"></param>
        /// <param name="ST"></param>
        /// <param name="SL"></param>
        /// <param name="SP"></param>
        /// <param name="SPm"></param>
        /// <param name="SPn"></param>
        /// <returns></returns>
        bool GET(int HD, int ST, int SL, int SP, int SPm, int SPn);

        /// <summary>
        /// 以默认速度搬运GET
        /// </summary>
        /// <param name="HD"></param>
        /// <param name="ST"></param>
        /// <param name="SL"></param>
        /// <returns></returns>
        bool GET(int HD, int ST, int SL);

        /// <summary>
        /// extend
        /// </summary>
        /// <param name="HD"></param>
        /// <param name="ST"></param>
        /// <param name="SL"></param>
        /// <returns></returns>
        bool GETE(int HD, int ST, int SL);

        /// <summary>
        /// GetP
        /// </summary>
        /// <param name="HD"></param>
        /// <param name="ST"></param>
        /// <param name="SL"></param>
        /// <returns></returns>
        bool GETP(int HD, int ST, int SL);

        /// <summary>
        /// retract
        /// </summary>
        /// <returns></returns>
        bool GETR();

        /// <summary>
        /// put up to the z axis...
        /// </summary>
        /// <param name="HD"></param>
        /// <param name="ST"></param>
        /// <param name="SL"></param>
        /// <returns></returns>
        bool PUT(int HD, int ST, int SL);

        /// <summary>
        /// 3 axis mid and then extend
        /// </summary>
        /// <param name="HD"></param>
        /// <param name="ST"></param>
        /// <param name="SL"></param>
        /// <returns></returns>
        bool PUTE(int HD, int ST, int SL);

        bool PUTR();

        /// <summary>
        /// PUT using param defined in WRPRM
        /// </summary>
        /// <param name="HD"></param>
        /// <param name="ST"></param>
        /// <param name="SL"></param>
        /// <returns></returns>
        bool PUTP(int HD, int ST, int SL);

        /// <summary>
        /// open hand
        /// </summary>
        /// <param name="HD"></param>
        /// <returns></returns>
        bool CHUCK(int HD);

        /// <summary>
        /// open hand
        /// </summary>
        /// <param name="HD"></param>
        /// <returns></returns>
        bool RLSE(int HD);

        /// <summary>
        /// 高度到达预设上极限
        /// </summary>
        /// <returns></returns>
        bool UP();

        /// <summary>
        /// 下极限
        /// </summary>
        /// <returns></returns>
        bool DOWN();

        /// <summary>
        /// 中间位
        /// </summary>
        /// <returns></returns>
        bool MID();

        /// <summary>
        /// 缩回
        /// </summary>
        /// <returns></returns>
        bool Retracts();

        /// <summary>
        /// 伸出
        /// </summary>
        /// <returns></returns>
        bool Extends();

        /// <summary>
        /// 回原点
        /// </summary>
        /// <returns></returns>
        bool Home();

        /// <summary>
        /// 停止执行命令
        /// </summary>
        /// <returns></returns>
        bool ABORT();

        /// <summary>
        /// Calculate position when receiving a command
        /// </summary>
        /// <param name="Enable"></param>
        /// <returns></returns>
        bool EVENT(bool Enable);

        bool SAVE();

        /// <summary>
        /// turn on no limit mode
        /// </summary>
        /// <param name="OnOff"></param>
        /// <returns></returns>
        bool TestMode(bool OnOff);

        /// <summary>
        /// pause
        /// </summary>
        /// <returns></returns>
        bool PAUSE();
        /// <summary>
        /// RESUME pairs with PAUSE above.
        /// </summary>
        bool RESUME();

        /// <summary>
        /// TChange MTT
        /// </summary>
        /// <param name="HD"></param>
        /// <param name="ST"></param>
        /// <param name="station"></param>
        /// <returns></returns>
        bool WRPOS(int HD, int ST, Station station, List<double?> position);

        /// <summary>
        /// 易平 IV
        /// </summary>
        /// <param name="HD"></param>
        /// <param name="ST"></param>
        /// <param name="station"></param>
        /// <returns></returns>
        bool TCHPOS(int HD, int ST, TBStation station);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="ST"></param>
        /// <param name="SlotNumber">Fixed:5 Slot</param>
        /// <param name="RetarctReadyPosition">Fixed:1</param>
        /// <param name="ClampSetting">0</param>
        /// <param name="SoltPitch">25.4</param>
        /// <param name="PointType">Fixed:0 Robot Center</param>
        /// <returns></returns>
        bool WRPRM(int ST, int SlotNumber, int RetarctReadyPosition, int ClampSetting, double SoltPitch, int PointType);

        /// <summary>
        /// offset in putting down or out
        /// </summary>
        /// <param name="ST"></param>
        /// <param name="Upward"></param>
        /// <param name="Downward"></param>
        /// <param name="Extension1"></param>
        /// <param name="Extension2"></param>
        /// <param name="Retraction1"></param>
        /// <param name="Retraction2"></param>
        /// <param name="Put"></param>
        /// <param name="RetractionZ"></param>
        /// <returns></returns>
        bool WROFS(int ST, double Upward, double Downward, double Extension1, double Extension2, double Retraction1, double Retraction2, double Put, double RetractionZ);
        #endregion

        /// <summary>
        /// GETL has the same two overload shapes as GET: a full form with SP, SPm and SPn, and a
        /// form with only HD, ST and SL.
        /// </summary>
        bool GETL(int HD, int ST, int SL, int SP, int SPm, int SPn);
        bool GETL(int HD, int ST, int SL);
        bool PUTU(int HD, int ST, int SL);
        /// <summary>
        /// EXC and EXCP take the same hand, station and slot triple as GET and PUT.
        /// </summary>
        bool EXC(int HD, int ST, int SL);
        bool EXCP(int HD, int ST, int SL);
        /// <summary>
        /// The axis is picked by number. The distance is relative to where the axis is now.
        /// </summary>
        bool RelativeMove(int axisNum, double distance);

        #region REPLIES
        /// <summary>
        /// read position
        /// </summary>
        /// <param name="HD"></param>
        /// <param name="ST"></param>
        /// <param name="SL"></param>
        /// <param name="station"></param>
        /// <returns></returns>
        bool RDPOS(int HD, int ST, int SL, out string position);

        /// <summary>
        /// The parameter and offset readbacks are raw strings. WRPRM and WROFS write the same data
        /// as typed values.
        /// </summary>
        bool RDPRM(int ST, out string param);
        bool RDOFS(int ST, out string offset);

        bool VER(out string version);
        bool RDERR(out string message);
        /// <summary>
        /// MAP, MAPP and CMAP take only a station and return only success. Slot results are read
        /// with RDMAP.
        /// </summary>
        bool MAP(int ST);
        bool MAPP(int ST);
        bool CMAP(int ST);
        /// <summary>
        /// Per the parameter names, the meaning of the two middle doubles depends on Prm: thickness
        /// or Z calculate, then Z calculate or Z lower.
        /// </summary>
        bool RDMAP(int Prm, ref int slot, ref int status,
            ref double ThicknessOrZCalculate, ref double ZCalculateOrZlower, ref double Zupper);

        /// <summary>
        /// Tuple fields follow the ref overload's order: slot, status, then the three doubles.
        /// </summary>
        bool RDMAP(int Prm, int slotCount,
            out List<Tuple<int, int, double, double, double>> slotStatusList);
        /// <summary>
        /// This default timeout is 1000000, one tenth of the 10000000 used by the robot-arm
        /// interfaces.
        /// </summary>
        bool WaitAction(int timeout = 1000000);
        #endregion
    }
}
