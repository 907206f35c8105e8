/*
 * Holds the motion settings of one axis, keyed by card number and axis number, with a move profile
 * and three jog profiles. ModelTypeNames lists it among SettingTypes and reads it into the lazily
 * loaded settings table.
 */
using System;

namespace ZalmeFen.Device.Drivers
{
    /// <summary>
    /// 这个类是运动控制卡配置数据类，主要用来移动参数参数数据
    /// </summary>
    [Serializable]
    public class AxisMoveParaPO : PersistenceObject
    {
        /// <summary>
        /// All four profile objects are created here, so a new instance, such as the one
        /// GetCardSettingPO makes, has no null profiles until one is assigned.
        /// </summary>
        public AxisMoveParaPO()
        {
            LowJogPara = new JogPara();
            MidJogPara = new JogPara();
            HighJogPara = new JogPara();
            MovePara = new MovePara();
        }
        public int CardNum { get; set; }

        public int AxisNum { get; set; }

        public double MaxVel { get; set; }

        public double HomeSpeed { get; set; }

        public String HomeLabel { get; set; }

        /// <summary>
        /// 回零Buffer编号
        /// </summary>
        public int HomeBufferId { get; set; }

        /// <summary>
        /// 步进长度(普通)
        /// </summary>
        public double StepDistance { get; set; }
        /// <summary>
        /// 移动模板
        /// </summary>
        public MovePara MovePara { get; set; }
        /// <summary>
        /// Jog慢速移动模板
        /// </summary>
        public JogPara LowJogPara { get; set; }
        /// <summary>
        /// Jog中速移动模板
        /// </summary>
        public JogPara MidJogPara { get; set; }
        /// <summary>
        /// Jog快速移动模板
        /// </summary>
        public JogPara HighJogPara { get; set; }

        public double AxisBand { get; set; }
    }
}
