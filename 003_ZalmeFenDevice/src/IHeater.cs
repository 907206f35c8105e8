/*
 * Declares a heater with HeaterPara settings, an open flag, and Temprature and ActualTemprature as
 * IComValue<double>.
 */
namespace ZalmeFen.Device
{
    using Device.Drivers;
    using Device.GeneralModbus;

    public interface IHeater
    {
        HeaterPara PO { get; }

        IComValue<double> Temprature { get; }

        bool IsOpen { get; }

        IComValue<double> ActualTemprature { get; }
    }
}
