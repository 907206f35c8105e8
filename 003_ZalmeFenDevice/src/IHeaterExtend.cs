/*
 * Declares heater extras: Rate and PID terms as IComValue<double>, an IsHeating flag with RunHeat
 * taking a bool, raw parameter writes and reads by address, and start and stop of alarm
 * monitoring.
 */
namespace ZalmeFen.Device
{
    using Device.GeneralModbus;

    public interface IHeaterExtend
    {
        IComValue<double> Rate { get; }

        IComValue<double> P { get; }

        IComValue<double> I { get; }

        IComValue<double> D { get; }

        bool IsHeating { get; }

        void RunHeat(bool Excute);

        void WriteParm(int Addr, int Value);

        void ReadParm(int Addr, out int Value);

        void StartAlarmMonitor();

        void StopAlarmMonitor();
    }
}
