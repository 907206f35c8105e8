/*
 * Declares a coordinated path motion. SetCS and SetPSO configure it, and methods prefixed Add take
 * line, circle and arc segments plus PSO open and close steps. StartMove, StopMove and
 * ClearCommand act on the run, which is checked with IsMoveDone or awaited with WaitMoveDone.
 * LaserOn and LaserOff switch the laser.
 */
namespace ZalmeFen.Device
{
    using System.Threading;
    using System.Threading.Tasks;

    public interface IInterpolationMove
    {
        void LaserOn(double frequency, double powerPercent);

        void LaserOff();

        /// <summary>
        /// When arguments are left out, evenTime is 50, synVelMax is 500.0 and synAccMax is 50.0.
        /// </summary>
        void SetCS(int evenTime = 50, double synVelMax = 500.0, double synAccMax = 50.0);

        void SetPSO(ushort comparePulseWidth, ushort compareErrBand, short syncPos);

        void StopPSO();

        void AddLineTo(double x, double y, double syncVel, double synAcc);

        void AddCircle(double xst, double yst, double x, double y, bool clockwise, double syncVel, double synAcc);

        void AddOpenPSO();

        void AddClosePSO();

        void AddArc(double x, double y, double r, bool clockwise, double syncVel, double synAcc);

        void StartMove();

        void StopMove();

        void ClearCommand();

        bool IsMoveDone();

        Task<bool> WaitMoveDone(int timeOut, CancellationToken token);
    }
}
