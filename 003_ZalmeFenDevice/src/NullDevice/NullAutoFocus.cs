using ZalmeFen.Device;
using System;
using System.ComponentModel.Composition;
using ZalmeFen.Device.Exceptions;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Model;

namespace ZalmeFen.Device.NullDevice
{
    public class NullAutoFocus : IAutoFocus
    {
        public PersistenceObject ConnectId { get; set ; }

        //设备名称
        public string DeviceName => "";

        public string DeviceShowName { get; set; }

        //设备全局Guid
        public Guid DeviceGuid { get; } = Guid.NewGuid();

        public Devicetype DeviceType => Devicetype.AutoFocus;

        public event DeviceTimeoutEvent DeviceTimeoutEvent;
        public event DeviceErrorEvent DeviceErrorEvent;
        public event DeviceMessageEvent DeviceMessageEvent;

        public event EventHandler<DeviceStateChangedEventArgs> DeviceStateChanged;
        public event Action<long, bool> DeviceAlarmStateChanged;
        /// <summary>
        /// Starts as UnConnected and changes only through Open and Close. Neither checks the
        /// current state, so repeated Open or Close calls give the same result.
        /// </summary>
        public DeviceStatus DeviceStatus { get; private set; } = DeviceStatus.UnConnected;
        public bool IsOpen { get; private set; } = false;

        public DriverLibResult Close()
        {
            IsOpen = false;
            DeviceStatus = DeviceStatus.UnConnected;
            return DriverLibResult.DriverLibNoError;
        }

        public bool InitAlarm()
        {
            return true;
        }

        public DriverLibResult Open()
        {
            IsOpen = true;
            DeviceStatus = DeviceStatus.Connected;
            return DriverLibResult.DriverLibNoError;
        }

        public AutoFocusPO PO => this.ConnectId as AutoFocusPO;

        public DriverLibResult AutoFocusParameterSet(uint RegSpeed, int StartPosition, int StopPosition, uint algorithm, uint AbsOrRel, uint ScanStep, uint CursorySearchStep, uint ThoroughSearchStep, uint SearchTrdScore, uint RegionScore, int MechComp, uint MinimumScoreOfFocus, bool EnableLayer, uint LayerCount)
        {
            return DriverLibResult.DriverLibNoError;
        }

        /// <summary>
        /// Leaves paramgroupindex at the value the caller passed in.
        /// </summary>
        public DriverLibResult GetParamGroupSelIndex(ref uint paramgroupindex)
        {
            return DriverLibResult.DriverLibNoError;
        }

        /// <summary>
        /// Writes nothing into data, so the buffer keeps its earlier contents; a null array also
        /// passes through without error.
        /// </summary>
        public DriverLibResult GetScanData(byte[] data)
        {
            return DriverLibResult.DriverLibNoError;
        }

        public DriverLibResult GetSearchData(byte[] data)
        {
            return DriverLibResult.DriverLibNoError;
        }

        public DriverLibResult Move()
        {
            return DriverLibResult.DriverLibNoError;
        }

        public DriverLibResult MoveParameterSet(uint MoveSpeed, int Distance)
        {
            return DriverLibResult.DriverLibNoError;
        }

        public DriverLibResult MoveToZero()
        {
            return DriverLibResult.DriverLibNoError;
        }

        public DriverLibResult ParamGroupSel(uint paramgroup, ref uint ack)
        {
            return DriverLibResult.DriverLibNoError;
        }

        /// <summary>
        /// None of the seven ref values is assigned. A caller that starts them at zero reads zeros
        /// back, for example axispos stays 0.
        /// </summary>
        public DriverLibResult ReadStatus(ref uint groupidx, ref uint afstatus, ref uint afresult, ref int axispos, ref ulong score, ref uint aftime, ref uint poslimit)
        {
            return DriverLibResult.DriverLibNoError;
        }

        public DriverLibResult Refresh()
        {
            return DriverLibResult.DriverLibNoError;
        }

        public DriverLibResult Scan()
        {
            return DriverLibResult.DriverLibNoError;
        }

        /// <summary>
        /// Returns success without stopping anything or changing IsOpen or DeviceStatus.
        /// </summary>
        public DriverLibResult Scram()
        {
            return DriverLibResult.DriverLibNoError;
        }

        public DriverLibResult Search()
        {
            return DriverLibResult.DriverLibNoError;
        }

        public DriverLibResult SearchLearn()
        {
            return DriverLibResult.DriverLibNoError;
        }

        public DriverLibResult SetZero()
        {
            return DriverLibResult.DriverLibNoError;
        }
    }
}
