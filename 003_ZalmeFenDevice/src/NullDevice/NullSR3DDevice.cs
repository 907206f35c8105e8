/*
 * 3D camera placeholder that reports itself as a fixed, unconnected device named "3D". Open, Close
 * and InitAlarm succeed, but Abort, Snap, SnapAsync and every configuration call return false.
 * SnapAsync returns an already completed task, so awaiting it does not yield. Camera3DData is a
 * plain property that no method fills, and HeightData is a two-slot jagged array whose rows stay
 * null.
 */
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Model;
using System;
using System.Threading.Tasks;

namespace ZalmeFen.Device.NullDevice
{
    public class NullSR3DDevice : ICamera3D
    {
        #region IMwDevice 成员

        //设备类型
        public Devicetype DeviceType => Devicetype._3D;
        //设备连接对象
        public PersistenceObject ConnectId { get; set; }
        //设备名称
        public string DeviceName => "3D";
        //显示名称
        public string DeviceShowName { get; set; }
        //设备状态
        public DeviceStatus DeviceStatus => DeviceStatus.UnConnected;
        //是否打开
        public bool IsOpen => false;
        //设备超时事件
        public event DeviceTimeoutEvent DeviceTimeoutEvent;
        //设备错误事件
        public event DeviceErrorEvent DeviceErrorEvent;
        //设备通讯消息事件
        public event DeviceMessageEvent DeviceMessageEvent;
        //设备状态事件
        public event EventHandler<DeviceStateChangedEventArgs> DeviceStateChanged;
        public event Action<long, bool> DeviceAlarmStateChanged;
        public virtual bool InitAlarm() {
            return true;
        }
        //设备关闭
        public DriverLibResult Close()
        {
            return DriverLibResult.DriverLibNoError;
        }
        //设备打开，默认返回
        public DriverLibResult Open()
        {
            return DriverLibResult.DriverLibNoError;
        }

        #endregion

        #region ICamera3D 成员

        public bool Abort()
        {
            return false;
        }

        /// <summary>
        /// An as-cast of ConnectId: null when ConnectId is unset or holds a type other than SR3DPO.
        /// </summary>
        public SR3DPO PO => this.ConnectId as SR3DPO;

        /// <summary>
        /// An empty string rather than null.
        /// </summary>
        public string Status => "";

        public Camera3DData Camera3DData { get; set; }
        public event Action CameraDataReceivedEvent;

        public bool SetMode(ModeCamera modeCamera)
        {
            return false;
        }

        /// <summary>
        /// The int and double pitch overloads both return false, so which overload a caller picks
        /// changes nothing.
        /// </summary>
        public bool SetYPitchParameter(int Ypitch)
        {
            return false;
        }

        public bool SetYPitchParameter(double Ypitch)
        {
            return false;
        }

        public bool SetYrowsParameter(int Yrows)
        {
            return false;
        }

        public bool SetFrequenze(int frequenze)
        {
            return false;
        }

        /// <summary>
        /// Default values of 20000 and 0 are compile-time constants placed at each call site; both
        /// arguments are ignored and nothing waits for the timeout.
        /// </summary>
        public bool Snap(int timeout = 20000, int operation = 0)
        {
            return false;
        }

        /// <summary>
        /// Returns a completed Task whose result is false, the same as Snap.
        /// </summary>
        public Task<bool> SnapAsync(int timeout = 20000, int operation = 0)
        {
            return Task.FromResult(false);
        }

        #endregion
        public Guid DeviceGuid { get; } = Guid.NewGuid();

        /// <summary>
        /// new int[2][] allocates an outer array whose two inner arrays are null, so HeightData[0]
        /// is null and HeightData[0].Length throws NullReferenceException. The property is
        /// get-only, but its elements can be replaced.
        /// </summary>
        public int[][] HeightData { get; } = new int[2][];
    }
}
