/*
 * Declares a light meter that reads intensity and temperature into ref arguments and exposes
 * Intensity. It starts and stops monitoring at an interval that defaults to 500, raises intensity
 * and temperature events, and measures power with StartMeasure and StopMeasure.
 */
namespace ZalmeFen.Device
{
    using Device.Drivers;
    using Device.Interface;
    using System;

    public interface ILightMeter : IMwDevice
    {
        LightMeterPO PO { get; }

        bool GetIntensity(ref double intensity);

        bool GetTemperature(ref double temperature);

        double Intensity { get; }

        bool StartMonitor(int interval = 500);

        bool StopMonitor();

        bool StartMeasure(ref double power);

        bool StopMeasure(ref double power);

        event Action<double> GetIntensityEvent;

        event Action<double> GetTemperatureEvent;
    }
}
