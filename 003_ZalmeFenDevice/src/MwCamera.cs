/*
 * Wraps an IMwCamera driver and turns its raw frames into images that callers can pull. Settings
 * calls are passed through behind open and grabbing checks. Each driver frame is rotated and
 * mirrored according to the CameraPO, given a wall-clock time anchored at StartGrabbing,
 * optionally preprocessed, and then forwarded to subscribers. In free-run or software-trigger mode
 * each frame is also stored in a three-slot ring guarded by a reader-writer lock, and an
 * AutoResetEvent wakes GetNextFrame. GetFrameData hands out only the newest stored frame, once, by
 * comparing a frame counter with the last id read. Open must run before most calls, and
 * StartGrabbing before any frame can be read.
 */
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Model;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ZalmeFen.Device
{
  public class MwCamera : IMwCamera
  {
    /// <summary>
    /// Subscribes to the driver's five events. The constructor calls this once, and DeleteEvent
    /// removes the same handlers, because delegate removal matches on target and method even when a
    /// new delegate is built. Calling it again would subscribe a second time, so each driver event
    /// would be handled twice.
    /// </summary>
    public void AddEvent()
    {
      _cameraLogic.CameraConnected += new Action(camera_CameraConnected);
      _cameraLogic.CameraDisconnected += new Action(camera_CameraDisconnected);
      _cameraLogic.CameraLostConnect += new Action(camera_CameraLostConnect);
      _cameraLogic.CameraBufferReceived += new EventHandler<CameraBufferReceivedEventArgs>(camera_CameraBufferReceived);
      _cameraLogic.DeviceStateChanged += new EventHandler<DeviceStateChangedEventArgs>(camera_DeviceStateChanged);
    }

    /// <summary>
    /// Number of ring slots. The write index wraps modulo this value, so only the three newest
    /// frames are held and an unread older frame is overwritten.
    /// </summary>
    private const short BufferCount = 3;

    public OnUpdateImage OnUpdateImage;
    private WriteableBitmap writeableBitmap;
    /// <summary>
    /// Offset added to device-clock times to give wall-clock times. StartGrabbing sets it to
    /// TimeSpan.MinValue to mark that the first frame of the run has not yet arrived.
    /// </summary>
    protected TimeSpan deltaT;
    /// <summary>
    /// Wall-clock time recorded by StartGrabbing; the first frame of a run is given this time, and
    /// deltaT is computed from it.
    /// </summary>
    private DateTime grabTime;

    #region Dll  
    /// <summary>
    /// Binds Kernel32's RtlMoveMemory, which copies Length bytes from Source to Destination.
    /// </summary>
    [DllImport("Kernel32.dll", EntryPoint = "RtlMoveMemory")]
    public static extern void CopyMemory(IntPtr Destination, IntPtr Source, [MarshalAs(UnmanagedType.U4)] int Length);
    #endregion

    /// <summary>
    /// 与底层对应的设备
    /// </summary>
    private readonly IMwCamera _cameraLogic = null;

    #region 定义管理数据
    public PersistenceObject ConnectId
    {
      get => _cameraLogic.ConnectId;
      set => _cameraLogic.ConnectId = value;
    }

    /// <summary>
    /// Null when the connection settings are not a CameraPO; frame rotation and SnapImage both read
    /// it without a check.
    /// </summary>
    public CameraPO PO => ConnectId as CameraPO;

    public string DeviceName => _cameraLogic.DeviceName;

    public string DeviceShowName
    {
      get => _cameraLogic.DeviceShowName;
      set => _cameraLogic.DeviceShowName = value;
    }

    public Guid DeviceGuid => _cameraLogic.DeviceGuid;

    public Devicetype DeviceType => _cameraLogic.DeviceType;

    public CameraInfo CameraInfo => _cameraLogic.CameraInfo;

    /// <summary>
    /// These three return false rather than throwing when the constructor was given no driver.
    /// </summary>
    public bool IsConnected => _cameraLogic != null && _cameraLogic.IsConnected;

    public bool IsOpen => _cameraLogic != null && _cameraLogic.IsOpen;

    public bool IsGrabbing => _cameraLogic != null && _cameraLogic.IsGrabbing;

    public DeviceStatus DeviceStatus => _cameraLogic.DeviceStatus;

    public bool IsTranspose
    {
      get => _cameraLogic.IsTranspose;
      set => _cameraLogic.IsTranspose = value;
    }

    public DriverLibResult LoadParameter(string path)
    {
      return _cameraLogic.LoadParameter(path);
    }

    public event EventHandler<DeviceStateChangedEventArgs> DeviceStateChanged;
    public event EventHandler<CameraBufferReceivedEventArgs> CameraBufferReceived;
    public event EventHandler<BitmapEncodeEventArgs> BitmapReceived;
    public event Action CameraConnected;
    public event Action CameraDisconnected;
    public event Action CameraLostConnect;
    public event DeviceTimeoutEvent DeviceTimeoutEvent;
    public event DeviceErrorEvent DeviceErrorEvent;
    public event DeviceMessageEvent DeviceMessageEvent;
    #endregion

    event Action<long, bool> IMwDevice.DeviceAlarmStateChanged
    {
      add => _cameraLogic.DeviceAlarmStateChanged += value;
      remove => _cameraLogic.DeviceAlarmStateChanged -= value;
    }

    public virtual bool InitAlarm()
    {
      return _cameraLogic.InitAlarm();
    }

    #region 内部方法
    /// <summary>
    /// _readIndex is the slot most recently written, or -1 before the first buffered frame, and
    /// _writeIndex is the next slot to fill. _nextId counts buffered frames. _lastGetId holds the
    /// id of the last frame handed out; it starts at -2 so that the first read is not taken as
    /// already seen.
    /// </summary>
    private readonly CameraData[] _bufferFrames = new CameraData[BufferCount];
    private int _readIndex = -1;
    private int _writeIndex = 0;
    private long _nextId = 0L;
    private long _lastGetId = -2L;
    /// <summary>
    /// Set once per buffered frame. GetNextFrame waits on it, and because it resets automatically,
    /// each Set releases one waiter.
    /// </summary>
    private readonly AutoResetEvent _autoWaitForImageEvent = new AutoResetEvent(false);
    /// <summary>
    /// Guards _writeIndex and _readIndex, while each slot's FrameLock separately guards that slot's
    /// data while it is filled or read.
    /// </summary>
    private readonly ReaderWriterLockSlim _readerWriterLock = new ReaderWriterLockSlim();
    /// <summary>
    /// The ranges start inverted, with max at MinValue and min at MaxValue, so SetExposureTime and
    /// SetGain reject every value until Open has read the real ranges. Example: while
    /// _exposureTimeMin is still double.MaxValue, a request of 1000 is below it and returns
    /// DriverLibParamErrorOutOfRange.
    /// </summary>
    private double _exposureTimeMax = double.MinValue;
    private double _exposureTimeMin = double.MaxValue;

    private double _gainMax = double.MinValue;
    private double _gainMin = double.MaxValue;
    /// <summary>
    /// Last trigger mode and source the driver accepted. OnCameraBufferReceived stores a frame in
    /// the ring only when the mode is Off or the source is Software.
    /// </summary>
    private CameraTriggerMode _mode;
    private CameraTriggerSource _source = CameraTriggerSource.Hardware;

    public MwCamera(IMwCamera camera)
    {
      _cameraLogic = camera;
      AddEvent();

      // Creates one CameraData per slot up front, so each write can call SetCameraData on an
      // existing object.
      for (int i = 0; i < BufferCount; i++)
      {
        _bufferFrames[i] = new CameraData();
      }
    }

    private void OnCameraConnected()
    {
      CameraConnected?.Invoke();
    }

    protected void OnCameraDisconnected()
    {
      CameraDisconnected?.Invoke();
    }

    private void OnCameraLostConnect()
    {
      CameraLostConnect?.Invoke();
    }
    /// <summary>
    /// 个性化图像预处理
    /// </summary>
    public ICameraBufPreprocess Preprocess { get; set; }

    /// <summary>
    /// Final stage for each frame, after rotation: assigns a wall-clock time, applies Preprocess,
    /// stores the frame in the ring when the trigger settings allow it, and then raises
    /// CameraBufferReceived whatever the trigger mode.
    /// </summary>
    private void OnCameraBufferReceived(object sender, CameraBufferReceivedEventArgs e)
    {
      // Converts device ticks to DateTime ticks, which are 100 ns each (10,000,000 per second).
      // Example: with TickFrequence 1,000,000,000 the divisor is 100, so a TimeStamp of
      // 5,000,000,000 becomes 50,000,000 ticks, or 5 s. The step is skipped when the frequency is
      // zero or less, and ImageTimeStamp is then not touched here.
      if (CameraInfo.TickFrequence > 0)
      {
        var ImageTimestamp = e.CameraData.TimeStamp / (CameraInfo.TickFrequence / 10000000.0m);
        // On the first frame after StartGrabbing, deltaT is fixed so that this frame maps exactly
        // to grabTime; every later frame gets its device time plus the same offset.
        if (deltaT == TimeSpan.MinValue)
        {
          deltaT = grabTime - new DateTime((long)ImageTimestamp);
          e.CameraData.ImageTimeStamp = grabTime;
        }
        else
        {
          e.CameraData.ImageTimeStamp = new DateTime((long)ImageTimestamp) + deltaT;
        }
      }

      var data = e.CameraData;
      // When the preprocessor returns a different object, that result is copied into the original
      // event data, so the ring and the subscribers both see it. A null result, or the same
      // object, keeps the frame unchanged.
      if (Preprocess != null) data = Preprocess.Process(e.CameraData);
      if (data != null && data != e.CameraData) e.CameraData.SetCameraData(data);

      if (_mode == CameraTriggerMode.Off || _source == CameraTriggerSource.Software)
      {
        try
        {
          // Only the index bookkeeping is done under the write lock. The slot itself is also
          // locked, so a reader copying that slot never sees half-written data.
          _readerWriterLock.EnterWriteLock();
          var bufferWriterIndex = _writeIndex;
          // Example: with _writeIndex at 2, this frame goes into slot 2 and the next one into slot
          // 0, and _readIndex then points at slot 2, the newest.
          _writeIndex = (_writeIndex + 1) % BufferCount;
          lock (_bufferFrames[bufferWriterIndex].FrameLock)
          {
            _bufferFrames[bufferWriterIndex].SetCameraData(e.CameraData);
          }
          _readIndex = bufferWriterIndex;
        }
        finally
        {
          _readerWriterLock.ExitWriteLock();
        }
        // The counter is raised and the waiter woken only after the slot is complete and the lock
        // released, so a woken GetNextFrame can read the frame at once.
        Interlocked.Increment(ref _nextId);
        _autoWaitForImageEvent.Set();
      }

      CameraBufferReceived?.Invoke(sender, e);



    }
    /// <summary>
    /// 更新图像数据
    /// </summary>
    /// <param name="byt"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    /// <param name="ch"></param>
    /// <returns></returns>
    public WriteableBitmap UpdateWritableBitmap(byte[] byt, int width, int height, int ch)
    {
      // Reuses the cached bitmap unless its size differs or its format does not match ch (1 gives
      // Gray8, 3 gives Bgr24, 4 gives Bgr32). The stride given to WritePixels is ch * width, so
      // byt must hold unpadded rows. Example: 640×480 with ch 3 gives a stride of 1920 and needs
      // 921,600 bytes. For any other ch none of the format tests applies, so a bitmap of the same
      // size is kept.
      if (writeableBitmap == null || writeableBitmap.Width != width || writeableBitmap.Height != height
        || (writeableBitmap.Format != PixelFormats.Gray8 && ch == 1)
        || (writeableBitmap.Format != PixelFormats.Bgr24 && ch == 3)
        || (writeableBitmap.Format != PixelFormats.Bgr32 && ch == 4))
      {
        var pixelFormat = PixelFormats.Default;
        if (ch == 1) pixelFormat = PixelFormats.Gray8;
        if (ch == 3) pixelFormat = PixelFormats.Bgr24;
        if (ch == 4) pixelFormat = PixelFormats.Bgr32;
        writeableBitmap = new WriteableBitmap(width, height, 96.0, 96.0, pixelFormat, null);
      }
      writeableBitmap.WritePixels(new System.Windows.Int32Rect(0, 0, width, height), byt, ch * width, 0);
      return writeableBitmap;
    }


    #region 设备事件传递
    private void OnDeviceStateChanged(object sender, DeviceStateChangedEventArgs e)
    {
      DeviceStateChanged?.Invoke(sender, e);
    }
    #endregion
    #endregion

    #region 底层事件转换
    /// <summary>
    /// Re-raises the driver's state change with this wrapper as the sender.
    /// </summary>
    private void camera_DeviceStateChanged(object sender, DeviceStateChangedEventArgs e)
    {
      OnDeviceStateChanged(this, e);
    }

    /// <summary>
    /// Runs for each driver frame. It copies the pixel bytes to unmanaged memory, rotates and/or
    /// mirrors them there with RotateHelper, copies them back into the same managed array and frees
    /// the block, then passes the frame on. Each branch frees the block it allocated, and Zero with
    /// no mirror copies nothing.
    /// </summary>
    private void camera_CameraBufferReceived(object sender, CameraBufferReceivedEventArgs e)
    {
      IntPtr src = IntPtr.Zero;
      switch (PO.RotateType)
      {
        case RotateType.Zero:
          switch (PO.MirrorType)
          {
            case MirrorType.Row:
              src = Marshal.AllocHGlobal(e.CameraData.BufferData.Length);
              Marshal.Copy(e.CameraData.BufferData, 0, src, e.CameraData.BufferData.Length);
              RotateHelper.ImgFlipX(src, (int)e.CameraData.Width, (int)e.CameraData.Height, 1);
              Marshal.Copy(src, e.CameraData.BufferData, 0, e.CameraData.BufferData.Length);
              Marshal.FreeHGlobal(src);
              break;
            case MirrorType.Column:
              src = Marshal.AllocHGlobal(e.CameraData.BufferData.Length);
              Marshal.Copy(e.CameraData.BufferData, 0, src, e.CameraData.BufferData.Length);
              RotateHelper.ImgFlipY(src, (int)e.CameraData.Width, (int)e.CameraData.Height, 1);
              Marshal.Copy(src, e.CameraData.BufferData, 0, e.CameraData.BufferData.Length);
              Marshal.FreeHGlobal(src);
              break;
            case MirrorType.None:
            default:
              break;
          }
          break;
        case RotateType.D90:
          src = Marshal.AllocHGlobal(e.CameraData.BufferData.Length);
          Marshal.Copy(e.CameraData.BufferData, 0, src, e.CameraData.BufferData.Length);
          RotateHelper.ImgRotate(src, (int)e.CameraData.Width, (int)e.CameraData.Height, 1, 90);
          // The mirror is applied after rotation, passing the rotated width and height.
          switch (PO.MirrorType)
          {
            case MirrorType.Row:
              RotateHelper.ImgFlipX(src, (int)e.CameraData.Height, (int)e.CameraData.Width, 1);
              break;
            case MirrorType.Column:
              RotateHelper.ImgFlipY(src, (int)e.CameraData.Height, (int)e.CameraData.Width, 1);
              break;
            case MirrorType.None:
            default:
              break;
          }
          Marshal.Copy(src, e.CameraData.BufferData, 0, e.CameraData.BufferData.Length);
          Marshal.FreeHGlobal(src);
          // A 90-degree turn swaps the image's dimensions, so Width and Height are exchanged to
          // describe the rotated buffer; the byte count does not change.
          var wid = e.CameraData.Width;
          e.CameraData.Width = e.CameraData.Height;
          e.CameraData.Height = wid;
          break;
        case RotateType.D180:
          src = Marshal.AllocHGlobal(e.CameraData.BufferData.Length);
          Marshal.Copy(e.CameraData.BufferData, 0, src, e.CameraData.BufferData.Length);
          RotateHelper.ImgRotate(src, (int)e.CameraData.Width, (int)e.CameraData.Height, 1, 180);
          // A 180-degree turn keeps the dimensions, so the mirror is given the original width and
          // height.
          switch (PO.MirrorType)
          {
            case MirrorType.Row:
              RotateHelper.ImgFlipX(src, (int)e.CameraData.Width, (int)e.CameraData.Height, 1);
              break;
            case MirrorType.Column:
              RotateHelper.ImgFlipY(src, (int)e.CameraData.Width, (int)e.CameraData.Height, 1);
              break;
            case MirrorType.None:
            default:
              break;
          }
          Marshal.Copy(src, e.CameraData.BufferData, 0, e.CameraData.BufferData.Length);
          Marshal.FreeHGlobal(src);
          break;
        case RotateType.D270:
          src = Marshal.AllocHGlobal(e.CameraData.BufferData.Length);
          Marshal.Copy(e.CameraData.BufferData, 0, src, e.CameraData.BufferData.Length);
          RotateHelper.ImgRotate(src, (int)e.CameraData.Width, (int)e.CameraData.Height, 1, 270);
          switch (PO.MirrorType)
          {
            case MirrorType.Row:
              RotateHelper.ImgFlipX(src, (int)e.CameraData.Height, (int)e.CameraData.Width, 1);
              break;
            case MirrorType.Column:
              RotateHelper.ImgFlipY(src, (int)e.CameraData.Height, (int)e.CameraData.Width, 1);
              break;
            case MirrorType.None:
            default:
              break;
          }
          Marshal.Copy(src, e.CameraData.BufferData, 0, e.CameraData.BufferData.Length);
          Marshal.FreeHGlobal(src);
          // As with 90 degrees, Width and Height trade places after a 270-degree turn.
          wid = e.CameraData.Width;
          e.CameraData.Width = e.CameraData.Height;
          e.CameraData.Height = wid;
          break;
      }
      // Passes this wrapper as the sender, so subscribers downstream see the MwCamera rather than
      // the driver.
      OnCameraBufferReceived(this, e);
    }

    private void camera_CameraLostConnect()
    {
      OnCameraLostConnect();
    }

    public Timer Timer { get; set; }

    private void camera_CameraDisconnected()
    {
      OnCameraDisconnected();
    }

    private void camera_CameraConnected()
    {
      OnCameraConnected();
    }

    /// <summary>
    /// Undoes AddEvent; after this, driver frames no longer reach the ring or this object's events.
    /// </summary>
    public void DeleteEvent()
    {
      _cameraLogic.CameraConnected -= new Action(camera_CameraConnected);
      _cameraLogic.CameraDisconnected -= new Action(camera_CameraDisconnected);
      _cameraLogic.CameraLostConnect -= new Action(camera_CameraLostConnect);
      _cameraLogic.CameraBufferReceived -= new EventHandler<CameraBufferReceivedEventArgs>(camera_CameraBufferReceived);
      _cameraLogic.DeviceStateChanged -= new EventHandler<DeviceStateChangedEventArgs>(camera_DeviceStateChanged);
    }
    #endregion

    #region Instance
    public IMwCamera Camera => _cameraLogic;

    /// <summary>
    /// Serialises GetFrameData so that two callers cannot both read the same new frame and both
    /// mark it as taken.
    /// </summary>
    private object lockObj = new object();

    #region 外部方法
    /// <summary>
    /// 设备上电初始化操作
    /// </summary>
    /// <returns>返回状态信息</returns>
    public DriverLibResult Open()
    {
      // Before the driver is open these range queries return NotOpen without writing the fields,
      // so they only have an effect if the device was already open. The second pair, after
      // _cameraLogic.Open, loads the ranges that SetExposureTime and SetGain check.
      GetSupportExposureTime(ref _exposureTimeMax, ref _exposureTimeMin);
      GetSupportGain(ref _gainMax, ref _gainMin);
      if (IsOpen)
      {
        // An already-open device gives the DriverLibDeviceAlreadyOpen code through IsSuccess
        // instead of calling the driver again.
        return IsSuccess(DriverLibResult.DriverLibDeviceAlreadyOpen, "Open");
      }
      var re = IsSuccess(_cameraLogic.Open(), "Open");
      GetSupportExposureTime(ref _exposureTimeMax, ref _exposureTimeMin);
      GetSupportGain(ref _gainMax, ref _gainMin);
      return re == DriverLibResult.DriverLibNoError ? DriverLibResult.DriverLibNoError : re;
    }
    /// <summary>
    /// 是否启用心跳
    /// </summary>
    /// <param name="flag"></param>
    /// <param name="time">单位ms</param>
    /// <returns></returns>
    public DriverLibResult SetHeartBeat(bool flag, int time)
    {
      if (!IsOpen)
      {
        return IsSuccess(DriverLibResult.DriverLibDeviceNotOpen, "SetHeartBeat");
      }
      return IsSuccess(_cameraLogic.SetHeartBeat(flag, time), "SetHeartBeat");
    }
    /// <summary>
    /// 转换彩色
    /// </summary>
    /// <param name="cdata"></param>
    /// <returns></returns>
    public DriverLibResult GetColorData(CameraData cdata)
    {
      if (!IsOpen)
      {
        return IsSuccess(DriverLibResult.DriverLibDeviceNotOpen, "GetColorData");
      }

      // Leaves the colour conversion of cdata to the driver; SnapImage calls this on each frame it
      // grabs.
      var rs = _cameraLogic.GetColorData(cdata);
      if (rs == DriverLibResult.DriverLibNoError && (ConnectId as CameraPO).MirrorType != MirrorType.None && cdata.Bit == 1)
      {
        var type = (ConnectId as CameraPO).MirrorType;
      }
      return IsSuccess(rs, "GetColorData");
    }
    /// <summary>
    /// 重复开启
    /// </summary>
    /// <returns></returns>
    public DriverLibResult ReOpen()
    {
      if (IsOpen)
      {
        return IsSuccess(DriverLibResult.DriverLibDeviceAlreadyOpen, "Open");
      }
      return IsSuccess(_cameraLogic.ReOpen(), "Open");
    }

    /// <summary>
    /// 关闭设备
    /// </summary>
    /// <returns>返回状态信息</returns>
    public DriverLibResult Close()
    {
      // A closed device gets DriverLibDeviceAlreadyClose directly, without IsSuccess. Grabbing is
      // stopped before the driver is closed, so the driver is never closed while still acquiring.
      if (!IsOpen)
      {
        return DriverLibResult.DriverLibDeviceAlreadyClose;
      }
      if (IsGrabbing)
      {
        StopGrabbing();
      }

      return IsSuccess(_cameraLogic.Close(), "Close");
    }

    public IPropertyExtender Extender => _cameraLogic.Extender;
    /// <summary>
    /// 开始采集
    /// </summary>
    /// <returns>返回状态信息</returns>
    public DriverLibResult StartGrabbing()
    {
      if (!IsOpen)
      {
        return IsSuccess(DriverLibResult.DriverLibDeviceNotOpen, "StartGrabbing");
      }

      // A missing ConnectId returns DriverLibNoDevice directly.
      if (ConnectId == null) return DriverLibResult.DriverLibNoDevice;
      // Resetting these before the driver starts makes the first frame of the run re-anchor the
      // device clock to the wall clock.
      deltaT = TimeSpan.MinValue;
      grabTime = DateTime.Now;
      return IsSuccess(IsGrabbing == true ? DriverLibResult.DriverLibDeviceAlreadyGrabbing : _cameraLogic.StartGrabbing(), "StartGrabbing");
    }

    /// <summary>
    /// 停止采集
    /// </summary>
    /// <returns>返回状态信息</returns>
    public DriverLibResult StopGrabbing()
    {
      if (!IsOpen)
      {
        return IsSuccess(DriverLibResult.DriverLibDeviceNotOpen, "StopGrabbing");
      }
      // Stopping while not grabbing yields DriverLibDeviceNotGrabbing without calling the driver.
      return IsSuccess(!IsGrabbing ? DriverLibResult.DriverLibDeviceNotGrabbing : _cameraLogic.StopGrabbing(), "StopGrabbing");
    }

    public DriverLibResult GetSupportExposureTime(ref double exposureTimeMax, ref double exposureTimeMin)
    {
      return IsSuccess((!IsOpen ? DriverLibResult.DriverLibDeviceNotOpen : _cameraLogic.GetSupportExposureTime(ref exposureTimeMax, ref exposureTimeMin)), "GetSupportExposureTime");
    }

    /// <summary>
    /// 设置曝光时间
    /// </summary>
    /// <param name="pTime">微秒</param>
    /// <returns>返回状态信息</returns>
    public DriverLibResult SetExposureTime(double pTime)
    {
      if (!IsOpen)
      {
        return IsSuccess(DriverLibResult.DriverLibDeviceNotOpen, "SetExposureTime");
      }
      // NaN fails every comparison, so it needs its own test to be rejected, and both bounds are
      // inclusive. Example: with a range of 20 to 1,000,000, a value of 20 passes and 19.9 fails.
      if (pTime < _exposureTimeMin || pTime > _exposureTimeMax || double.IsNaN(pTime))
      {
        return IsSuccess(DriverLibResult.DriverLibParamErrorOutOfRange, "SetExposureTime");
      }
      return IsSuccess(_cameraLogic.SetExposureTime(pTime), "SetExposureTime");
    }

    /// <summary>
    /// 得到曝光时间
    /// </summary>
    /// <param name="pTime">微秒</param>
    /// <returns>返回状态信息</returns>
    public DriverLibResult GetExposureTime(ref double pTime)
    {
      return IsSuccess(!IsOpen ? DriverLibResult.DriverLibDeviceNotOpen : _cameraLogic.GetExposureTime(ref pTime), "GetExposureTime");
    }

    public DriverLibResult GetSupportGain(ref double gainMax, ref double gainMin)
    {
      return IsSuccess((!IsOpen ? DriverLibResult.DriverLibDeviceNotOpen : _cameraLogic.GetSupportGain(ref gainMax, ref gainMin)), "GetSupportGain");
    }

    /// <summary>
    /// 设置增益
    /// </summary>
    /// <param name="gain">单位百分之1</param>
    /// <returns></returns>
    public DriverLibResult SetGain(double gain)
    {

      if (!IsOpen)
      {
        return IsSuccess(DriverLibResult.DriverLibDeviceNotOpen, "SetGain");
      }
      // The same inclusive range and NaN test as for exposure, checked against the gain range read
      // at Open.
      if (gain < _gainMin || gain > _gainMax || double.IsNaN(gain))
      {
        return IsSuccess(DriverLibResult.DriverLibParamErrorOutOfRange, "SetExposureTime");
      }
      return IsSuccess(_cameraLogic.SetGain(gain), "SetGain");
    }

    /// <summary>
    /// 获取增益
    /// </summary>
    /// <param name="gain">单位百分之1</param>
    /// <returns></returns>
    public DriverLibResult GetGain(ref double gain)
    {

      return IsSuccess(!IsOpen ? DriverLibResult.DriverLibDeviceNotOpen : _cameraLogic.GetGain(ref gain), "GetGain");
    }

    /// <summary>
    /// 得到ROI参数
    /// </summary>
    /// <returns>返回状态信息</returns>
    public DriverLibResult GetSupportRoiParameters(ref long pMinWidth, ref long pMinHeight, ref long pMaxWidth, ref long pMaxHeight)
    {
      return IsSuccess((!IsOpen ? DriverLibResult.DriverLibDeviceNotOpen : _cameraLogic.GetSupportRoiParameters(ref pMinWidth, ref pMinHeight, ref pMaxWidth, ref pMaxHeight)), "GetSupportRoiParameters");
    }

    /// <summary>
    /// 得到ROI参数
    /// </summary>
    /// <param name="px">相对于原图像偏移像素</param>
    /// <param name="py">相对于原图像偏移像素</param>
    /// <param name="pcx">目标宽度</param>
    /// <param name="pcy">目标高度</param>
    /// <returns>返回状态信息</returns>
    public DriverLibResult GetRoi(ref long px, ref long py, ref long pcx, ref long pcy)
    {
      return IsSuccess((!IsOpen ? DriverLibResult.DriverLibDeviceNotOpen : _cameraLogic.GetRoi(ref px, ref py, ref pcx, ref pcy)), "GetRoi");
    }

    /// <summary>
    /// 设置ROI参数
    /// </summary>
    /// <param name="px">相对于原始图像偏移的个数</param>
    /// <param name="py">相对于原始图像偏移的行数</param>
    /// <param name="pcx">目标宽度</param>
    /// <param name="pcy">目标高度</param>
    /// <returns>返回状态信息</returns>
    public DriverLibResult SetRoi(long px, long py, long pcx, long pcy, ROIFirstSetMode mode = ROIFirstSetMode.WidthHeight)
    {
      if (!IsOpen)
      {
        return IsSuccess(DriverLibResult.DriverLibDeviceNotOpen, "SetGain");
      }

      // The ROI cannot change during acquisition; grabbing must be stopped first, or
      // DriverLibParamNotWriteAble is returned.
      if (IsGrabbing)
      {
        return IsSuccess(DriverLibResult.DriverLibParamNotWriteAble, "SetRoi");
      }

      return IsSuccess(_cameraLogic.SetRoi(px, py, pcx, pcy, mode), "SetRoi");
    }

    /// <summary>
    /// 设置触发模式
    /// </summary>
    /// <param name="mode">触发模式</param>
    /// <returns>返回状态信息</returns>
    public DriverLibResult SetTriggerMode(CameraTriggerMode mode)
    {
      // The cached _mode changes only when the driver succeeds, which keeps the ring's gate in
      // step with the camera.
      DriverLibResult rs = (!IsOpen ? DriverLibResult.DriverLibDeviceNotOpen : _cameraLogic.SetTriggerMode(mode));
      if (rs == DriverLibResult.DriverLibNoError)
      {
        _mode = mode;
      }
      return IsSuccess(rs, "SetTriggerMode");
    }

    public DriverLibResult SetTriggerSource(CameraTriggerSource source)
    {
      // As with the mode, _source is updated only on success, because it also decides whether
      // frames are buffered.
      DriverLibResult rs = (!IsOpen ? DriverLibResult.DriverLibDeviceNotOpen : _cameraLogic.SetTriggerSource(source));
      if (rs == DriverLibResult.DriverLibNoError)
      {
        _source = source;
      }
      return IsSuccess(rs, "SetTriggerSource");
    }

    public DriverLibResult SetTriggerDelay(double delayTime)
    {
      return IsSuccess((!IsOpen ? DriverLibResult.DriverLibDeviceNotOpen : _cameraLogic.SetTriggerDelay(delayTime)), "SetTriggerDelay");
    }

    /// <summary>
    /// 执行一次软触发
    /// </summary>
    /// <returns>返回状态信息</returns>
    public DriverLibResult ExcuteSoftTrigger()
    {
      return IsSuccess((!IsOpen ? DriverLibResult.DriverLibDeviceNotOpen : _cameraLogic.ExcuteSoftTrigger()), "ExcuteSoftTrigger");
    }
    /// <summary>
    /// 执行一次软触发
    /// </summary>
    /// <param name="cameraData">采集数据</param>
    /// <returns>返回状态信息</returns>
    public DriverLibResult ExcuteSoftTrigger(ref CameraData cameraData)
    {
      if (!IsOpen)
      {
        return DriverLibResult.DriverLibDeviceNotOpen;
      }
      // Synchronous software trigger. It clears any leftover signal, fires the trigger on a worker
      // after 100 ms so this thread is already waiting, and then waits up to 5000 ms for the
      // frame. A frame arrives only while grabbing and while frames are buffered (mode Off or
      // source Software); otherwise GetNextFrame reports not grabbing or times out.
      _autoWaitForImageEvent.Reset();
      Task.Factory.StartNew(() =>
      {
        Thread.Sleep(100);
        _cameraLogic.ExcuteSoftTrigger();
      });
      return GetNextFrame(ref cameraData, 5000);
    }

    /// <summary>
    /// 设置像素格式
    /// </summary>
    /// <param name="ePixelFormat"></param>
    /// <returns>返回状态信息</returns>
    public DriverLibResult SetPixelFormat(CustomPixelFormat ePixelFormat)
    {
      if (!IsOpen)
      {
        return IsSuccess(DriverLibResult.DriverLibDeviceNotOpen, "SetPixelFormat");
      }
      return IsSuccess((!IsOpen ? DriverLibResult.DriverLibParamNotWriteAble : _cameraLogic.SetPixelFormat(ePixelFormat)), "SetPixelFormat");
    }

    /// <summary>
    /// 得到当前像素格式
    /// </summary>
    /// <param name="ePixelFormat"></param>
    /// <param name="pBytesPerPixel">一个像素所占的字节数，如：像素格式为Mono8，则一个像素占1个字节数为1</param>
    /// <returns>返回状态信息</returns>
    public DriverLibResult GetPixelFormat(ref CustomPixelFormat ePixelFormat, ref int pBytesPerPixel)
    {
      return IsSuccess((!IsOpen ? DriverLibResult.DriverLibDeviceNotOpen : _cameraLogic.GetPixelFormat(ref ePixelFormat, ref pBytesPerPixel)), "GetPixelFormat");
    }

    /// <summary>
    /// 得到设备支持的所有像素格式
    /// </summary>
    /// <param name="ePixelFormats"></param>
    /// <returns>返回状态信息</returns>
    public DriverLibResult GetSupportPixelFormat(out HashSet<CustomPixelFormat> ePixelFormats)
    {
      if (IsOpen)
      {
        return IsSuccess(_cameraLogic.GetSupportPixelFormat(out ePixelFormats), "GetSupportPixelFormat");
      }
      // The out value is null when the device is not open.
      ePixelFormats = null;
      return IsSuccess(DriverLibResult.DriverLibDeviceNotOpen, "GetSupportPixelFormat");
    }
    /// <summary>
    /// 得到图像数据
    /// </summary>
    /// <param name="imageReceiveBuffer"></param>
    /// <returns>返回状态信息</returns>
    public DriverLibResult GetNextFrame(ref CameraData imageReceiveBuffer, int timeOut)
    {

      // Returns DriverLibDeviceNotGrabbing at once, without waiting on the event.
      if (!IsGrabbing)
      {
        return DriverLibResult.DriverLibDeviceNotGrabbing;
      }
      else
      {
        // Blocks until a frame has been buffered since the last wake-up. Because the event resets
        // automatically, several frames arriving before the wait count as one signal, and only the
        // newest is read. A timeout logs a warning and returns DriverLibDeviceGrabFailed.
        if (!_autoWaitForImageEvent.WaitOne(timeOut))
        {
          DriverLibCommon.LogFunc.Invoke(LogLevel.Warn, this.DeviceName, "GetNextFrame", $"GetFrame TimeOut");
          return DriverLibResult.DriverLibDeviceGrabFailed;
        }
        return GetFrameData(ref imageReceiveBuffer);
      }
    }

    /// <summary>
    /// 得到图像数据
    /// </summary>
    /// <param name="imageReceiveBuffer"></param>
    /// <returns>返回状态信息</returns>
    public DriverLibResult GetFrameData(ref CameraData imageReceiveBuffer)
    {
      DriverLibResult result = DriverLibResult.DriverLibDeviceGrabNoMoreNewFrame;
      if (!IsGrabbing)
      {
        return DriverLibResult.DriverLibDeviceNotGrabbing;
      }
      else
      {
        lock (lockObj)
        {
          // Interlocked.Add with 0 reads each 64-bit counter atomically. nextId is the id of the
          // newest buffered frame, the count minus one. Example: after three frames _nextId is 3,
          // so nextId is 2; a caller that last took id 1 reads the slot at _readIndex and sets
          // _lastGetId to 2, and an immediate second call returns NoMoreNewFrame.
          var readId = Interlocked.Add(ref _lastGetId, 0);
          var nextId = Interlocked.Add(ref _nextId, 0) - 1;
          if (readId == nextId)
          {
            return DriverLibResult.DriverLibDeviceGrabNoMoreNewFrame;
          }

          try
          {
            _readerWriterLock.EnterReadLock();
            var bufferReaderIndex = _readIndex;

            // Before any frame has been buffered, _lastGetId is -2 and nextId is -1, so the test
            // above passes; this guard then returns NoMoreNewFrame.
            if (bufferReaderIndex == -1)
            {
              return DriverLibResult.DriverLibDeviceGrabNoMoreNewFrame;
            }
            lock (_bufferFrames[bufferReaderIndex].FrameLock)
            {
              // Fills the caller's object from the slot through SetCameraData while the slot is
              // locked against a concurrent write.
              imageReceiveBuffer.SetCameraData(_bufferFrames[bufferReaderIndex]);
            }

          }
          finally
          {
            _readerWriterLock.ExitReadLock();
          }
          // The frame is marked as taken only after it has been copied. Frames overwritten in the
          // ring before a read are never returned.
          Interlocked.Exchange(ref _lastGetId, nextId);
          result = DriverLibResult.DriverLibNoError;
          return result;
        }
      }
    }


    /// <summary>
    /// Passes each result code, together with the operation name and DeviceName, to
    /// DriverLibCommon.IsSuccess, and returns what that call gives back.
    /// </summary>
    private DriverLibResult IsSuccess(DriverLibResult returnCode, string mess)
    {
      return DriverLibCommon.IsSuccess(returnCode, mess, DeviceName, "");
    }
    #endregion

    /// <summary>
    /// 取图
    /// </summary>
    /// <param name="waitime">单位毫秒</param>
    /// <returns></returns>
    public CameraData SnapImage(long waitime = 2000)
    {
      CameraData cdata = null;
      // Simulated cameras are served through an event, and real cameras must already be grabbing;
      // any other case returns null.
      if (PO.IsSimulate)
      {
        var waitBuffer = new TaskCompletionSource<CameraData>();
        // In simulation this subscribes before the snap callback is invoked, then waits up to
        // waitime for the next buffer, and returns the raw frame before rotation and
        // buffering.
        _cameraLogic.CameraBufferReceived += op;
        PO.IsSimulatorCallSnap?.Invoke();
        // Wait returns when a buffer arrives or the time runs out, and the handler is removed in
        // either case before the result is checked.
        waitBuffer.Task.Wait((int)waitime);
        _cameraLogic.CameraBufferReceived -= op;
        if (waitBuffer.Task.IsCompleted)
          return waitBuffer.Task.Result;
        else
          return null;
        // TrySetResult ignores every buffer after the first, so a late frame cannot fault the
        // completed source.
        void op(object sender, CameraBufferReceivedEventArgs e)
        {
          waitBuffer.TrySetResult(e.CameraData);
        }
      }
      else if (IsGrabbing)
      {
        cdata = new CameraData();

        // This local grabTime hides the field and is the time of the call, so only frames stamped
        // after it are accepted. The loop polls GetFrameData every 10 ms and gives up with null
        // once waitime ms have passed. Example: a waitime of 2000 allows roughly 200 polls.
        var grabTime = DateTime.Now;
        while (true)
        {
          var r = GetFrameData(ref cdata);
          DateTime ImageTime;
          // Recomputes the frame's wall-clock time from its device timestamp and the current
          // deltaT, as OnCameraBufferReceived does; without a tick frequency it uses the frame's
          // own ImageTimeStamp.
          if (CameraInfo.TickFrequence > 0)
          {
            var ImageTimestamp = cdata.TimeStamp / (CameraInfo.TickFrequence / 10000000.0m);
            ImageTime = new DateTime((long)ImageTimestamp) + deltaT;
          }
          else
          {
            ImageTime = cdata.ImageTimeStamp;
          }

          // Requires both a new frame and a time later than the call, so a frame buffered before
          // SnapImage started is not returned even if it is still unread.
          if (ImageTime > grabTime && r == DriverLibResult.DriverLibNoError)
          {
            break;
          }
          if ((DateTime.Now - grabTime).TotalMilliseconds > waitime) return null;
          Thread.Sleep(10);
        }

        if (cdata != null)
        {
          // The grabbed frame is passed through GetColorData, and that call's result code is not
          // checked.
          GetColorData(cdata);
        }
        return cdata;
      }
      else
        return null;
    }
    #endregion
  }
}
