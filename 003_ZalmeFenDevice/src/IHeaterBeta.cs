/*
 * Declares a heater driven by explicit calls: Open, Close, current and target temperature reads
 * into ref arguments, and a target setter. Each call returns a DriverLibResult, and the heater
 * also has an Index.
 */
namespace ZalmeFen.Device
{
    using System;
    using Device.Drivers;

    public interface IHeaterBeta
    {
        HeaterPara PO { get; }

        bool IsOpen { get; }

        DriverLibResult Open();

        DriverLibResult Close();

        DriverLibResult GetCurrentTemperature(ref double temperature);

        DriverLibResult GetTargetTemperature(ref double temperature);

        DriverLibResult SetTargetTemperature(double temperature);

        int Index { get; }
    }
}
