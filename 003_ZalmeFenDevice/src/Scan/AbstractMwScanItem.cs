/*
 * Base for a scan-card device. It keeps the connection and scanning status and raises an event on
 * each assignment. Start requests become a StartScan call followed by the subclass's
 * EndScanningAsync. StartScanning and StopScanning share one CancellationTokenSource: starting
 * again cancels the previous run's token, and stopping cancels it before calling Stop. Subclasses
 * supply the device work, such as file handling, connection, the scanning steps, correction data
 * and laser power.
 */
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Model;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ZalmeFen.Device.Scan
{
    public abstract class AbstractMwScanItem : IMwScanItem
    {
        public abstract string ShowName { get; }
        public abstract void OpenFile(string fileName);
        public abstract void SaveFile(string filename);
        public abstract void Connect();
        public abstract void DisConnect();
        /// <summary>
        /// SetIFOV and SetMark are public delegates for callers to assign; nothing in this class
        /// invokes them.
        /// </summary>
        public Action SetIFOV;
        public Action SetMark;
        public abstract void StartScanningByDxf(string dxfFile, IMotorToScanLaser laser);

        public abstract void StartScanningByDxf(string dxfFile, IMotorToScanLaser laser, int index);

        public abstract void StartScanningByTem(string temFile, IMotorToScanLaser laser);

        public abstract void StartScanningByTem(string temFile, IMotorToScanLaser laser, int index);
        public ZalmeFen.Device.Drivers.ScanCardPara PO { get; set; }//初始化数据
        public string UniqueName { get; set; }

        public event EventHandler<DeviceStateChangedEventArgs> DeviceStateChanged;
        DeviceStatus connectStatus = DeviceStatus.UnConnected;

        public event EventHandler<ScanningStateArgs> ScanningStateChanged;
        /// <summary>
        /// Every assignment raises DeviceStateChanged, even when the status is unchanged, stamped
        /// with DateTime.Now and 0 as the last constructor argument.
        /// </summary>
        public DeviceStatus ConnectStatus
        {
            get => connectStatus;
            set
            {
                this.connectStatus = value;
                DeviceStateChanged?.Invoke(this, new DeviceStateChangedEventArgs(DateTime.Now, this.ConnectStatus, 0));
            }
        }
        public IEnumerable<IMarkElement> MarkCollection { get; set; }
        public abstract bool IsSpiralExplode { get; }
        ScanningStatus currentStatus;
        /// <summary>
        /// As with ConnectStatus, each assignment raises ScanningStateChanged with the new status,
        /// whether or not it changed.
        /// </summary>
        public ScanningStatus CurrentStatus
        {
            get => currentStatus;
            set
            {
                currentStatus = value;
                ScanningStateChanged?.Invoke(this, new ScanningStateArgs(currentStatus));
            }
        }
        /// <summary>
        /// Owned by StartScanning and StopScanning. Only the most recent source is kept, and the
        /// previous one is cancelled when it is replaced.
        /// </summary>
        protected CancellationTokenSource stopSource;
        public abstract MDeviceStatusSnapshot GetDeviceStatus();
        protected abstract Task<T> TaskFromResult<T>(T result);
        /// <summary>
        /// When StartScan returns false, the result is TaskFromResult(false) and EndScanningAsync
        /// is never called.
        /// </summary>
        public Task<bool> ScanningAsync(object scanImage, int timeout, CancellationToken token)
        {
            if (!StartScan(scanImage)) return TaskFromResult(false);
            return EndScanningAsync(timeout, token);

        }
        protected abstract bool StartScan(object scanImage);
        protected abstract bool StartScan(string script);
        protected abstract bool Pause();
        protected abstract bool Continue();
        protected abstract bool Stop();
        protected abstract Task<bool> EndScanningAsync(int timeout, CancellationToken token);
        public Task<bool> ScanningAsync(string script, int timeout, CancellationToken token)
        {
            if (!StartScan(script)) return TaskFromResult(false);
            return EndScanningAsync(timeout, token);
        }
        /// <summary>
        /// Passes -1 as the timeout, the same value StartScanning uses; what -1 means is left to
        /// EndScanningAsync.
        /// </summary>
        public Task<bool> ScanningAsync(string script, CancellationToken token)
            => ScanningAsync(script, -1, token);
        /// <summary>
        /// The returned task is discarded, so its result and any exception it ends with are not
        /// observed here.
        /// </summary>
        public void StartScanning(object scanImage)
        {
            this.stopSource?.Cancel();
            this.stopSource = new CancellationTokenSource();
            this.ScanningAsync(scanImage, -1, this.stopSource.Token);
        }
        public void StartScanning(string script)
        {
            this.stopSource?.Cancel();
            this.stopSource = new CancellationTokenSource();
            this.ScanningAsync(script, -1, this.stopSource.Token);
        }

        /// <summary>
        /// PauseScanning and ContinueScanning pass straight through and ignore the bool result.
        /// </summary>
        public void PauseScanning()
        {
            this.Pause();
        }

        public void ContinueScanning()
        {
            this.Continue();
        }

        public void StopScanning()
        {
            // The token is cancelled before Stop is called on the device.
            this.stopSource?.Cancel();
            this.Stop();
        }

        public abstract void UploadCorrectionFile(string correctionTableFileData, string correctionTableFileName, bool makeActive, int correctionTableNumber);
        public abstract bool SetLaserPowerPercentage(float power);
        public abstract void SendCorrectionData(
            uint uiTableId,
            string strCorrTableFileName,
            double dScaleX,
            double dScaleY,
            double dRotation,
            double dDx,
            double dDy,
            uint uiTimeout,
            bool bWaitForAck);
        /// <summary>
        /// Defaults to true until it is set otherwise.
        /// </summary>
        public bool IsOffline { get; set; } = true;
    }
}
