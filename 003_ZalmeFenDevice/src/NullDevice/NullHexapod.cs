/*
 * A six-axis hexapod device that builds one NullAxis for each of X, Y, Z, U, V and W at
 * construction. It serves those axes through the indexer and the named axis properties. Servo
 * passes the flag on to every axis. The coordinate calls succeed without storing anything except
 * the name last given to SwitchCoordinate. Open and Close report DriverLibNoError but leave IsOpen
 * false and DeviceStatus UnConnected.
 */
using System;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Model;
using System.Collections.Generic;

namespace ZalmeFen.Device.NullDevice
{
    /// <summary>
    /// 示空Hexapod设备
    /// </summary>
    public class NullHexapod : IHexapod
    {
        public System.Guid DeviceGuid { get; } = System.Guid.NewGuid();
        public DeviceStatus DeviceStatus { get; } = DeviceStatus.UnConnected;
        public bool IsOpen { get;} = false;

        /// <summary>
        /// Filled once in the constructor and not changed afterwards, so each axis property returns
        /// the same NullAxis object on every read.
        /// </summary>
        Dictionary<HexapodAxisType,IAxis> axisDict = new Dictionary<HexapodAxisType, IAxis>();

        /// <summary>
        /// Empty until SwitchCoordinate is called; the name is not checked against any coordinate
        /// that was created.
        /// </summary>
        string currentName = "";
        public NullHexapod()
        { 
            // The axes get numbers 0 to 5 in the order X, Y, Z, U, V, W.
            axisDict.Add(HexapodAxisType.X,new NullAxis(0));
            axisDict.Add(HexapodAxisType.Y,new NullAxis(1));
            axisDict.Add(HexapodAxisType.Z,new NullAxis(2));
            axisDict.Add(HexapodAxisType.U,new NullAxis(3));
            axisDict.Add(HexapodAxisType.V,new NullAxis(4));
            axisDict.Add(HexapodAxisType.W,new NullAxis(5));
        }

        public IAxis this[HexapodAxisType axisType]
        {
            get
            {
               // Each of the six types added in the constructor is found; any other
               // HexapodAxisType value makes the Dictionary throw KeyNotFoundException.
               return axisDict[axisType];
            }
        }

        /// <summary>
        /// No setter and no initializer, so it stays null.
        /// </summary>
        public HexapodPO PO { get; }

        public IAxis XAxis { get {return axisDict[HexapodAxisType.X]; } }

        public IAxis YAxis { get { return axisDict[HexapodAxisType.Y]; } }

        public IAxis ZAxis { get { return axisDict[HexapodAxisType.Z]; } }

        public IAxis UAxis { get { return axisDict[HexapodAxisType.U]; } }

        public IAxis VAxis { get { return axisDict[HexapodAxisType.V]; } }
        
        public IAxis WAxis { get { return axisDict[HexapodAxisType.W]; } }

        public event Action<string> StateChanged;

        /// <summary>
        /// Nothing is recorded, so the new name does not appear in GetCoordinateName.
        /// </summary>
        public bool CreateRelativeCoordinate(string name, double x, double y, double z, double u, double v, double w)
        {
            return true;
        }

        /// <summary>
        /// NoError is returned whatever each axis's Servo call returns.
        /// </summary>
        public MotionErrorCode Servo(bool servo)
        {
           foreach (IAxis axis in axisDict.Values)
           {
                axis.Servo(servo);
           }
            return MotionErrorCode.NoError;
        }

        /// <summary>
        /// Accepts any name, including one that was never created, and reports true.
        /// </summary>
        public bool SwitchCoordinate(string name)
        {
            currentName = name;
            return true;
        }

        /// <summary>
        /// Returns the empty string until SwitchCoordinate has run.
        /// </summary>
        public string GetCurrentCoordinateName()
        {
            return currentName;
        }

        public bool CreateCoordinateAtCuPos(string name)
        {
            return true; 
        }

        public bool SaveConfigs()
        {
            return true;
        }

        /// <summary>
        /// Returns a new list holding the same two fixed names on every call, regardless of any
        /// create or switch calls.
        /// </summary>
        public List<string> GetCoordinateName()
        {
            return new List<string>() { "ABC", "DEF" };
        }

        /// <summary>
        /// Backing field for the explicit IMwDevice.DeviceAlarmStateChanged event.
        /// </summary>
        private event Action<long, bool> deviceAlarmStateChanged;
        event Action<long, bool> IMwDevice.DeviceAlarmStateChanged
        {
            add
            {
                deviceAlarmStateChanged += value;
            }
            remove
            {
                deviceAlarmStateChanged -= value;
            }
        }

        public virtual bool InitAlarm()
        {
            return true;
        }

        public PersistenceObject ConnectId
        {
            get;
            set;
        }

        /// <summary>
        /// No setter and no initializer, so it reads null.
        /// </summary>
        public string DeviceName
        {
            get;
        }

        public string DeviceShowName
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public Devicetype DeviceType
        {
            get
            {
                return Devicetype.Hexapod;
            }
        }

        public event DeviceTimeoutEvent DeviceTimeoutEvent;
        public event DeviceErrorEvent DeviceErrorEvent;
        public event DeviceMessageEvent DeviceMessageEvent;
        public event EventHandler<DeviceStateChangedEventArgs> DeviceStateChanged;
        /// <summary>
        /// Open and Close leave the fixed IsOpen and DeviceStatus values as they are.
        /// </summary>
        public DriverLibResult Close()
        {
            return DriverLibResult.DriverLibNoError;
        }

        public DriverLibResult Open()
        {
            return DriverLibResult.DriverLibNoError;
        }
    }

}
