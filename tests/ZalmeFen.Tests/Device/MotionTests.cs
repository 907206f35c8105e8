/*
 * Exercises axes of a DormeVik card opened on a NullController with one axis named X. The tests
 * cover guarded Safe moves and jogs that depend on homing, servo state and soft limits, and
 * velocity presets that scale the ramps. They also cover ProxyAxis translating between display and
 * command coordinates through an IAxisCalib, and UCS convention conversion. OpenAxis builds a new
 * card on each call, so no test sees another test's axis state.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ZalmeFen.Device;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Motion;
using Xunit;

namespace ZalmeFen.Tests.Device
{
    public class MotionTests
    {
        /// <summary>
        /// The card record, with one axis at index 0 named X, is assigned as ConnectId before Open,
        /// and the returned axis is Axises[0]. The card type picks DEMO or PLC behaviour.
        /// </summary>
        private static IAxis OpenAxis(EnumCardType cardType = EnumCardType.DEMO)
        {
            var card = new DormeVik(new NullController());
            card.ConnectId = new AxisCardPO("Card", cardType, 0, "card", new List<AxisCardParaPO> { new AxisCardParaPO(true, 0, "X") });
            card.Open();
            return card.Axises[0];
        }

        [Fact]
        public void SafeMovesRunOnlyOnAHomedEnabledAxisInsideItsSoftLimits()
        {
            var axis = OpenAxis();
            axis.SetSoftMel(-10);
            axis.SetSoftPel(10);

            // Before SafeHome, a safe move throws, and its message names the axis, so "X" appears
            // in it.
            var notHomed = Assert.Throws<Exception>(() => axis.SafeAbsoluteMove(5));
            Assert.Contains("X", notHomed.Message);
            axis.SafeHome();
            axis.SafeAbsoluteMove(5);
            Assert.Equal(5, axis.GetPositionImmediate());
            axis.SafeRelativeMove(4);
            Assert.Equal(9, axis.GetPositionImmediate());

            // From 9, a relative move of 2 would reach 11, beyond the positive soft limit of 10,
            // so it is refused. Likewise -10.5 lies beyond -10. The move to 10.0005 is accepted,
            // so the limit check tolerates a small overshoot.
            Assert.Throws<Exception>(() => axis.SafeRelativeMove(2));
            Assert.Throws<Exception>(() => axis.SafeAbsoluteMove(-10.5));
            axis.SafeAbsoluteMove(10.0005);
            axis.Servo(false);
            // Once the servo is off, even a move to 0, well inside the limits, throws.
            Assert.Throws<Exception>(() => axis.SafeAbsoluteMove(0));
        }

        [Fact]
        public void AJogStartMovesTheDemoAxisAndAStopIsNeverRefused()
        {
            var axis = OpenAxis();
            axis.SafeHome();
            axis.Param.JogVelocity = 2;

            axis.SafeJog(Dir.Negative);
            // The jog runs on its own, so the loop polls up to 50 times at 10 ms, about half a
            // second, until the position leaves 0. The demo axis is then expected at -2 with a
            // JogVelocity of 2.
            for (int i = 0; i < 50 && axis.GetPositionImmediate() == 0; i++) Thread.Sleep(10);

            Assert.Equal(-2, axis.GetPositionImmediate());
            axis.Servo(false);
            // Stopping a jog is accepted with the servo off, while starting a new jog is refused.
            axis.SafeJog(Dir.Negative, false);
            Assert.Throws<Exception>(() => axis.SafeJog(Dir.Positive));
        }

        [Fact]
        public void VelocityPresetsScaleTheRampsExceptFastMovesOnAPlcCard()
        {
            var axis = OpenAxis();
            // Preset 100 gives acceleration and deceleration of 1000, jerk of 10000 and snap of
            // 100000. Preset 500 gives acceleration of 2500 and jerk of 25000.
            axis.SetMotionCommon(100);
            Assert.Equal((1000, 1000, 10000, 100000), (axis.Param.Accelerate, axis.Param.Decelerate, axis.Param.Jerk, axis.Param.Snap));
            axis.SetMotionCommon(500);
            Assert.Equal((2500, 25000), (axis.Param.Accelerate, axis.Param.Jerk));

            var plcAxis = OpenAxis(EnumCardType.PLC);
            plcAxis.SetMotionCommon(100);
            // On a PLC card the velocity follows the 500 preset, but acceleration stays at 1000
            // from the 100 preset, so the fast preset does not rescale the ramps.
            plcAxis.SetMotionCommon(500);
            Assert.Equal((500, 1000), (plcAxis.Param.Velocity, plcAxis.Param.Accelerate));

            // CheckVelocity rejects both 0 and 1201 on this PLC axis.
            plcAxis.Param.Velocity = 0;
            Assert.Throws<Exception>(() => plcAxis.CheckVelocity());
            plcAxis.Param.Velocity = 1201;
            Assert.Throws<Exception>(() => plcAxis.CheckVelocity());
        }

        /// <summary>
        /// A calibration that the host hands in: display = 2 * command + 1.
        /// </summary>
        private sealed class LinearCalib : IAxisCalib
        {
            public bool Init(List<string> files) => true;
            /// <summary>
            /// The two conversions are inverses: display 21 maps to command (21 - 1) / 2 = 10, and
            /// command 10 maps back to display 10 * 2 + 1 = 21.
            /// </summary>
            public bool GetCmdPosition(int axisId, double pos, out double cmdPos) { cmdPos = (pos - 1) / 2; return true; }
            public bool GetDisplayPosition(int axisId, double pos, out double displayPos) { displayPos = pos * 2 + 1; return true; }
        }

        [Fact]
        public void AProxyAxisMovesInDisplayCoordinates()
        {
            var axis = OpenAxis();
            var proxy = new ProxyAxis(axis, new LinearCalib());

            // A display target of 21 drives the real axis to command 10, while the proxy state
            // still reads back 21 in display units.
            proxy.Param.AbsPos = 21;
            proxy.AbsoluteMove();
            Assert.Equal(10, axis.GetPositionImmediate());
            Assert.Equal(21, proxy.State.ActualPos);

            // An increment of 6 display units from 21 ends at display 27, which is command (27 -
            // 1) / 2 = 13.
            proxy.Param.IncPos = 6;
            proxy.RelativeMove();
            Assert.Equal(27, proxy.State.ActualPos);

            // A display soft limit of 41 is stored on the underlying axis as command (41 - 1) / 2
            // = 20.
            proxy.SetSoftPel(41);
            double limit = 0;
            axis.GetSoftPel(ref limit);
            Assert.Equal(20, limit);
        }

        [Fact]
        public void CoordinateConventionsConvertThroughTheTable()
        {
            // The expected results come from the conversion table. For example, EWSN converted to
            // itself gives WESN, so To is not an identity when both sides are equal.
            Assert.Equal(UCS.WESN, UCS.EWSN.To(UCS.EWSN));
            Assert.Equal(UCS.NSWE, UCS.EWSN.To(UCS.SNWE));
            Assert.Equal(UCS.SNEW, UCS.EWSN.InverseTo(UCS.SNWE));
        }
    }
}
