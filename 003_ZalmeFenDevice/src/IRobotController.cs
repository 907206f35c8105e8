/*
 * Robot controller contract covering connection, servo switching, alarm reading and reset, and a
 * stop for the robot as a whole. It exposes joint, world, work and tool frames, each an
 * IRobotCoordinate with six axes, together with the active coordinate, posture and run mode.
 * AlarmChanged and DeviceErrorEvent report controller alarms and device faults.
 */
using ZalmeFen.Device.Communications;
using ZalmeFen.Device.DeviceInterface;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Model;
using ZalmeFen.Device.Motion;
using System;
using System.Collections.Generic;

namespace ZalmeFen.Device
{
    public interface IRobotController
    {
        // 机械手位置参数配置
        RobotPO PO { get; }

        // Joint 轴坐标系
        IRobotCoordinate JointCoordinate { get; }
        // World 世界坐标系
        IRobotCoordinate WorldCoordinate { get; }
        // Work 工件坐标系
        IRobotCoordinate WorkCoordinate { get; }
        // Tool 工具坐标系
        IRobotCoordinate ToolCoordinate { get; }

        RobotCoordinate Coordinate { get; }
        RobotPosture RobotPosture { get; set; }
        RobotRunMode RobotRunMode { get; set; }
        bool IsServoOn { get; }
        bool IsOpen { get; }
        // 控制器报错
        event Action<string> AlarmChanged;
        // 设备异常时产生的事件
        event DeviceErrorEvent DeviceErrorEvent;

        bool Connect();
        bool DisConnect();

        bool ServoOn();
        bool ServoOff();
        bool JudgePosEqual();

        // 读取报错信息
        bool GetAlarmData(out IEnumerable<string> data);
        // 复位报错信息
        bool InitAlarm();

        // 停止机械手运动（不是轴的运动）
        bool RobotStop();
    }

}
