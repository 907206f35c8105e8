using System;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Model;
using ZalmeFen.Device.DeviceInterface;

namespace ZalmeFen.Device.NullDevice
{
    public class NullSpectroMeter : ISpectrometer
    {
        public PersistenceObject ConnectId { get; set; }

        public string DeviceName => "NullSpectroMeter";

        public string DeviceShowName { get; set; }

        public Devicetype DeviceType => Devicetype.SpectroMeter;

        /// <summary>
        /// No initializer, so it starts at the default value of the DeviceStatus enum.
        /// </summary>
        public DeviceStatus DeviceStatus { get; set; }

        /// <summary>
        /// Fixed at true, even before Open and after Close.
        /// </summary>
        public bool IsOpen => true;

        public event DeviceTimeoutEvent DeviceTimeoutEvent;
        public event DeviceErrorEvent DeviceErrorEvent;
        public event DeviceMessageEvent DeviceMessageEvent;
        public event EventHandler<DeviceStateChangedEventArgs> DeviceStateChanged;
        public event Action<long, bool> DeviceAlarmStateChanged;
        public virtual bool InitAlarm() {
            return true;
        }
        public DriverLibResult Close() => DriverLibResult.DriverLibNoError;

        public DriverLibResult Open() => DriverLibResult.DriverLibNoError;

        public SpectroMeterPO PO => ConnectId as SpectroMeterPO;

        public Guid DeviceGuid { get; set; } = Guid.NewGuid();

        /// <summary>
        /// Returns true with a zero-length array rather than null, so a foreach over samples runs
        /// zero times.
        /// </summary>
        public bool GetAllSamples(out double[] samples)
        {
            samples = new double[] { };
            return true;
        }

        public double GetCurrentSample() => 0;

        /// <summary>
        /// Empty body: the interval is discarded and nothing is scheduled.
        /// </summary>
        public void SetAcquisitionInterval(int timems)
        {
           
        }
        /// <summary>
        /// 设置标定系数
        /// </summary>
        /// <param name="intercept"></param>
        /// <param name="k1"></param>
        /// <returns></returns>
        public bool SetWaveCalibCoefficients(double intercept, double k1) => true;

        /// <summary>
        /// Values passed earlier to SetWaveCalibCoefficients are not kept; for example, after
        /// SetWaveCalibCoefficients(400, 0.5) this still reports intercept 0 and k1 0.
        /// </summary>
        public bool GetWaveCalibCoefficients(out double intercept, out double k1)
        {
            intercept = 0;
            k1 = 0;
            return true;
        }

        public bool SetWaveLength(double waveLength) => true;

        public bool SetWaveLengthRange(double waveMin, double waveMax) => true;

        public bool StartAcquisition() => true;

        public bool StopAcquisition() => true;
    }
}
