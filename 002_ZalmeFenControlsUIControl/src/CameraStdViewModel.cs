/*
 * Wraps camera and lamp hardware for a bindable UI layer. MwCameraExtend pairs a camera with a
 * name and id, and MwLight caches one lamp channel's intensity and on/off state. HardwareDevice
 * groups axes, a camera wrapper and up to three indexed lights; its setters forward values to the
 * hardware, and UpdateDevice pulls the camera's current values back and raises notifications.
 * LogViewModel runs a date-range file log query through a command, IGroupService declares the
 * device collection contract, and AxisTempItem is a notifying axis number/name pair.
 */
using ZallavoFramework.Core;
using ZallavoFramework.Core.Interfaces;
using ZallaVoGeneralLog;
using ZalmeFen.Device;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.GeneralLaser.Interface;
using ZalmeFen.Device.Model;
using ZalmeFen.Device.Motion;
using ZalmeFen.ManagerService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ZalmeFen.Controls.UIControl
{
    
    /// <summary>
    /// 采集图片
    /// </summary>
    public class MwCameraExtend
    {
        public MwCamera Camera { get; set; }

        public string Name { get; set; }

        public string Id { get; set; }

        /// <summary>
        /// No argument is checked here, and SnapImage calls straight through to Camera, so the
        /// wrapper is only usable once a camera has been supplied.
        /// </summary>
        public MwCameraExtend(MwCamera camera, string name, string id)
        {
            Camera = camera;
            Name = name;
            Id = id;
        }

        /// <summary>
        /// 图像
        /// </summary>
        public CameraData SnapImage()
        {
            // Returns whatever CameraData the wrapped camera produces, with no caching or copying
            // in this wrapper.
            return Camera.SnapImage();
        }
    }

    /// <summary>
    /// 光源
    /// </summary>
    public class MwLight
    {
        /// <summary>
        /// Channel parameters taken from the lamp's LightPO list; List.Find leaves this null when
        /// no entry has a matching channel, and it stays null when no lamp is given.
        /// </summary>
        private LightPara _lightPara;

        private MwLamp _mwLamp;

        /// <summary>
        /// With a null lamp nothing is subscribed or read, so _intensity starts at 0 and every
        /// later hardware call is skipped through the null checks.
        /// </summary>
        public MwLight(string name, MwLamp mwLamp, uint channel)
        {
            this._mwLamp = mwLamp;
            this.Channel = channel;
            this.Name = name;
            if (_mwLamp != null)
            {
                // Channel must already be assigned, because the Find predicate compares against
                // this.Channel; the lamp's ConnectId is expected to be a LightPO for the list
                // lookup to work.
                _lightPara = (_mwLamp.ConnectId as LightPO).ListLightPara.Find(w => w.Channel == this.Channel);
                // The handler keeps the cached intensity in step with intensity reports that the
                // lamp raises for this channel.
                mwLamp.DeviceMessageEvent += MwLamp_DeviceMessageEvent;
                // Reads the lamp's current level into the cache so the Intensity getter starts
                // from the hardware value instead of 0.
                _mwLamp.GetIntensity(channel, ref _intensity);
            }
        }

        /// <summary>
        /// Skips the first 10 characters, which are "Intensity" plus one separator, and parses the
        /// rest as a channel. For example, "Intensity 3" gives the substring "3", so only the light
        /// on channel 3 reacts. Other message types, unparsable suffixes and other channels are
        /// ignored, and the handler returns true in every case.
        /// </summary>
        private bool MwLamp_DeviceMessageEvent(DeviceMessageEventArgs args)
        {
            uint channel;
            if (args.MessageType.StartsWith("Intensity")
                && uint.TryParse(args.MessageType.Substring(10, args.MessageType.Count() - 10), out channel)
                && channel == this.channel)
            {
                // Only a boxed int payload updates the cache. MwLight raises no change
                // notification, so bound views see the new value only when they read Intensity
                // again.
                if (args.Message is int value)
                {
                    this._intensity = value;
                }
            }
            return true;
        }

        private uint channel;

        public uint Channel
        {
            get { return channel; }
            set { channel = value; }
        }

        private string _name;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Last known level, written by the constructor's read, the device message handler and
        /// SetIntensity. The Intensity getter returns this cache and never queries the lamp.
        /// </summary>
        private int _intensity;

        /// <summary>
        /// 强度
        /// </summary>
        public int Intensity
        {
            get { return _intensity; }
            set
            {
                // The bool result of SetIntensity is discarded, so a failed hardware write still
                // leaves the new value in the cache.
                SetIntensity(value);
            }
        }

        private bool _isTurnOff;

        /// <summary>
        /// True means off, so the lamp is told Turn(channel, !value). When the light is switched
        /// back on, the cached intensity is sent again after the Turn call, so the lamp resumes the
        /// last level held here.
        /// </summary>
        public bool IsTurnOff
        {
            get { return _isTurnOff; }
            set
            {
                _isTurnOff = value;
                if (_mwLamp != null)
                {
                    //灭灯
                    _mwLamp.Turn(channel, !_isTurnOff);
                    if (!_isTurnOff)
                    {
                        _mwLamp.SetIntensity(channel, _intensity);//重设强度
                    }
                }
            }
        }

        /// <summary>
        /// The cache is updated before the hardware call, so it changes even when there is no lamp
        /// or the call fails. The result is true only when the lamp returns 0; with no lamp, ?.
        /// yields null, null == 0 is false, and the method returns false.
        /// </summary>
        public bool SetIntensity(int value)
        {
            _intensity = value;
            return (_mwLamp?.SetIntensity(channel, value) == 0);
        }
    }
    #region ViewModels
    namespace ViewModel
    {
        /// <summary>
        /// 硬件状态
        /// </summary>
        public class HardwareDevice : BaseViewModel
        {
            /// <summary>
            /// View model for one hardware group, built on BaseViewModel notifications. Most
            /// setters raise PropertyChanged even when the value is unchanged.
            /// </summary>
            public string GroupName { get; set; }

            public bool IsSelected { get; set; }

            /// <summary>
            /// The axis properties are plain auto-properties and raise no change notification when
            /// replaced.
            /// </summary>
            public IAxis AxisX { get; set; }
            public IAxis AxisY { get; set; }
            public IAxis AxisZ { get; set; }
            public IAxis AxisTh { get; set; }

            private MwCameraExtend camera;
            public MwCameraExtend Camera
            {
                get
                {
                    return camera;
                }
                set
                {
                    camera = value;
                    this.RaisePropertyChanged(nameof(Camera));
                }
            }

            /// <summary>
            /// Replacing the whole collection raises Lights only, not Intensity, Intensity1 or
            /// Intensity2, so those bindings keep showing old values until something else raises
            /// them.
            /// </summary>
            private ObservableCollection<MwLight> _lights = new ObservableCollection<MwLight>();

            public ObservableCollection<MwLight> Lights
            {
                get { return _lights; }
                set
                {
                    _lights = value;
                    this.RaisePropertyChanged(nameof(Lights));
                }
            }

            private int _selectedIndex;

            public int SelectedIndex
            {
                get { return _selectedIndex; }
                set
                {
                    // Intensity is raised as well, although its getter always reads Lights[0]
                    // whatever the index is.
                    _selectedIndex = value;
                    this.RaisePropertyChanged(nameof(SelectedIndex));
                    this.RaisePropertyChanged(nameof(Intensity));
                }
            }

            /// <summary>
            /// Maps to Lights[0]. Reads give 0 and writes are dropped when the list is empty, but
            /// the notification is still raised in both cases.
            /// </summary>
            public int Intensity
            {
                get
                {
                    if (0 < Lights.Count)
                    {
                        return Lights[0].Intensity;
                    }
                    else
                    {
                        return 0;
                    }
                }
                set
                {
                    if (0 < Lights.Count)
                    {
                        Lights[0].Intensity = value;
                    }
                    this.RaisePropertyChanged(nameof(Intensity));
                }
            }

            /// <summary>
            /// Same pattern for Lights[1]; for example, with only one light this reads 0 and
            /// ignores writes.
            /// </summary>
            public int Intensity1
            {
                get
                {
                    if (1 < Lights.Count)
                    {
                        return Lights[1].Intensity;
                    }
                    else
                    {
                        return 0;
                    }
                }
                set
                {
                    if (1 < Lights.Count)
                    {
                        Lights[1].Intensity = value;
                    }
                    this.RaisePropertyChanged(nameof(Intensity1));
                }
            }

            /// <summary>
            /// Same pattern for Lights[2]; it needs at least three lights to reach the hardware.
            /// </summary>
            public int Intensity2
            {
                get
                {
                    if (2 < Lights.Count)
                    {
                        return Lights[2].Intensity;
                    }
                    else
                    {
                        return 0;
                    }
                }
                set
                {
                    if (2 < Lights.Count)
                    {
                        Lights[2].Intensity = value;
                    }
                    this.RaisePropertyChanged(nameof(Intensity2));
                }
            }

            /// <summary>
            /// The three check-state flags only store and notify; no shown code ties them to the
            /// lights.
            /// </summary>
            private bool isCheckState;
            public bool IsCheckState
            {
                get { return isCheckState; }
                set
                {
                    isCheckState = value;
                    this.RaisePropertyChanged(nameof(IsCheckState));
                }
            }

            private bool isCheckState1;
            public bool IsCheckState1
            {
                get { return isCheckState1; }
                set
                {
                    isCheckState1 = value;
                    this.RaisePropertyChanged(nameof(IsCheckState1));
                }
            }
            private bool isCheckState2;
            public bool IsCheckState2
            {
                get { return isCheckState2; }
                set
                {
                    isCheckState2 = value;
                    this.RaisePropertyChanged(nameof(IsCheckState2));
                }
            }

            /// <summary>
            /// Holds the clamped value last sent to the camera, or the value read by UpdateDevice.
            /// </summary>
            private double gain;

            public double Gain
            {
                get => gain;
                set
                {
                    // Both the wrapper and the inner camera are checked. When either is missing,
                    // the value is dropped and no notification is
                    // raised.
                    if (this.Camera?.Camera == null)
                    {
                        return;
                    }

                    double min = 0.00, max = 0.00;
                    // The range comes back through ref in max-then-min order. A value outside it
                    // is clamped: with a range of 0 to 24, 30 becomes 24 and -5 becomes 0.
                    this.Camera.Camera.GetSupportGain(ref max, ref min);
                    gain = Math.Min(Math.Max(min, value), max);
                    this.Camera.Camera.SetGain(gain);
                    this.RaisePropertyChanged("Gain");
                }
            }

            private double exposure;

            public double Exposure
            {
                get => exposure;
                set
                {
                    if (this.Camera?.Camera == null)
                    {
                        return;
                    }

                    double min = 0.00, max = 0.00;
                    // Also max-then-min. For example, with min 10 and max 1000000, a value of 5 is
                    // stored and sent as 10. The nesting is the reverse of Gain's, so if a camera
                    // reported min above max, gain would settle at max and exposure at min.
                    this.Camera.Camera.GetSupportExposureTime(ref max, ref min);
                    exposure = Math.Max(Math.Min(max, value), min);
                    this.Camera.Camera.SetExposureTime(exposure);
                    this.RaisePropertyChanged("Exposure");
                }
            }

            /// <summary>
            /// Read live from the camera on every get; bindings only refresh when UpdateState
            /// raises this property.
            /// </summary>
            public bool IsGrabbing
            {
                get
                {
                    if (this.Camera?.Camera == null)
                    {
                        return false;
                    }

                    return this.Camera.Camera.IsGrabbing;
                }
            }

            /// <summary>
            /// Callers need to invoke this after grabbing starts or stops, because nothing else
            /// raises IsGrabbing.
            /// </summary>
            public void UpdateState()
            {
                this.RaisePropertyChanged(nameof(IsGrabbing));
            }

            /// <summary>
            /// Writes the backing fields directly instead of the setters, so the values read back
            /// are neither clamped nor sent to the camera again. Notifications follow once all
            /// fields are set. Only Intensity is raised among the light properties, not Intensity1
            /// or Intensity2.
            /// </summary>
            public void UpdateDevice()
            {
                if (Camera == null || Camera.Camera == null)
                {
                    return;
                }

                // 取出默认参数
                double exposure = 0.00;
                // The local variable shadows the field, so the assignment below has to go through
                // this.
                this.Camera.Camera.GetExposureTime(ref exposure);
                this.exposure = exposure;

                double gain = 0.00;
                this.Camera.Camera.GetGain(ref gain);
                this.gain = gain;
                // Goes through the setter, so IsOpen raises its own notification before the
                // others.
                IsOpen = this.Camera.Camera.IsOpen;

                this.RaisePropertyChanged(nameof(Exposure));
                this.RaisePropertyChanged(nameof(Gain));
                this.RaisePropertyChanged(nameof(Intensity));
            }
            /// <summary>
            /// 是否显示网格线
            /// </summary>
            private bool _isShowLine;
            public bool IsShowLine
            {
                get { return _isShowLine; }
                set
                {
                    _isShowLine = value;
                    this.RaisePropertyChanged(nameof(IsShowLine));
                }
            }

            /// <summary>
            /// Step values only store and notify; no range check is made here.
            /// </summary>
            private double _xStep;

            public double XStep
            {
                get { return _xStep; }
                set
                {
                    _xStep = value;
                    this.RaisePropertyChanged(nameof(XStep));
                }
            }

            private double _yStep;

            public double YStep
            {
                get { return _yStep; }
                set
                {
                    _yStep = value;
                    this.RaisePropertyChanged(nameof(YStep));
                }
            }

            private bool isOpen;

            public bool IsOpen
            {
                get { return isOpen; }
                set
                {
                    isOpen = value;
                    this.RaisePropertyChanged(nameof(IsOpen));
                }
            }
        }

        /// <summary>
        /// Plain exposure/gain holder, not referenced by the other shown code.
        /// </summary>
        public class CameraParam
        {
            public double Exposure { get; set; }

            public double Gain { get; set; }
        }

        public class LogViewModel : BaseViewModel
        {
            /// <summary>
            /// Fills four level choices, sets the default range and wires the query command, so the
            /// view has data to bind before any query runs.
            /// </summary>
            public LogViewModel()
            {
                _logModels.Add(new LogTypeModel { Context = "信息", Level = LogLevel.Info });
                _logModels.Add(new LogTypeModel { Context = "警告", Level = LogLevel.Warn });
                _logModels.Add(new LogTypeModel { Context = "错误", Level = LogLevel.Error });
                _logModels.Add(new LogTypeModel { Context = "跟踪", Level = LogLevel.Trace });
                // Date strips the time of day. If called mid-afternoon, the range runs from
                // midnight at the start of the previous day to midnight at the start of the
                // current day.
                DateTime curTime = DateTime.Now;
                StrMinDate = curTime.Date.AddDays(-1);
                StrMaxDate = curTime.Date;
                QueryDataCmd = new ZallavoFramework.Core.Common.Command.DelegateCommand(QueryData);
            }

            void QueryData(object s)
            {
                // A new query object is made on each call and the command argument is ignored, so
                // no state carries between queries. The result replaces LogRecords and raises its
                // notification.
                ZallaVoGeneralLog.Query.FileLogQuery fileLogQuery = new ZallaVoGeneralLog.Query.FileLogQuery();
                // The query spans the current min and max dates at day resolution; its records
                // are shown in LogRecords.
                LogRecords = fileLogQuery.QueryByDate(ZallaVoGeneralLog.Query.EnumQueryTargetFlag.File, ZallaVoGeneralLog.Query.EnumQueryDateFlag.Day, StrMinDate, StrMaxDate);
            }

            /// <summary>
            /// Starts as an empty list so bindings see a non-null collection before the first
            /// query.
            /// </summary>
            private List<ZallaVoGeneralLog.Query.LogRecord> _logRecords = new List<ZallaVoGeneralLog.Query.LogRecord>();

            public List<ZallaVoGeneralLog.Query.LogRecord> LogRecords
            {
                get { return _logRecords; }
                set
                {
                    _logRecords = value;
                    RaisePropertyChanged("LogRecords");
                }
            }

            /// <summary>
            /// Fixed to the four entries added in the constructor; the property has no setter.
            /// </summary>
            private List<LogTypeModel> _logModels = new List<LogTypeModel>();

            public List<LogTypeModel> LogModels
            {
                get
                {
                    return _logModels;
                }
            }

            private DateTime _strMinDate;

            public DateTime StrMinDate
            {
                get { return _strMinDate; }
                set
                {
                    _strMinDate = value;
                    RaisePropertyChanged("StrMinDate");
                }
            }

            private DateTime _strMaxDate;

            public DateTime StrMaxDate
            {
                get { return _strMaxDate; }
                set
                {
                    _strMaxDate = value;
                    RaisePropertyChanged("StrMaxDate");
                }
            }

            /// <summary>
            /// Set in the constructor to a DelegateCommand that runs QueryData.
            /// </summary>
            public System.Windows.Input.ICommand QueryDataCmd { get; set; }
        }


        /// <summary>
        /// Pairs the display text shown for a level with its LogLevel value.
        /// </summary>
        public class LogTypeModel
        {
            public string Context { get; set; }

            public LogLevel Level { get; set; }
        }
        #endregion ViewModels

        /// <summary>
        /// 设备集合，由它管理所有的设备对象
        /// </summary>
        public interface IGroupService
        {
            /// <summary>
            /// 加载所有设备，先通过配置文件读取设备ID等配置，再由DeviceManager管理设备对象
            /// </summary>
            void Load();

            /// <summary>
            /// Manager that holds the device objects behind this service, as described on Load.
            /// </summary>
            IDeviceManager DeviceManager { get; set; }

            /// <summary>
            /// 对象段，第一段为Main,第二段为Sub0，如果第二段存在则说明有多个
            /// </summary>
            List<HardwareDevice> Devices { get; }

            /// <summary>
            /// Looks up an axis by integer id; the mapping from id to axis is up to the
            /// implementation.
            /// </summary>
            IAxis GetAxisId(int id);

            /// <summary>
            /// The laser, power meter, distance meter and DFT members expose single shared devices
            /// rather than per-group ones.
            /// </summary>
            ILaser Laser { get; }
            IPowerMeter PowerMeter { get; }
            IDiastimeter Diameter { get; }

            ZalmeFen.Device.DFT.IDFT DFT { get; }
        }
    }
}

namespace ZalmeFen.Controls.UIControl.Axis
{
    /// <summary>
    /// Uses Stylet's SetAndNotify, which stores the value and raises PropertyChanged only when the
    /// new value differs, unlike the BaseViewModel setters above that always raise.
    /// </summary>
    public class AxisTempItem : Stylet.PropertyChangedBase
    {
        private int axisNum;

        public int AxisNum
        {
            get { return axisNum; }
            set
            {
                this.SetAndNotify(ref axisNum, value, nameof(AxisNum));
            }
        }
        private string axisName;

        public string AxisName
        {
            get { return axisName; }
            set
            {
                this.SetAndNotify(ref axisName, value, nameof(AxisName));
            }
        }
    }
}
