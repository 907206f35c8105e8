/*
 * Wraps an existing IAxis so that it works in calibrated positions. Positions a caller passes in
 * are turned into the wrapped axis's units with IAxisCalib.GetCmdPosition, and positions read back
 * are turned into caller units with GetDisplayPosition, both keyed by the axis index. Commands,
 * events and non-position values go straight through. The nested CalibAxisState and CalibAxisParam
 * stand in for State and Param as live views that query the wrapped axis on each read, so the
 * proxy keeps no copy of position or parameter data.
 */
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalmeFen.Device.Motion
{
    public class ProxyAxis : IAxis
    {
        private IAxisCalib axisCalib;
        private IAxis axis;
        private CalibAxisState axisState;
        private AxisParam axisParam;

        /// <summary>
        /// The fields must be set before the two views are built, because each view captures the
        /// values passed to it here and never sees later changes.
        /// </summary>
        public ProxyAxis(IAxis axis_, IAxisCalib calib_)
        {
            this.axis = axis_;
            this.axisCalib = calib_;

            axisState = new CalibAxisState(axis, axisCalib);
            axisParam = new CalibAxisParam(axis, axisCalib);
        }

        /// <summary>
        /// Returns the same CalibAxisState on every call; its getters read the wrapped axis each
        /// time, so two reads in a row can differ.
        /// </summary>
        public AxisState State
        {
            get { return axisState; }
        }

        /// <summary>
        /// Typed as AxisParam but holds a CalibAxisParam, so writes through it land on the wrapped
        /// axis's Param rather than in fields of this object.
        /// </summary>
        public AxisParam Param
        {
            get { return axisParam; }
        }

        public MotionErrorCode SetSoftMel(double pos)
        {
            double temp;
            // Only the out value of the conversion is used; the limit is then set on the wrapped
            // axis in that axis's own units.
            axisCalib.GetCmdPosition(this.AxisIndex, pos, out temp);
            return axis.SetSoftMel(temp);
        }

        public MotionErrorCode SetSoftPel(double pos)
        {
            double temp;
            axisCalib.GetCmdPosition(this.AxisIndex, pos, out temp);
            return axis.SetSoftPel(temp);
        }

        public MotionErrorCode GetSoftMel(ref double pos)
        {
            // temp starts at 0.0, so it has a value for the conversion even if the wrapped call
            // leaves it unchanged. The conversion runs whatever the wrapped call returns, and the
            // caller receives that call's result code.
            double temp = 0.0;
            var result = axis.GetSoftMel(ref temp);
            double temp2;
            axisCalib.GetDisplayPosition(this.AxisIndex, temp, out temp2);
            pos = temp2;
            return result;
        }

        public MotionErrorCode GetSoftPel(ref double pos)
        {
            double temp = 0.0;
            var result = axis.GetSoftPel(ref temp);
            double temp2;
            axisCalib.GetDisplayPosition(this.AxisIndex, temp, out temp2);
            pos = temp2;
            return result;
        }

        /// <summary>
        /// No position is passed here. The only route this proxy offers for a converted target is
        /// Param.AbsPos, whose setter writes into the wrapped axis's Param before this call.
        /// </summary>
        public MotionErrorCode AbsoluteMove()
        {
            return axis.AbsoluteMove();
        }

        public Task<MotionErrorCode> AbsoluteMoveAsync()
        {
            return axis.AbsoluteMoveAsync();
        }

        /// <summary>
        /// As with AbsoluteMove, the increment reaches the wrapped axis only through Param.IncPos,
        /// which is converted relative to the current actual position.
        /// </summary>
        public MotionErrorCode RelativeMove()
        {
            return axis.RelativeMove();
        }

        public Task<MotionErrorCode> RelativeMoveAsync()
        {
            return axis.RelativeMoveAsync();
        }

        /// <summary>
        /// StepLength passes through Param without conversion, so the step size is in the wrapped
        /// axis's units, unlike the positions.
        /// </summary>
        public MotionErrorCode StepNegative()
        {
            return axis.StepNegative();
        }

        public MotionErrorCode StepPositive()
        {
            return axis.StepPositive();
        }

        public PersistenceObject AxisPO
        {
            get
            {
                return axis.AxisPO;
            }
            set
            {
                axis.AxisPO = value;
            }
        }

        public int AxisIndex
        {
            get
            {
                return axis.AxisIndex;
            }
        }

        public string Name
        {
            get
            {
                return (axis).Name;
            }
        }

        public IMotionController Parent
        {
            get
            {
                return (axis).Parent;
            }
        }

        /// <summary>
        /// Handlers are attached to the wrapped axis itself. Removing a handler through the proxy
        /// works because the same delegate is passed on.
        /// </summary>
        public event Action<bool> HomeDone
        {
            add
            {
                (axis).HomeDone += value;
            }
            remove
            {
                (axis).HomeDone -= value;
            }
        }
        public event Action<string> StateChanged
        {
            add
            {
                (axis).StateChanged += value;
            }
            remove
            {
                (axis).StateChanged -= value;
            }
        }

        public MotionErrorCode CancelWait()
        {
            return axis.CancelWait();
        }

        public MotionErrorCode Reset()
        {
            return axis.Reset();
        }

        public MotionErrorCode Servo(bool servo)
        {
            return axis.Servo(servo);
        }

        public MotionErrorCode Home()
        {
            return axis.Home();
        }

        public bool IsMotionDone()
        {
            return axis.IsMotionDone();
        }

        public MotionErrorCode JogStart(Dir dir, bool state = true)
        {
            return (axis).JogStart(dir, state);
        }

        public MotionErrorCode StopMove()
        {
            return axis.StopMove();
        }

        public MotionErrorCode IssueParam()
        {
            return (axis).IssueParam();
        }

        /// <summary>
        /// The timeout is handed on unchanged; its unit is whatever the wrapped axis uses.
        /// </summary>
        public bool WaitPosition(int timeout = 10000000)
        {
            return (axis).WaitPosition(timeout);
        }

        /// <summary>
        /// Reads the wrapped axis's immediate position and converts it to caller units, the same
        /// conversion that State.ActualPos applies.
        /// </summary>
        public double GetPositionImmediate()
        {
            double temp;
            axisCalib.GetDisplayPosition(axis.AxisIndex, axis.GetPositionImmediate(), out temp);
            return temp;
        }

        public bool WaitPosition(int timeout, System.Threading.CancellationToken token)
        {
            return (axis).WaitPosition(timeout, token);
        }

        /// <summary>
        /// The as cast gives null when the persistence object is missing or of another type, so
        /// callers must check the result before using it.
        /// </summary>
        public AxisCardParaPO PO
        {
            get { return this.AxisPO as AxisCardParaPO; }
        }

        public void EnableRefresh()
        {
            axis.EnableRefresh();
        }

        public void DisableRefresh()
        {
            axis.DisableRefresh();
        }

        public IEnumerable<IAxisPosItem> GetPosItem()
        {
            return (axis).GetPosItem();
        }

        /// <summary>
        /// 设置轴使能标识
        /// </summary>
        public bool IsMoveEnable
        {
            // The flag is stored on the wrapped axis, so every holder of that axis shares it, not
            // just this proxy.
            get { return axis.IsMoveEnable; }
            set { axis.IsMoveEnable = value; }
        }

        /// <summary>
        /// Read-only live view of the wrapped axis's state. Only ActualPos and RefPos are
        /// converted; the other members are passed through in the wrapped axis's units. Only
        /// getters are overridden, so a write through this object lands in AxisState's own storage
        /// and is not seen by the overridden reads. Inpos has no override and returns this object's
        /// own stored value.
        /// </summary>
        internal class CalibAxisState : AxisState
        {
            public CalibAxisState(IAxis axis_, IAxisCalib calib_)
            {
                this.axis = axis_;
                this.axisCalib = calib_;
            }

            private IAxisCalib axisCalib;
            private IAxis axis;

            /// <summary>
            /// Each read queries the wrapped state and converts the value, with no caching, so
            /// every poll costs one conversion.
            /// </summary>
            public override double ActualPos
            {
                get
                {
                    double temp;
                    axisCalib.GetDisplayPosition(axis.AxisIndex, axis.State.ActualPos, out temp);
                    return temp;
                }
            }

            public override double RefPos
            {
                get
                {
                    double temp;
                    axisCalib.GetDisplayPosition(axis.AxisIndex, axis.State.RefPos, out temp);
                    return temp;
                }
            }
            public override double ActualTrq
            {
                get { return axis.State.ActualTrq; }
            }
            /// <summary>
            /// Velocity and torque are not calibrated; they stay in the wrapped axis's units even
            /// though the positions are converted.
            /// </summary>
            public override double ActualVel
            {
                get { return axis.State.ActualVel; }
            }
            public override bool ALM
            {
                get { return axis.State.ALM; }
            }
            public override bool AlreadyHome
            {
                get { return axis.State.AlreadyHome; }
            }
            public override bool CanMove
            {
                get { return axis.State.CanMove; }
            }
            public override bool EMG
            {
                get { return axis.State.EMG; }
            }
            public override long ErrCode
            {
                get { return axis.State.ErrCode; }
            }
            public override bool Homing
            {
                get { return axis.State.Homing; }
            }
            public override bool MEL
            {
                get { return axis.State.MEL; }
            }
            public override bool Moving
            {
                get { return axis.State.Moving; }
            }
            public override bool ORG
            {
                get { return axis.State.ORG; }
            }
            public override bool PEL
            {
                get { return axis.State.PEL; }
            }
            public override double RefTrq
            {
                get { return axis.State.RefTrq; }
            }
            public override double RefVel
            {
                get { return axis.State.RefVel; }
            }
            public override bool Servo
            {
                get { return axis.State.Servo; }
            }
            public override bool ServoFault
            {
                get { return axis.State.ServoFault; }
            }
        }
        /// <summary>
        /// Param view that converts only AbsPos and IncPos; every other setting is read and written
        /// on the wrapped axis's Param unchanged. The base fields are bypassed, so on this object
        /// PropertyChanged fires only for AbsPos and IncPos.
        /// </summary>
        internal class CalibAxisParam : AxisParam
        {
            private IAxisCalib axisCalib;
            private IAxis axis;

            public CalibAxisParam(IAxis axis_, IAxisCalib calib_)
            {
                this.axis = axis_;
                this.axisCalib = calib_;
            }

            /// <summary>
            /// Converts on both read and write. Reading right after a write returns the round trip
            /// through the calibration, which equals the written value only when the two
            /// conversions invert each other exactly.
            /// </summary>
            public override double AbsPos
            {
                get
                {
                    double temp;
                    axisCalib.GetDisplayPosition(axis.AxisIndex, axis.Param.AbsPos, out temp);
                    return temp;
                }
                set
                {
                    double temp;
                    axisCalib.GetCmdPosition(axis.AxisIndex, value, out temp);
                    axis.Param.AbsPos = temp;
                    // Raised on this object after the wrapped Param is updated, so a bound view
                    // re-reads the converted value.
                    RaisePropertyChanged("AbsPos");
                }
            }
            /// <summary>
            /// An increment is converted as the difference between two converted points anchored at
            /// the current actual position, so a non-linear calibration gives the right distance
            /// from where the axis is now. Example with display = 2 × cmd + 5 and actual position
            /// 10: a stored increment of 3 reads as display(13) − display(10) = 31 − 25 = 6.
            /// </summary>
            public override double IncPos
            {
                get
                {
                    double temp;
                    axisCalib.GetDisplayPosition(axis.AxisIndex, axis.State.ActualPos + axis.Param.IncPos, out temp);
                    double temp2;
                    axisCalib.GetDisplayPosition(axis.AxisIndex, axis.State.ActualPos, out temp2);
                    return temp - temp2;
                }
                // Inverse of the getter, using the same anchor. With actual position 10 the
                // display anchor is 25, and writing 6 stores cmd(31) − cmd(25) = 13 − 10 = 3. The
                // anchor is read at write time, so the stored increment matches only a move that
                // starts from that position.
                set
                {
                    double temp;
                    axisCalib.GetDisplayPosition(axis.AxisIndex, axis.State.ActualPos, out temp);
                    double temp2;
                    axisCalib.GetCmdPosition(axis.AxisIndex, value + temp, out temp2);
                    double temp3;
                    axisCalib.GetCmdPosition(axis.AxisIndex, temp, out temp3);
                    axis.Param.IncPos = temp2 - temp3;
                    RaisePropertyChanged("IncPos");
                }
            }
            /// <summary>
            /// These settings pass through unconverted and raise no PropertyChanged here; to see
            /// them change, listen on the wrapped axis's Param.
            /// </summary>
            public override double AbsVel
            {
                get { return axis.Param.AbsVel; }
                set { axis.Param.AbsVel = value; }
            }
            public override double Accelerate
            {
                get { return axis.Param.Accelerate; }
                set { axis.Param.Accelerate = value; }
            }
            public override double Decelerate
            {
                get { return axis.Param.Decelerate; }
                set { axis.Param.Decelerate = value; }
            }
            public override double HomePos
            {
                get { return axis.Param.HomePos; }
                set { axis.Param.HomePos = value; }
            }
            public override double IncVel
            {
                get { return axis.Param.IncVel; }
                set { axis.Param.IncVel = value; }
            }
            public override double Jerk
            {
                get { return axis.Param.Jerk; }
                set { axis.Param.Jerk = value; }
            }
            public override double JogAccDec
            {
                get { return axis.Param.JogAccDec; }
                set { axis.Param.JogAccDec = value; }
            }
            public override double JogVelocity
            {
                get { return axis.Param.JogVelocity; }
                set { axis.Param.JogVelocity = value; }
            }
            public override double Snap
            {
                get { return axis.Param.Snap; }
                set { axis.Param.Snap = value; }
            }
            public override double StepLength
            {
                get { return axis.Param.StepLength; }
                set { axis.Param.StepLength = value; }
            }
            public override double Velocity
            {
                get { return axis.Param.Velocity; }
                set { axis.Param.Velocity = value; }
            }
        }
    }
}
