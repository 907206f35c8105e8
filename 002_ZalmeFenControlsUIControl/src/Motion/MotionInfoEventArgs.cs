/*
 * Carries a snapshot of one motor's status as event data: axis name, absolute position,
 * servo-enabled, homed, negative and positive limit, and moving. Values come in through the
 * constructor or the setters. Each property is a plain wrapper over a protected field and raises
 * no change notification. A subclass can read or change the fields directly. The class also holds
 * a static Action shared by the whole process rather than by any one instance.
 */
using System;

namespace ZalmeFen.Controls.UIControl.Motion
{
    /// <summary>
    /// 电机信息类型
    /// </summary>
    public class MotionInfoEventArgs : EventArgs
    {
        /// <summary>
        /// 参数更新通知事件
        /// </summary>
        public static Action UpdateParamsNotifyAction;

        /// <summary>
        /// 电机名称
        /// </summary>
        protected string _axis = "";

        /// <summary>
        /// 电机位置
        /// </summary>
        protected double _pos = 0;

        /// <summary>
        /// 是否负极限
        /// </summary>
        protected bool _isNegLimit = false;

        /// <summary>
        /// 是否正限位
        /// </summary>
        protected bool _isPosLimit = false;

        /// <summary>
        /// 电机是否使能
        /// </summary>
        protected bool _isServo = false;

        /// <summary>
        /// 电机是否回零完毕
        /// </summary>
        protected bool _isHome = false;

        /// <summary>
        /// 电机是否正在正在运动
        /// </summary>
        protected bool _isMoving = false;

        /// <summary>
        /// 构造函数
        /// </summary>
        public MotionInfoEventArgs(string axis = "", double pos = 0, bool isServo = false, bool isHome = false, bool isNegLmt = false, bool isPosLmt = false, bool isMoving = false)
        {
            _axis = axis;
            _pos = pos;
            _isNegLimit = isNegLmt;
            _isPosLimit = isPosLmt;
            _isServo = isServo;
            _isHome = isHome;
            _isMoving = isMoving;
        }

        /// <summary>
        /// 轴名称
        /// </summary>
        public string Axis
        {
            // Holds whatever was passed in, including null. The empty-string default applies only
            // when the argument is omitted.
            get { return _axis; }
            set { _axis = value; }
        }

        /// <summary>
        /// 绝对位置
        /// </summary>
        public double AbsolutionPosition
        {
            get { return _pos; }
            set { _pos = value; }
        }

        /// <summary>
        /// 负限位
        /// </summary>
        public bool IsNegativeLimit
        {
            get { return _isNegLimit; }
            set { _isNegLimit = value; }
        }

        /// <summary>
        /// 正限位
        /// </summary>
        public bool IsPositiveLimit
        {
            get { return _isPosLimit; }
            set { _isPosLimit = value; }
        }

        /// <summary>
        ///是否使能
        /// </summary>
        public bool  IsServoOn
        {
            get { return _isServo; }
            set { _isServo = value; }
        }

        /// <summary>
        ///是否回零完毕
        /// </summary>
        public bool  IsHome
        {
            get { return _isHome; }
            set { _isHome = value; }
        }

        /// <summary>
        ///是否正在运动
        /// </summary>
        public bool isMoving
        {
            get { return _isMoving; }
            set { _isMoving = value; }
        }
    }
}
