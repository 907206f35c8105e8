using System;
using System.Threading;
using System.Threading.Tasks;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Model;

namespace ZalmeFen.Device.Scan
{
    /// <summary>
    /// Signals that a device has changed.
    /// </summary>
    public delegate void DeviceChange();
    /// <summary>
    /// 基础振镜扫描接口
    /// </summary>
    public interface IBaseScanning
    {
        /// <summary>
        /// 扫描状态改变事件
        /// </summary>
        event EventHandler<ScanningStateArgs> ScanningStateChanged;
        /// <summary>
        /// MARK开始事件
        /// </summary>
        /// <param name="script">要标刻的</param>
        System.Threading.Tasks.Task<bool> ScanningAsync(string script, int timeout = -1, CancellationToken token = default(CancellationToken));
        /// <summary>
        /// Overload without a timeout. It is a separate member, so implementations must provide
        /// both.
        /// </summary>
        Task<bool> ScanningAsync(string script, CancellationToken token);
        /// <summary>
        /// MARK开始事件
        /// </summary>
        /// <param name="script">要标刻的</param>
        void StartScanning(string script);

        /// <summary>
        /// 开始标刻
        /// </summary>
        void StartScanning(object ScanImage);

        /// <summary>
        /// 结束标刻
        /// </summary>
        void StopScanning();

        /// <summary>
        /// 暂停标刻
        /// </summary>
        void PauseScanning();

        /// <summary>
        /// 继续标刻
        /// </summary>
        void ContinueScanning();

        /// <summary>
        /// 根据Dxf文件开始标刻
        /// </summary>
        /// <param name="dxfFile">DXF文件</param>
        void StartScanningByDxf(string dxfFile, IMotorToScanLaser laser);

        /// <summary>
        /// 根据Dxf文件开始标刻
        /// </summary>
        /// <param name="dxfFile">DXF文件</param>
        void StartScanningByDxf(string dxfFile, IMotorToScanLaser laser, int index);

        /// <summary>
        /// 根据Tem文件开始标刻
        /// </summary>
        /// <param name="temFile">标刻文件</param>
        void StartScanningByTem(string temFile, IMotorToScanLaser laser);

        /// <summary>
        /// 根据Tem文件开始标刻，单个单方片调试运行
        /// </summary>
        /// <param name="temFile">标刻文件</param>
        void StartScanningByTem(string temFile, IMotorToScanLaser laser, int index);
        
        /// <summary>
        /// Sets laser power as a percentage and returns whether the device accepted it.
        /// </summary>
        bool SetLaserPowerPercentage(float power);

        /// <summary>
        /// 获取振镜当前的状态的快照
        /// </summary>
        /// <returns></returns>
        MDeviceStatusSnapshot GetDeviceStatus();

        /// <summary>
        /// 扫描当前状态
        /// </summary>
        ScanningStatus CurrentStatus { get; set; }

        /// <summary>
        /// 上传校正文件
        /// </summary>
        /// <param name="correctionTableFileData">校正文件byte数组</param>
        /// <param name="correctionTableFileName">校正文件文件名</param>
        /// <param name="makeActive">是否自动激活</param>
        /// <param name="correctionTableNumber">校正表号</param>
        void UploadCorrectionFile(string correctionTableFileData, string correctionTableFileName, bool makeActive, int correctionTableNumber);

        /// <summary>
        /// SendCorrectionData
        /// </summary>
        /// <param name="uiTableId"></param>
        /// <param name="strCorrTableFileName"></param>
        /// <param name="dScaleX"></param>
        /// <param name="dScaleY"></param>
        /// <param name="dRotation"></param>
        /// <param name="dDx"></param>
        /// <param name="dDy"></param>
        /// <param name="uiTimeout"></param>
        /// <param name="bWaitForAck"></param>
        void SendCorrectionData(uint uiTableId, string strCorrTableFileName, double dScaleX, double dScaleY,
                                double dRotation, double dDx, double dDy, uint uiTimeout, bool bWaitForAck);

    }

    /// <summary>
    /// General marking parameters for a scan element.
    /// </summary>
    public interface IElementGeneral
    {
        double MarkSpeed { get; set; }
        double JumpSpeed { get; set; }
        double PowerPercentage { get; set; }
        double ModulationFrequency { get; set; }
        double ChannelOneDutyCycle { get; set; }

        double ChannelTwoDutyCycle { get; set; }

        bool EnableWobble { get; set; }
        double WobbleOverlapPercentage { get; set; }
        double WobbleThickness { get; set; }

        int RepeatCount { get; set; }

        int PulseWaveform { get; set; }
   
    }

    /// <summary>
    /// Delay and velocity-compensation settings that control scan quality.
    /// </summary>
    public interface IElementQuality
    {
        int JumpDelay { get; set; }
        int MarkDelay { get; set; }
        int PolyDelay { get; set; }
        int LaserOnDelay { get; set; }
        int LaserOffDelay { get; set; }
        int LaserPipelineDelay { get; set; }
        VCMode VelocityCompensationMode { get; set; }
        double VelocityCompensationLimit { get; set; }
        double VelocityCompensationAggressiveness { get; set; }
        double MaxRadialError { get; set; }
        double BreakAngle { get; set; }
       
    }
}
