using System;

namespace ZalmeFen.Device.Drivers
{
    /// <summary>
    /// 这个类是运动控制卡配置数据类，主要用来移动参数参数数据
    /// </summary>
    [Serializable]
    [NamePO("Card")]
    public class MovePara
    {
        /// <summary>
        /// 速度
        /// </summary>
        public double Velocity { get; set; }
        /// <summary>
        /// 加速度
        /// </summary>
        public double Accelerate { get; set; }
        /// <summary>
        /// 减速度
        /// </summary>
        public double Decelerate { get; set; }
        /// <summary>
        /// S Plus
        /// </summary>
        public double Jerk { get; set; }
        /// <summary>
        ///  增量
        /// </summary>
        public double Inc { get; set; }
    }

    [Serializable]
    public class JogPara
    {
        /// <summary>
        /// 速度
        /// </summary>
        public double Velocity { get; set; }
        /// <summary>
        /// 加速度
        /// </summary>
        public double Accelerate { get; set; }
    }
}
