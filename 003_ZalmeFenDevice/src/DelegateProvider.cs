/*
 * Delegate types for power meter sampling, wavelength, zero, on-time and offline notices, and for
 * passing an updated WPF WriteableBitmap.
 */
using System.Windows.Media.Imaging;

namespace ZalmeFen.Device
{


    public delegate void PowerMeterSamplingEvent(PowerMeterSamplingEventArgs args);
    public delegate void PowerMeterWaveLengthEvent(PowerMeterWaveLengthEventArgs args);
    public delegate void PowerMeterZeroEvent(PowerMeterZeroEventArgs args);
    public delegate void PowerMeterOnTimeEvent(PowerMeterOnTimeEventArgs args);
    public delegate void PowerMeterDeviceOutLineEvent();
    public delegate void OnUpdateImage(WriteableBitmap bitmap);
}
