/*
 * Simulated camera with no hardware behind it. Open and Close flip IsOpen, StartGrabbing and
 * StopGrabbing flip IsGrabbing, and exposure and gain are kept in fields so each getter returns
 * the last value set. Every other call returns DriverLibNoError and leaves its ref arguments
 * unchanged. This class raises none of the events it declares, so subscribers get no frames,
 * connection changes or errors from it.
 */
using System;
using System.Collections.Generic;
using ZalmeFen.Device.Drivers;

namespace ZalmeFen.Device
{
   public partial class NullCamera
    {
        public event System.EventHandler<ZalmeFen.Device.Model.CameraBufferReceivedEventArgs> CameraBufferReceived;
        public event System.Action CameraConnected;
        public event System.Action CameraDisconnected;
        public event System.Action CameraLostConnect;
        private event System.Action<long, bool> deviceAlarmStateChanged;
        public event System.EventHandler<ZalmeFen.Device.Model.DeviceStateChangedEventArgs> DeviceStateChanged;
        public event Device.Model.DeviceTimeoutEvent DeviceTimeoutEvent;
        public event Device.Model.DeviceErrorEvent DeviceErrorEvent;
        public event Device.Model.DeviceMessageEvent DeviceMessageEvent;
        /// <summary>
        /// Implemented explicitly and backed by a private event, so handlers can be attached only
        /// through an IMwDevice reference.
        /// </summary>
        event System.Action<long, bool> Interface.IMwDevice.DeviceAlarmStateChanged
        {
            add
            {
                this.deviceAlarmStateChanged += value;
            }

            remove
            {
                this.deviceAlarmStateChanged -= value;
            }
        }

        /// <summary>
        /// Alarm setup always reports success; derived classes may override it.
        /// </summary>
        public virtual bool InitAlarm()
        {
            return true;
        }

        protected string _cameraKey = string.Empty;        
        /// <summary>
        /// Marked as a camera by default; derived classes can change this through the protected
        /// setter.
        /// </summary>
        public Model.Devicetype DeviceType { get; protected set; } = Model.Devicetype.Camera;

        public PersistenceObject ConnectId { get; set; }

        public bool IsTranspose { get; set; }

        public string DeviceName { get; protected set; }

        public string DeviceShowName { get; set; }

        public Guid DeviceGuid { get; protected set; }

        public Model.DeviceStatus DeviceStatus { get; protected set; }

        /// <summary>
        /// Each instance gets its own extender.
        /// </summary>
        public Interface.IPropertyExtender Extender { get; } = new AbstractDevice.PropertyExtender();

        public Model.CameraInfo CameraInfo { get; protected set; }


        /// <summary>
        /// No member here sets IsConnected, so it stays false.
        /// </summary>
        public bool IsConnected { get; private set; }

        public bool IsOpen { get; private set; }

        public bool IsGrabbing { get; private set; }

        /// <summary>
        /// This is null when ConnectId is not a CameraPO.
        /// </summary>
        public CameraPO PO => ConnectId as CameraPO;


        public DriverLibResult Close()
        {
            IsOpen = false;
            return DriverLibResult.DriverLibNoError;
        }

        public DriverLibResult ExcuteSoftTrigger()
        {
            return DriverLibResult.DriverLibNoError;
        }

        public DriverLibResult GetColorData(Model.CameraData cdata)
        {
            return DriverLibResult.DriverLibNoError;
        }

        /// <summary>
        /// Returns 0 until SetExposureTime has been called, because _exposure starts at its default
        /// value.
        /// </summary>
        public DriverLibResult GetExposureTime(ref double pTime)
        {
            pTime = _exposure;
            return DriverLibResult.DriverLibNoError;
        }

        public DriverLibResult GetGain(ref double gain)
        {
            gain = _gain;
            return DriverLibResult.DriverLibNoError;
        }

        public DriverLibResult GetPixelFormat(ref CustomPixelFormat ePixelFormat, ref int pBytesPerPixel)
        {
            // Both ref arguments are left as the caller passed them.
            return DriverLibResult.DriverLibNoError;
        }

        public DriverLibResult GetRoi(ref long px, ref long py, ref long pcx, ref long pcy)
        {
            return DriverLibResult.DriverLibNoError;
        }

        public DriverLibResult GetSupportExposureTime(ref double exposureTimeMax, ref double exposureTimeMin)
        {
            // A fixed range of 0 to 1000 is reported for exposure, and for gain below, regardless
            // of the stored values.
            exposureTimeMin = 0.0;
            exposureTimeMax = 1000.0;
            return DriverLibResult.DriverLibNoError;
        }

        public DriverLibResult GetSupportGain(ref double gainMax, ref double gainMin)
        {
            gainMin = 0.0;
            gainMax = 1000.0;
            return DriverLibResult.DriverLibNoError;
        }

        public DriverLibResult GetSupportPixelFormat(out HashSet<CustomPixelFormat> ePixelFormats)
        {
            // Returns an empty set rather than null, so callers can enumerate it directly.
            ePixelFormats = new HashSet<CustomPixelFormat>();
            return DriverLibResult.DriverLibNoError;
        }

        public DriverLibResult GetSupportRoiParameters(ref long pMinWidth, ref long pMinHeight, ref long pMaxWidth, ref long pMaxHeight)
        {
            return DriverLibResult.DriverLibNoError;
        }

        public DriverLibResult LoadParameter(string path)
        {
            return DriverLibResult.DriverLibNoError;
        }

        private double _gain;
        private double _exposure;
        public DriverLibResult Open()
        {
            IsOpen = true;
            return DriverLibResult.DriverLibNoError;
        }

        public DriverLibResult ReOpen()
        {
            return DriverLibResult.DriverLibNoError;
        }

        public DriverLibResult SetExposureTime(double pTime)
        {
            // The value is stored as given with no range check, so GetExposureTime returns exactly
            // this value.
            _exposure = pTime;
            return DriverLibResult.DriverLibNoError;
        }

        public DriverLibResult SetGain(double gain)
        {
            // The gain is stored as given with no range check, so GetGain returns exactly this
            // value.
            _gain = gain;
            return DriverLibResult.DriverLibNoError;
        }

        public DriverLibResult SetHeartBeat(bool flag, int time)
        {
            return DriverLibResult.DriverLibNoError;
        }

        public DriverLibResult SetPixelFormat(CustomPixelFormat ePixelFormat)
        {
            return DriverLibResult.DriverLibNoError;
        }

        public DriverLibResult SetRoi(long px, long py, long pcx, long pcy, ROIFirstSetMode mode = ROIFirstSetMode.WidthHeight)
        {
            return DriverLibResult.DriverLibNoError;
        }

        public DriverLibResult SetTriggerDelay(double delayTime)
        {
            return DriverLibResult.DriverLibNoError;
        }

        public DriverLibResult SetTriggerMode(CameraTriggerMode mode)
        {
            return DriverLibResult.DriverLibNoError;
        }

        public DriverLibResult SetTriggerSource(CameraTriggerSource source)
        {
            return DriverLibResult.DriverLibNoError;
        }

        public DriverLibResult StartGrabbing()
        {
            // Only the flag changes; no CameraBufferReceived event follows.
            IsGrabbing = true;
            return DriverLibResult.DriverLibNoError;
        }

        public DriverLibResult StopGrabbing()
        {
            IsGrabbing = false;
            return DriverLibResult.DriverLibNoError;
        }
    }
}
