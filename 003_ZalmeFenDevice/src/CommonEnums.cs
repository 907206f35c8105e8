/*
 * Shared enumerations for the device layer, covering robot, spectrometer, camera, UV, logging,
 * motion errors and robot motion settings. Several members carry Description attributes, whose
 * text can be read back through System.ComponentModel for display. Most enums use implicit
 * numbering from zero, so reordering members changes their integer values.
 */
using System;
using System.ComponentModel;

namespace ZalmeFen.Device
{
    /// <summary>
    /// 机械手类型
    /// </summary>
    [Serializable]
    public enum RobotType
    {
        /// <summary>
        /// The Description text matches the member name, so a display built from attributes shows
        /// the same label as ToString.
        /// </summary>
        [Description("DEMO")]
        DEMO,
        [Description("TS3000")]
        TS3000,
    }


    /// <summary>
    /// Members run from Trace to Fatal with values 0 to 5, so a numeric test such as level &gt;=
    /// Warn selects Warn, Error and Fatal.
    /// </summary>
    public enum LogLevel
    {
        Trace,
        Debug,
        Info,
        Warn,
        Error,
        Fatal
    }


    /// <summary>
    /// Model相机模式
    /// </summary>
    public enum ModeCamera
    {
        /// <summary>
        /// 复用方式
        /// </summary>
        MultyTrigger,
        /// <summary>
        /// 外部触发方式
        /// </summary>
        ExternalTrigger,
        /// <summary>
        /// 编码方式
        /// </summary>
        EncodingTrigger
    }

    /// <summary>
    /// UV模式
    /// </summary>
    public enum UVMode
    {
        /// <summary>
        /// 时间
        /// </summary>
        TIME,
        /// <summary>
        /// 功率
        /// </summary>
        LEVEL,
        /// <summary>
        /// 先功率后时间
        /// </summary>
        Advance
    }


    /// <summary>
    /// NoError is 0, so default(MotionErrorCode) reads as success; every other member is a failure
    /// code returned by motion calls such as those on IRobotAxis and IVelAxis.
    /// </summary>
    public enum MotionErrorCode
    {
        NoError,
        OpenFailed,
        CloseFailed,
        LoadParamFailed,
        ParamError,
        DeviceNotOpen,
        MotionLibValidLicenseFailure,
        MotionLibNotResponseError,
        MotionLibSendCmdFailure,
        MotionLibNotConnect,
        MotionLibDataError
    }

    public enum SpectroMeterType
    {
        [Description("DEMO")]
        DEMO,
        [Description("Ocean")]
        Ocean,
    }

    // 机器手轴类型
    public enum RobotAxisType
    {
        /// <summary>
        /// Numbering starts at 1, so default(RobotAxisType), which is 0, matches no named member.
        /// </summary>
        x = 1,
        y = 2,
        z = 3,
        rx = 4,
        ry = 5,
        rz = 6
    }

    public enum RobotCoordinate
    {
        JOINT, // 坐标系
        TOOL,
        WORK,
        WORLD,
        ENDEFFECTOR,
    }

    public enum RobotRunMode
    {
        Other,
        EtherNet,
    }

    public enum RobotPosture
    {
        FREE,
        LEFT, 
        RIGHT,

    }
}
