/*
 * Declares position-loop gains, feed-forward terms and integral, derivative and output limits as
 * settable properties. SetPid and GetPid each return a bool.
 */
namespace ZalmeFen.Device
{
    public interface IPosPid
    {
        double Kp { get; set; }

        double Ki { get; set; }

        double Kd { get; set; }

        double Kvff { get; set; }

        double Kaff { get; set; }

        int IntegralLimit { get; set; }

        int DerivativeLimit { get; set; }

        short Limit { get; set; }

        bool SetPid();

        bool GetPid();
    }
}
