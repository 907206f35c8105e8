namespace ZalmeFen.Device.GeneralLaser.Interface
{
    /// <summary>
    /// 激光器连接状态
    /// </summary>
    public enum LaserConnectState
    {
        /// <summary>
        /// 激光器开机
        /// </summary>
        PowerOn,
        /// <summary>
        /// 光闸使能
        /// </summary>
        ShutterEnabled,
        /// <summary>
        /// 钥匙开关
        /// </summary>
        KeySwitch,
        /// <summary>
        /// LDD供电
        /// </summary>
        LDDOn,
        /// <summary>
        /// QSW供电
        /// </summary>
        QSWOn,
        /// <summary>
        /// 光闸连锁
        /// </summary>
        ShutterInterlock,
        /// <summary>
        ///  LDD连锁
        /// </summary>
        LDDInterLock
    }
  /// <summary>
  /// Dual and DualBand have the same value 4, so Enum.ToString and switch statements cannot tell
  /// them apart. Values start at 1, so default(PowerType) is 0 and matches no member.
  /// </summary>
  public enum PowerType
    {
      /// <summary>
      /// 抽象接口
      /// </summary>
      Abstract=1,
      /// <summary>
      /// 一般接口
      /// </summary>
      Ordinary=2,
      /// <summary>
      /// PWM接口
      /// </summary>
      PWM=3,
      /// <summary>
      /// 双波长
      /// </summary>
      DualBand=4,
      /// <summary>
      /// 等价于DualBand
      /// </summary>
      Dual=DualBand
        
    }


}
