using System.Threading.Tasks;

namespace ZalmeFen.Device
{
    using Drivers;

    using Msg;

    using ZalmeFen.Device.Motion;

    public interface IAxisFunc
    {
        /// <summary>
        /// Gate the caller checks before moving.
        /// </summary>
        bool IsMoveEnable { get; set; }

        /// <summary>
        /// 轴相关固定参数PO
        /// </summary>
        AxisCardParaPO PO { get; }

        /// <summary>
        /// 等待轴运动完成
        /// </summary>
        bool WaitPosition(int timeout = 10000000);

        /// <summary>
        /// Same wait, but it can be cancelled with the token.
        /// </summary>
        bool WaitPosition(int timeout, System.Threading.CancellationToken token);

        /// <summary>
        /// 轴伺服使能。
        /// </summary>
        /// <param name="servo">使能状态。</param>
        MotionErrorCode Servo(bool servo);

        /// <summary>
        /// 轴回零操作。
        /// </summary>
        MotionErrorCode Home();

        /// <summary>
        /// 轴正负方向JOG移动操作。
        /// </summary>
        MotionErrorCode JogStart(Dir dir, bool state = true);

        /// <summary>
        /// 轴方向步进移动操作。
        /// </summary>
        MotionErrorCode StepPositive();

        MotionErrorCode StepNegative();

        /// <summary>
        ///轴绝对方式移动操作。
        /// </summary>
        MotionErrorCode AbsoluteMove();

        /// <summary>
        /// 轴相对方式移动操作
        /// </summary>
        MotionErrorCode RelativeMove();

        /// <summary>
        /// 取消警告
        /// </summary>
        MotionErrorCode CancelWait();

        /// <summary>
        /// 异步轴绝对方式移动操作。
        /// </summary>
        System.Threading.Tasks.Task<MotionErrorCode> AbsoluteMoveAsync();

        /// <summary>
        /// 异步轴相对方式移动操作。
        /// </summary>
        System.Threading.Tasks.Task<MotionErrorCode> RelativeMoveAsync();

        MotionErrorCode StopMove();

        MotionErrorCode Reset();

        /// <summary>
        /// Soft limits: Pel is the positive limit and Mel the negative one; the Get forms return
        /// the value through ref.
        /// </summary>
        MotionErrorCode SetSoftPel(double pos);

        MotionErrorCode GetSoftPel(ref double pos);

        MotionErrorCode SetSoftMel(double pos);

        MotionErrorCode GetSoftMel(ref double pos);

        /// <summary>
        /// 下发参数
        /// </summary>
        MotionErrorCode IssueParam();
    }
}
