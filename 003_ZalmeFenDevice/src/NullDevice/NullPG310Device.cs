/*
 * Inert pattern generator. Every pattern, voltage, current and recipe call returns false, and out
 * parameters are set to 0 or an empty string. Open and Close still return DriverLibNoError and
 * InitAlarm returns true, yet IsOpen and Status stay false and DeviceStatus stays UnConnected.
 * Only ConnectId, DeviceShowName and the per-instance DeviceGuid hold values.
 */
using ZalmeFen.Device.DeviceInterface;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Model;
using System;

namespace ZalmeFen.Device.NullDevice
{
    public class NullPG310Device : IPatternGenerator
    {
        #region IPatternGenerator 成员

        public PersistenceObject ConnectId { get ; set; }
        public PatternGeneratorPO PO => ConnectId as PatternGeneratorPO;
        public bool Status =>  false;
        public string DeviceName => ""; 
        public string DeviceShowName { get; set; }
        public bool NextPattern()
        {
            return false;
        }

        public bool PreviousPattern()
        {
            return false;
        }

        /// <summary>
        /// C# requires out parameters to be assigned before returning, so currentValue is set to 0
        /// even though the call reports false; callers should test the return value before using
        /// it.
        /// </summary>
        public bool ReadCurrent(int index, out double currentValue)
        {
            currentValue = 0;
            return false;
        }

        /// <summary>
        /// All three channel outputs are zeroed for the same reason, and the index argument is
        /// ignored.
        /// </summary>
        public bool ReadVoltage(int index, out double RVol, out double GVol, out double BVol)
        {
            RVol = 0;
            GVol = 0;
            BVol = 0;
            return false;
        }

        /// <summary>
        /// The output is an empty string, not null, so a caller that skips the result check will
        /// not hit a NullReferenceException on name.
        /// </summary>
        public bool ReadRecipeName(int index, out string name)
        {
            name = "";
            return false;
        }

        public bool SelectedPattern(int index)
        {
            return false;
        }


        public event Action<string> HeartState;

        public bool SetVoltage(int index, double RVol, double GVol, double BVol)
        {
            return false;
        }

        public bool Switch(bool flag)
        {
            return false;
        }
        #endregion
        #region IMwDevice 成员
        public virtual bool InitAlarm() {
            return true;
        }
        public Guid DeviceGuid { get; } = Guid.NewGuid();
        public Devicetype DeviceType => Devicetype.PatternGenerator;
        /// <summary>
        /// Fixed getters: Open has no effect here, so DeviceStatus always reads UnConnected and
        /// IsOpen always reads false.
        /// </summary>
        public DeviceStatus DeviceStatus => DeviceStatus.UnConnected;
        public bool IsOpen => false;

        public event DeviceTimeoutEvent DeviceTimeoutEvent;
        public event DeviceErrorEvent DeviceErrorEvent;
        public event DeviceMessageEvent DeviceMessageEvent;
        public event EventHandler<DeviceStateChangedEventArgs> DeviceStateChanged;
        public event Action<long, bool> DeviceAlarmStateChanged;
        public DriverLibResult Close()
        {
            return DriverLibResult.DriverLibNoError;
        }

        public DriverLibResult Open()
        {
            return DriverLibResult.DriverLibNoError;
        }
        #endregion
    }
}
