/*
 * Declares one output with set and actual current and voltage, plus per-output OCP and OVP
 * thresholds whose setters return a bool.
 */
namespace ZalmeFen.Device
{
    public interface IPowerItem
    {
        double Current { get; set; }

        double Volt { get; set; }

        double ActualCurrent { get; }

        double ActualVolt { get; }

        bool SetOCP(double current);

        bool SetOVP(double volt);
    }
}
