/*
 * Simulated motion axis for running without hardware. Each move sets State.ActualPos at once from
 * Param and raises StateChanged with an empty string, and every wait or done query reports
 * completion. Soft limits are stored and returned, but no move checks them. Jogging is the one
 * background step: JogStart runs JogTask, which adds one jog step, and StopMove or JogStart(false)
 * cancel the shared token source.
 */
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Model;
using ZalmeFen.Device.Motion;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ZalmeFen.Device
{
    /// <summary>
    /// 虚拟轴类，目的是让虚拟轴也能仿真运动
    /// </summary>
    public class NullAxis : IAxis, IAxisEvent, IAxisFunc, IAxisPosition, IVelAxis
    {
        public bool IsMoveEnable { get; set; }

        public PersistenceObject AxisPO { get; set; }

        public int AxisIndex { get; }

        public string Name { get; set; }

        public IMotionController Parent { get;}

        /// <summary>
        /// This is null when AxisPO is not an AxisCardParaPO.
        /// </summary>
        public AxisCardParaPO PO => AxisPO as AxisCardParaPO;

        public AxisParam Param { get; } = new AxisParam();


		/// <summary>
		/// 状态改变事件接口
		/// </summary>
		public AxisState State { get; } = new AxisState();

		public event Action<bool> HomeDone;
        public event Action<string> StateChanged;

        /// <summary>
        /// CardIndex is not stored, and only this overload sets Parent.
        /// </summary>
        public NullAxis(int CardIndex, int AxisIndex, IMotionController parent)
        {
            this.Parent = parent;
            this.AxisIndex = AxisIndex;
            this.Param = new AxisParam();
            State = new AxisState();
        }

        public NullAxis(int AxisIndex)
        {
            this.Parent = null;
            this.AxisIndex = AxisIndex;
            this.Param = new AxisParam();
            State = new AxisState();
        }

        public MotionErrorCode AbsoluteMove()
        {
            // The position jumps straight to AbsPos, whatever it was before; after setting AbsPos
            // to 12.5, ActualPos becomes 12.5.
            State.ActualPos = Param.AbsPos;
            StateChanged?.Invoke("");
            return MotionErrorCode.NoError;
        }
        /// <summary>
        /// Starts as a live source so StopMove and JogStart(false) can cancel before any jog has
        /// started; JogStart replaces it for each new jog.
        /// </summary>
        CancellationTokenSource token = new CancellationTokenSource();
        public MotionErrorCode GetSoftMel(ref double pos)
        {
            pos = softMel;
            StateChanged?.Invoke("");
            return MotionErrorCode.NoError;
        }

        public MotionErrorCode GetSoftPel(ref double pos)
        {
            pos = softPel;
            StateChanged?.Invoke("");
            return MotionErrorCode.NoError;
        }

        public MotionErrorCode Home()
        {
            // Homing marks the axis as homed and sets the position to zero with no motion.
            State.AlreadyHome = true;
            State.ActualPos = 0;
            StateChanged?.Invoke("");
            return MotionErrorCode.NoError;
        }

        public bool IsMotionDone()
        {
            return true;
        }

        public MotionErrorCode IssueParam()
        {
            return MotionErrorCode.NoError;
        }

        Task jogTask;
        double jogStep = 0;
        double softMel = 0;
        double softPel = 0;
        private void JogTask()
        {
            
            // Adds the signed jogStep once, so JogVelocity 2 with Dir.Negative moves 10 to 8, then
            // waits 100 ms before reporting the change.
            State.ActualPos += jogStep;
            Thread.Sleep(100);
            StateChanged?.Invoke("");
        }


        public MotionErrorCode JogStart(Dir dir, bool state = true)
        {
            // false is the stop request. Cancelling the token only stops a jog task that has not
            // yet begun running.
            if (!state)
            {
                token.Cancel();
                return MotionErrorCode.NoError;
            }

            // A jog that is still running is left alone, so repeated starts do not stack steps.
            if (jogTask != null && jogTask.Status == TaskStatus.Running) return MotionErrorCode.NoError;

            // A Dir other than Negative or Positive keeps the previous jogStep.
            if (dir == Dir.Negative)
            {
                jogStep = -Param.JogVelocity;
            }
            else if (dir == Dir.Positive)
            {
                jogStep = Param.JogVelocity;
            }

		
            token = new CancellationTokenSource();
            // Each start moves the demo axis one jog step.
            jogTask = Task.Factory.StartNew(JogTask, token.Token);

			return MotionErrorCode.NoError;
        }

        public MotionErrorCode RelativeMove()
        {
            // Adds IncPos to the current position, so 5 plus an IncPos of 2 gives 7.
            State.ActualPos = State.ActualPos + Param.IncPos;
            StateChanged?.Invoke("");
            return MotionErrorCode.NoError;
        }

        public MotionErrorCode Reset()
        {
            return MotionErrorCode.NoError;
        }

        public MotionErrorCode Servo(bool servo)
        {
            State.Servo = servo;
            StateChanged?.Invoke("");
            return MotionErrorCode.NoError;
        }

        public MotionErrorCode SetSoftMel(double pos)
        {
            softMel = pos;
            StateChanged?.Invoke("");
            return MotionErrorCode.NoError;
        }

        public MotionErrorCode SetSoftPel(double pos)
        {
            softPel = pos;
            StateChanged?.Invoke("");
            return MotionErrorCode.NoError;
        }

        public MotionErrorCode StepNegative()
        {
            State.ActualPos -= Param.StepLength;
            StateChanged?.Invoke("");
            return MotionErrorCode.NoError;
        }

        public MotionErrorCode StepPositive()
        {
            State.ActualPos += Param.StepLength;
            StateChanged?.Invoke("");
            return MotionErrorCode.NoError;
        }

        public MotionErrorCode StopMove()
        {
            // Stopping sets Servo to true as well as cancelling any pending jog.
            State.Servo = true;
            token?.Cancel();
            StateChanged?.Invoke("");
            return MotionErrorCode.NoError;
        }

        public bool WaitPosition(int timeout = 10000000)
        {
            return true;
        }

        public Task<int> RelativeMoveAsync(double distance)
        {
            // Storing the distance in IncPos means a later RelativeMove repeats it. The move has
            // already finished before the returned task, which just yields 0, is created.
            Param.IncPos = distance;
            RelativeMove();
            return Task.Factory.StartNew(() => { return 0; });
        }

        public Task<int> AbsoluteMoveAsync(double destination)
        {
            // AbsPos keeps the destination, the move finishes synchronously, and the task only
            // supplies the 0 result.
            Param.AbsPos = destination;
            AbsoluteMove();
            return Task.Factory.StartNew(() => { return 0; });
        }

        public Task<MotionErrorCode> AbsoluteMoveAsync()
        {
            AbsoluteMove();
            return Task.Factory.StartNew(() => { return MotionErrorCode.NoError; });
        }

        public Task<MotionErrorCode> RelativeMoveAsync()
        {
            RelativeMove();
            return Task.Factory.StartNew(() => { return MotionErrorCode.NoError; });
        }
       
        /// <summary>
        /// Continuous moves of a velocity axis: the target is in AbsVel, the offset in IncVel.
        /// </summary>
        public MotionErrorCode ContinuousAbsMove()
        {
            // The velocity-axis absolute move uses AbsVel as the target position, and the
            // incremental one below adds IncVel.
            State.ActualPos = Param.AbsVel;
            StateChanged?.Invoke("");
            return MotionErrorCode.NoError;
        }

        public MotionErrorCode ContinuousIncMove()
        {
            State.ActualPos = State.ActualPos + Param.IncVel;
            StateChanged?.Invoke("");
            return MotionErrorCode.NoError;
        }

        public Task<MotionErrorCode> ContinuousAbsMoveAsync()
        {
            ContinuousAbsMove();
            return Task.Factory.StartNew(() => { return MotionErrorCode.NoError; });
        }

        public Task<MotionErrorCode> ContinuousIncMoveAsync()
        {
            ContinuousIncMove();
            return Task.Factory.StartNew(() => { return MotionErrorCode.NoError; });
        }

        public MotionErrorCode CancelWait()
        {
            return MotionErrorCode.NoError;
        }

        public double GetPositionImmediate()
        {
            return State.ActualPos;
        }

        public bool WaitPosition(int timeout, CancellationToken token)
        {
            return true;
        }

        public void EnableRefresh()
        {
        }

        public void DisableRefresh()
        {
        }

        public IEnumerable<IAxisPosItem> GetPosItem()
        {
            // Callers receive null, not an empty sequence.
            return null;
        }
    }
}
