/*
 * Wraps an IMotionController as an IMwDevice. Controller name, device id, axes, digital I/O, open
 * state and alarm subscriptions are read straight from the controller given to the constructor,
 * while DeviceName, DeviceShowName, DeviceType and DeviceGuid are stored on this object. Open and
 * Close turn the controller's MotionErrorCode into a DriverLibResult.
 */
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Model;
using System;
using System.Collections.Generic;


namespace ZalmeFen.Device
{
  public class DormeVik : IMwDevice
  {
    public event EventHandler<DeviceStateChangedEventArgs> DeviceStateChanged;
    public event DeviceTimeoutEvent DeviceTimeoutEvent;
    public event DeviceErrorEvent DeviceErrorEvent;
    public event DeviceMessageEvent DeviceMessageEvent;

    public string ControllerName
    {
      get => _motionController.ControllerName;
    }
    public short DeviceId
    {
      get => _motionController.DeviceId;
    }
    public List<IAxis> Axises
    {
      get => _motionController.Axises;
    }
    public IDIO DIO
    {
      get => _motionController.DIO;
    }
    public string DeviceName
    {
      get;set;
    }
    public string DeviceShowName
    {
      get;set;
    }
    /// <summary>
    /// 与底层对应的设备
    /// </summary>
    private readonly IMotionController _motionController = null;
    public IMotionController Controller
    {
      get
      {
        return _motionController;
      }
    }

    public Devicetype DeviceType
    {
      get; set;
    } = Devicetype.Card;

    public Guid DeviceGuid { get;set; }

    public DeviceStatus DeviceStatus {          get;}
    public bool IsOpen => _motionController.IsOpen;
    /// <summary>
    /// Reading returns the controller's PO, but assigning writes the controller's ConnectId, so a
    /// value read back depends on how the controller relates the two.
    /// </summary>
    public PersistenceObject ConnectId
    {
      get => _motionController.PO;
      set => _motionController.ConnectId = value;
    }

    /// <summary>
    /// Null when the controller's PO is not an AxisCardPO.
    /// </summary>
    public AxisCardPO PO => ConnectId as AxisCardPO;

    /// <summary>
    /// Handlers are attached to and removed from the controller's own event, so alarms reach
    /// subscribers without passing through this object.
    /// </summary>
    event Action<long, bool> IMwDevice.DeviceAlarmStateChanged
    {
      add => _motionController.DeviceAlarmStateChanged += value;
      remove => _motionController.DeviceAlarmStateChanged -= value;
    }

    public DormeVik(IMotionController controller)
    {
      _motionController = controller;
    }

    public virtual bool InitAlarm()
    {
      return _motionController.InitAlarm();
    }

    #region Instance
    /// <summary>
    /// 设备上电初始化操作
    /// </summary>
    /// <returns>返回状态信息</returns>
    public DriverLibResult Open()
    {
      var re = _motionController.Open();
      // Every code other than NoError becomes DriverLibDeviceOpenFailed, so the specific
      // controller error is not passed on; Close maps failures the same way.
      return re == MotionErrorCode.NoError ? DriverLibResult.DriverLibNoError : DriverLibResult.DriverLibDeviceOpenFailed;
    }

    /// <summary>
    /// 关闭设备
    /// </summary>
    /// <returns>返回状态信息</returns>
    public DriverLibResult Close()
    {
      var re = _motionController.Close();
      return re == MotionErrorCode.NoError ? DriverLibResult.DriverLibNoError : DriverLibResult.DriverLibDeviceCloseFailed;
    }
    #endregion
  }
}
