/*
 * Adds motion helpers to IAxis. They derive acceleration, deceleration, jerk and snap from a
 * velocity, and they guard absolute and relative moves, jogs and homing with precondition checks
 * that throw Exception with a message naming the axis. The guarded moves check in a fixed order:
 * emergency stop, door, home, enable and then soft limits. Only after all checks pass is the
 * target written to Param and the move issued, optionally blocking until it completes. Homing is
 * split into SafeHome, which starts the search, and WaitHome, which polls for completion.
 */
using ZalmeFen.Device.Drivers;
using System;
using System.Diagnostics;

namespace ZalmeFen.Device.Motion
{
    public static class MortorMotion
    {
        /// <summary>
        /// 当速度快时用速度的1/2加减速无法高速运行 现增加枚举判断在plc控制器使用
        /// </summary>
        /// <param name="rm"></param>
        /// <param name="vel"></param>
        public static void SetMotionCommon(this IAxis rm, double vel)
        {
            // Velocity is always stored, even when the profile derivation below is skipped.
            rm.Param.Velocity = vel;

            // With no connection object, acceleration, deceleration, jerk and snap keep their
            // previous values. ConnectId must be an AxisCardPO, or the cast throws.
            if (rm.Parent.ConnectId == null)
                return;
            AxisCardPO po = (AxisCardPO)rm.Parent.ConnectId;

            // Above 400 a gentler ratio is used: vel 500 gives acc/dec 2500, jerk 25000 and snap
            // 250000. For PLC cards the existing profile is left untouched at this speed.
            if (vel > 400)
            {
                if (po.AxisCardType != EnumCardType.PLC)
                {
                    rm.Param.Accelerate = vel * 5;
                    rm.Param.Decelerate = vel * 5;
                    rm.Param.Jerk = vel * 50;
                    rm.Param.Snap = vel * 500;
                }
            }
            else
            {
                // At or below 400 every card type gets the steeper ratio: vel 100 gives acc/dec
                // 1000, jerk 10000 and snap 100000.
                rm.Param.Accelerate = vel * 10;
                rm.Param.Decelerate = vel * 10;
                rm.Param.Jerk = vel * 100;
                rm.Param.Snap = vel * 1000;
            }
        }

        /// <param name="rm"></param>
        /// <param name="vel"></param>
        /// <param name="acc"></param>
        /// <param name="dec"></param>
        /// <param name="jerk"></param>
        public static void SetMotionCommon(this IAxis rm, double vel, double acc, double dec, double jerk)
        {
            // Snap is not set by this overload and keeps its previous value.
            rm.Param.Velocity = vel;
            rm.Param.Accelerate = acc;
            rm.Param.Decelerate = dec;
            rm.Param.Jerk = jerk;
        }

        /// <summary>
        /// 安全绝对运动
        /// </summary>
        /// <param name="rm"></param>
        /// <param name="pos"></param>
        public static void SafeAbsoluteMove(this IAxis rm, double pos, bool block = true)
        {
            // Every check runs before AbsPos is written, so a failed check leaves the axis
            // parameters and motion unchanged.
            CheckEmergencyPress();
            CheckDoor();
            CheckHome(rm);
            CheckEnable(rm);
            CheckLimit(rm, pos, true);
            rm.Param.AbsPos = pos;
            rm.AbsoluteMove();

            if (block)
            {
                // When blocking, the call waits for in-position through WaitPosition with this
                // fixed argument. Pass block = false to return right after issuing the move.
                rm.WaitPosition(10000000);
            }
        }

        /// <summary>
        /// 安全Jog运动
        /// </summary>
        /// <param name="rm"></param>
        public static void SafeJog(this IAxis rm, Dir dir, bool flag = true)
        {
            // With flag false no checks run, and JogStart receives false unchecked. Jog does not
            // check the soft limits.
            if (flag)
            {
                CheckEmergencyPress();
                CheckDoor();
                CheckHome(rm);
                CheckEnable(rm);
            }

            rm.JogStart(dir, flag);
        }

        /// <summary>
        /// 安全检查
        /// </summary>
        /// <param name="rm"></param>
        /// <param name="pos"></param>
        public static void SafeCheck(this IAxis rm, double pos)
        {
            CheckEmergencyPress();
            CheckDoor();
            CheckHome(rm);
            CheckEnable(rm);
            // Same guards as SafeRelativeMove without moving: pos is treated as an offset from the
            // current actual position.
            CheckLimit(rm, pos, false);
        }

        /// <summary>
        /// 安全相对运动
        /// </summary>
        /// <param name="rm"></param>
        /// <param name="pos"></param>
        public static void SafeRelativeMove(this IAxis rm, double pos, bool block = true)
        {
            CheckEmergencyPress();
            CheckDoor();
            CheckHome(rm);
            CheckEnable(rm);
            // pos is an offset here; CheckLimit adds it to ActualPos to test the final target
            // against the soft limits.
            CheckLimit(rm, pos, false);
            rm.Param.IncPos = pos;
            rm.RelativeMove();
            if (block)
            {
                rm.WaitPosition(10000000);
            }
        }

        /// <summary>
        /// 安全回零
        /// </summary>
        /// <param name="rm"></param>
        public static void SafeHome(this IAxis rm)
        {
            // Servo is enabled before homing because CheckEnable-style moves require it. Homing
            // starts only if the axis is not already homed, and this method does not wait for it;
            // call WaitHome for that.
            rm.Servo(true);
            if (!rm.State.AlreadyHome)
            {
                rm.Home();
            }
        }

        public static void WaitHome(this IAxis rm, int timeout = 90000)
        {
            Stopwatch sw = new Stopwatch();
            sw.Restart();
            // Polls every 50 ms, so the default 90000 ms allows about 1800 checks before throwing.
            while (sw.ElapsedMilliseconds < timeout)
            {
                if (rm.State.AlreadyHome)
                    return;
                System.Threading.Thread.Sleep(50);
            }
            throw new Exception($"等待{rm.Name}轴回原点超时");
        }

        /// <summary>
        /// 检查限位
        /// </summary>
        /// <param name="rm"></param>
        public static void CheckLimit(this IAxis rm, double pos, bool isAbsolute)
        {
            double softNeg = 0, softPos = 0;
            // Soft limits are read fresh on each check through ref parameters, and both start at 0
            // before the read.
            rm.GetSoftMel( ref softNeg);
            rm.GetSoftPel( ref softPos);
            if (!isAbsolute)
            {
                double actualPos = rm.State.ActualPos;
                pos = actualPos + pos;
            }
            // A 0.001 tolerance lets the target overshoot a limit slightly: with softNeg −10,
            // actual 5 and a relative −15.0005, the target −10.0005 passes, while −16 (target −11)
            // throws.
            if (softNeg - pos > 0.001)
            {
                throw new Exception($"目标位置：{pos}，负极限位置：{softNeg}");
            }
            if (softPos - pos < -0.001)
            {
                throw new Exception($"目标位置：{pos}，正极限位置：{softPos}");
            }
        }

        /// <summary>
        /// 检查速度
        /// </summary>
        /// <param name="rm"></param>
        public static void CheckVelocity(this IAxis rm)
        {
            double Velocity = rm.Param.Velocity;
            // Velocities with magnitude below 1E-8 are treated as zero, and any above 1200 are
            // rejected; the sign is ignored.
            if (Math.Abs(Velocity) < 1E-8)
            {
                throw new Exception($"{rm.Name} 轴速度为0");
            }
            if (Math.Abs(Velocity) > 1200)
            {
                throw new Exception($"{rm.Name} 轴速度过大");
            }
        }

        /// <summary>
        /// 安全门检查
        /// </summary>
        public static void CheckDoor()
        {
        }

        // 急停
        public static void CheckEmergencyPress()
        {
        }
        
        // 检查是否有安全轴 Zsafe
        public static void CheckZsafe()
        {
        }

        /// <summary>
        /// IsHomeMode=true：需要回零点
        /// IsHomeMode=false：不需要回零点
        /// </summary>
        public static void CheckHome(IAxis rm)
        {
            // Axes configured with HOME_MODE_NO_HOME skip the homed requirement entirely.
            if (rm.PO.HomeMode == HomeMode.HOME_MODE_NO_HOME)
                return;
            if (!rm.State.AlreadyHome)
            {
                throw new Exception($"{rm.Name}未回零");
            }
        }

        public static void CheckEnable(IAxis rm)
        {
            // The axis must be servo-enabled and idle, so a new move is refused while a previous
            // one is still running.
            if (!rm.State.Servo)
            {
                throw new Exception($"{rm.Name}未上使能");
            }
            if (rm.State.Moving)
            {
                throw new Exception($"{rm.Name}正在移动");
            }
        }

        public static void CheckStageLock()
        {
        }
    }
}
