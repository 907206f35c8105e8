/*
 * Contract of a power meter device. It connects and disconnects, starts and stops sampling, sets
 * or clears zero, and reads or sets the wavelength and timeout. Operations report success as a
 * bool and return readings through out parameters. Events report on-time values, wavelength, zero,
 * sampling and the device going offline.
 */
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Model;

namespace ZalmeFen.Device
{
    /// <summary>
    /// 功率计
    /// </summary>
    public interface IPowerMeter : IMwDevice
    {
        PowerMeterPO PO { get; }

        bool IsSampling { get; set; }

        bool IsConnected { get; set; }

        bool IsOpened { get; }

        event PowerMeterOnTimeEvent PowerMeterOnTimeEvent;

        event PowerMeterWaveLengthEvent PowerMeterWaveLengthEvent;

        event PowerMeterZeroEvent PowerMeterZeroEvent;

        event PowerMeterSamplingEvent PowerMeterSamplingEvent;

        event PowerMeterDeviceOutLineEvent PowerMeterDeviceOutLineEvent;

        bool BeginSampling();

        bool StopSampling();

        bool CleanZero();

        bool SetZero();

        bool Connect();

        bool DisConnect();

        bool GetCurrentPowerValue(out double CurrentPower);

        bool GetWaveLength(out int WaveLength);

        bool SetWaveLength(int WaveLength);

        bool SetTimeOut(int MillSeconds);
    }
}
