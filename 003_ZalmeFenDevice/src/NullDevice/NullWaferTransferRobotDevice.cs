/*
 * Models a wafer transfer robot that accepts every command and does nothing. Each motion,
 * transfer, IO, mapping, configuration and query method returns true, every out string is set to
 * empty, numbers read as 0, and no argument is checked or stored. Connection state stays
 * UnConnected and IsOpen stays false even after Open, which reports success. None of its events is
 * raised in this class. A true result here reflects nothing about position or wafers, so code that
 * waits for an effect after a command will not see one.
 */
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace ZalmeFen.Device.NullDevice
{
    public class NullWaferTransferRobotDevice : IWaferTransferRobot
    {
        /// <summary>
        /// Always empty, so a caller reading it gets no text; no call in this class fails anyway.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// Null unless ConnectId holds a WaferTransferRobotPO.
        /// </summary>
        public WaferTransferRobotPO PO
        {
            get
            { return ConnectId as WaferTransferRobotPO; }
        }

        public PersistenceObject ConnectId { get; set; }

        public string DeviceName
        {
            get { return ""; }
        }

        public string DeviceShowName { get; set; }

        private readonly Guid deviceGuid = Guid.NewGuid();

        /// <summary>
        /// Created once per instance, so every read returns the same value.
        /// </summary>
        public Guid DeviceGuid
        {
            get { return deviceGuid; }
        }

        public Devicetype DeviceType
        {
            get
            {
                return Devicetype.WaferTransferRobot;
            }
        }

        public DeviceStatus DeviceStatus
        {
            get { return DeviceStatus.UnConnected; }
        }

        public bool IsOpen
        {
            get { return false; ; }
        }

        public event DeviceTimeoutEvent DeviceTimeoutEvent;
        public event DeviceErrorEvent DeviceErrorEvent;
        public event DeviceMessageEvent DeviceMessageEvent;
        public event EventHandler<DeviceStateChangedEventArgs> DeviceStateChanged;
        public event Action<long, bool> DeviceAlarmStateChanged;

        public DriverLibResult Close()
        {
            return DriverLibResult.DriverLibNoError;
        }

        public bool Extends()
        {
            return true;

        }

        /// <summary>
        /// HD, ST and SL are ignored here, as in every other transfer command below, so any values,
        /// including out-of-range ones, return true.
        /// </summary>
        public bool GETE(int HD, int ST, int SL)
        {
            return true;
        }

        public bool GetIO(int StartNum, int nums)
        {
            return true;
        }

        public bool GETP(int HD, int ST, int SL)
        {
            return true;
        }

        public bool GETR()
        {
            return true;
        }

        public bool PUT(int HD, int ST, int SL)
        {
            return true;
        }

        /// <summary>
        /// Status is set to empty before returning, as every out string in this class is, so
        /// callers never get null from it.
        /// </summary>
        public bool GetRobotPositon(out string Status)
        {
            Status = "";
            return true;
        }

        public bool GetRobotStatus(out string Position)
        {
            Position = "";
            return true;
        }

        /// <summary>
        /// Returns 0 regardless of any earlier SetSpeed, because SetSpeed stores nothing.
        /// </summary>
        public double GetSpeed()
        {
            return 0;
        }

        public bool Home()
        {
            return true;
        }

        /// <summary>
        /// Init, Home and InitAlarm all succeed without touching state, so a startup sequence
        /// passes straight through.
        /// </summary>
        public bool Init()
        {
            return true;
        }

        public bool InitAlarm()
        {
            return true;
        }

        public DriverLibResult Open()
        {
            return DriverLibResult.DriverLibNoError;
        }

        public bool PUTE(int HD, int ST, int SL)
        {
            return true;
        }

        public bool PUTP(int HD, int ST, int SL)
        {
            return true;
        }

        public bool PUTR()
        {
            return true;
        }

        public bool Retracts()
        {
            return true;
        }


        public bool Serve(bool OnOff)
        {
            return true;
        }

        public bool SetIO(int IONum, bool OnOff)
        {
            return true;
        }

        public bool SetSpeed(double Speed)
        {
            return true;
        }

        /// <summary>
        /// Returns at once without waiting, whatever the timeout.
        /// </summary>
        public bool WaitAction(int timeout = 1000000)
        {
            return true;
        }

        /// <summary>
        /// The default Param of -1 is never read; the result is the same for any value.
        /// </summary>
        public bool GetWaferStatus(out string Status, int Param = -1)
        {
            Status = "";
            return true;
        }

        public bool CHUCK(int HD)
        {
            return true;
        }

        public bool RLSE(int HD)
        {
            return true;
        }

        public bool UP()
        {
            return true;
        }

        public bool DOWN()
        {
            return true;
        }

        public bool MID()
        {
            return true;
        }

        public bool GET(int HD, int ST, int SL, int SP, int SPm, int SPn)
        {
            return true;
        }

        public bool GET(int HD, int ST, int SL)
        {
            return true;
        }

        /// <summary>
        /// values is passed by ref but not touched, so the caller's list, or null, comes back as
        /// given with no entries added.
        /// </summary>
        public bool GetIO(int StartNum, int nums, ref List<bool> values)
        {
            return true;
        }

        public bool ABORT()
        {
            return true;
        }

        public bool EVENT(bool Enable)
        {
            return true;
        }

        public bool SAVE()
        {
            return true;
        }

        public bool TestMode(bool OnOff)
        {
            return true;
        }

        public bool PAUSE()
        {
            return true;
        }

        public bool RESUME()
        {
            return true;
        }

        /// <summary>
        /// The position list is neither read nor checked, so null or a list of any length returns
        /// true.
        /// </summary>
        public bool WRPOS(int HD, int ST, Station station, List<double?> position)
        {
            return true;
        }

        public bool TCHPOS(int HD, int ST, TBStation station)
        {
            return true;
        }

        public bool WRPRM(int ST, int SlotNumber, int RetarctReadyPosition, int ClampSetting, double SoltPitch, int PointType)
        {
            return true;
        }

        public bool WROFS(int ST, double Upward, double Downward, double Extension1, double Extension2, double Retraction1, double Retraction2, double Put, double RetractionZ)
        {
            return true;
        }

        public bool GETL(int HD, int ST, int SL, int SP, int SPm, int SPn)
        {
            return true;
        }

        public bool GETL(int HD, int ST, int SL)
        {
            return true;
        }

        public bool PUTU(int HD, int ST, int SL)
        {
            return true;
        }

        public bool EXC(int HD, int ST, int SL)
        {
            return true;
        }

        public bool EXCP(int HD, int ST, int SL)
        {
            return true;
        }

        /// <summary>
        /// The axis number is not checked, so any value returns true.
        /// </summary>
        public bool RelativeMove(int axisNum, double distance)
        {
            return true;
        }

        /// <summary>
        /// position comes back empty, never null.
        /// </summary>
        public bool RDPOS(int HD, int ST, int SL, out string position)
        {
            position = "";
            return true;
        }

        public bool RDPRM(int ST, out string param)
        {
            param = "";
            return true;
        }

        public bool RDOFS(int ST, out string offset)
        {
            offset = "";
            return true;
        }

        public bool VER(out string version)
        {
            version = "";
            return true;
        }

        public bool RDERR(out string message)
        {
            message = "";
            return true;
        }

        public bool MAP(int ST)
        {
            return true;
        }

        public bool MAPP(int ST)
        {
            return true;
        }

        public bool CMAP(int ST)
        {
            return true;
        }

        /// <summary>
        /// The ref outputs keep whatever the caller passed in; no slot or thickness data is
        /// reported.
        /// </summary>
        public bool RDMAP(int Prm, ref int slot, ref int status, ref double ThicknessOrZCalculate, ref double ZCalculateOrZlower, ref double Zupper)
        {
            return true;
        }

        /// <summary>
        /// Hands back a new empty list, never null, even when slotCount is positive, so a loop over
        /// the result runs zero times.
        /// </summary>
        public bool RDMAP(int Prm, int slotCount, out List<Tuple<int, int, double, double, double>> slotStatusList)
        {
            slotStatusList = new List<Tuple<int, int, double, double, double>>();
            return true;
        }
    }
}
