/*
 * Robot device that performs no motion. Synchronous moves and WaitMotionDone return true at once,
 * GetRobotPos reports every coordinate as 0, the async moves throw NotSupportedException, and Open
 * and Close report no error. IsOpen stays false and DeviceStatus stays UnConnected whatever is
 * called. Every axis and CombineParam are null.
 */
using ZalmeFen.Device;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Model;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ZalmeFen.DeviceShared.NullDevice
{
    public class NullRobotDevice : IRobotCoordinate, IMwDevice
    {
        public IRobotAxis Axis1 => null;

        public IRobotAxis Axis2 => null;

        public IRobotAxis Axis3 => null;

        public IRobotAxis Axis4 => null;

        public IRobotAxis Axis5 => null;

        public IRobotAxis Axis6 => null;

        public ZalmeFen.Device.Motion.AxisParam CombineParam => null;

        /// <summary>
        /// All arguments, including config, are ignored, and true is returned without any motion.
        /// </summary>
        public bool AbsoluteMove(double pos1, double pos2, double pos3, double pos4, double pos5, object config)
        {
            return true;
        }

        /// <summary>
        /// Callers that select this device must avoid the async moves or handle
        /// NotSupportedException.
        /// </summary>
        public Task<bool> AbsoluteMoveAsync(int timeout = 10000000, CancellationToken token = default(CancellationToken))
        {
            throw new NotSupportedException();
        }

        public void BeginSetPos()
        {
        }

        public bool GetRobotPos(out double x, out double y, out double z, out double rx, out double ry, out double rz)
        {
            // All six outputs are assigned 0.0, as out parameters require, before true is
            // returned.
            x = 0.0;
            y = 0.0;
            z = 0.0;
            rx = 0.0;
            ry = 0.0;
            rz = 0.0;
            return true;
        }

        public bool RelativeMove(double offset1, double offset2, double offset3, double offset4, double offset5, object config)
        {
            return true;
        }

        public Task<bool> RelativeMoveAsync(int timeout = 10000000, CancellationToken token = default(CancellationToken))
        {
            throw new NotSupportedException();
        }

        public bool WaitMotionDone(int timeout = 10000000, CancellationToken token = default(CancellationToken))
        {
            return true;
        }

        public PersistenceObject ConnectId { get; set; }

        /// <summary>
        /// The name is empty; DeviceShowName can be set for display.
        /// </summary>
        public string DeviceName => "";

        public string DeviceShowName { get; set; }

        public bool IsOpen => false;

        public event DeviceTimeoutEvent DeviceTimeoutEvent;
        public event DeviceErrorEvent DeviceErrorEvent;
        public event DeviceMessageEvent DeviceMessageEvent;
        public event EventHandler<DeviceStateChangedEventArgs> DeviceStateChanged;
        public event Action<Int64, bool> DeviceAlarmStateChanged;

        public DriverLibResult Close()
        {
            return DriverLibResult.DriverLibNoError;
        }

        public bool InitAlarm()
        {
            return true;
        }

        public DriverLibResult Open()
        {
            return DriverLibResult.DriverLibNoError;
        }

        /// <summary>
        /// Each instance gets a new Guid, so two of these devices never share an identity.
        /// </summary>
        public Guid DeviceGuid { get; } = Guid.NewGuid();
        public Devicetype DeviceType { get; } = Devicetype.Robot;
        public DeviceStatus DeviceStatus { get; } = DeviceStatus.UnConnected;
    }
}
