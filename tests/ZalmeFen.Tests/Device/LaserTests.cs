/*
 * Checks lasers whose params and states are declared as LaserProp-marked overrides on a NullLaser.
 * CurrentParam and TemperatureState read and write a shared Registers object the way a link would
 * reach registers. Once SetCircle joins the laser to a CircleManager, a param set is written by
 * the cycle and completes its IsSetted task. A state is read in and raises OnUpdate. The last test
 * calls RemoveDifference directly on the test thread to see a refused write.
 */
using System;
using System.Linq;
using System.Threading;
using ZalmeFen.Device;
using ZalmeFen.Device.Communications;
using ZalmeFen.Device.GeneralLaser;
using ZalmeFen.Device.GeneralLaser.Interface;
using ZalmeFen.Device.NullDevice;
using Xunit;

namespace ZalmeFen.Tests.Device
{
    public class LaserTests
    {
        /// <summary>
        /// The laser's registers, as its link would reach them.
        /// </summary>
        public sealed class Registers
        {
            /// <summary>
            /// Shared by the current param and the temperature state of one laser. Temperature
            /// starts at 25 and is never changed by the tests.
            /// </summary>
            public double Current;
            public double Temperature = 25;
            public bool Refuse;
        }

        public sealed class CurrentParam : LaserParam<double>
        {
            private readonly Registers registers;
            /// <summary>
            /// Limits the current to the range 0 to 10.
            /// </summary>
            public CurrentParam(Registers r) { registers = r; MaxValue = 10; MinValue = 0; }
            public override IComHelper ComHelper { get; set; }
            public override int ReadPriority => 1;
            protected override bool TrySetValueByCmd(double v, int timeout, CancellationToken token)
            {
                // While Refuse is set, every write reports failure and the register keeps its old
                // value.
                if (registers.Refuse) return false;
                registers.Current = v;
                return true;
            }
            protected override bool TryGetValueByCmd(out double v, int timeout, CancellationToken token) { v = registers.Current; return true; }
        }

        public sealed class TemperatureState : LaserState<double>
        {
            private readonly Registers registers;
            public TemperatureState(Registers r) { registers = r; }
            public override bool CanGetValue { get; set; }
            public override int ReadPriority => 1;
            protected override bool TryGetValueByCmd(out double v, int timeout, CancellationToken token) { v = registers.Temperature; return true; }
        }

        /// <summary>
        /// The demo laser with a current parameter and a temperature state, as a driver declares them.
        /// </summary>
        public class DiodeLaser : NullLaser
        {
            public readonly Registers Registers = new Registers();
            private readonly CurrentParam current;
            private readonly TemperatureState temperature;
            public DiodeLaser() { current = new CurrentParam(Registers); temperature = new TemperatureState(Registers); }

            [LaserProp("Diode")]
            public override ILaserParam<double> Current => current;

            [LaserProp("Diode")]
            public override ILaserState<double> Temperature => temperature;
        }

        [Fact]
        public void ParamsAreWrittenAndStatesReadThroughThePollingCycle()
        {
            var laser = new DiodeLaser();
            var circle = new CircleManager { ReadSleepTime = 1, WriteSleepTime = 1 };
            laser.SetCircle(circle);
            int updates = 0;
            // Subscribed before the cycle starts, so the first read of the temperature is counted.
            laser[(FloatStateStr)"Temperature"].OnUpdate += () => Interlocked.Increment(ref updates);
            circle.StartCircle();

            var current = laser[(FloatParamStr)"Current"];
            current.Param = 4.5;
            Assert.True(current.IsSetted().Wait(2000));
            Assert.True(current.IsSetted().Result);
            // The temperature stays at 25, so exactly one update is expected. The check after
            // stopping confirms that unchanged reads raise no further update.
            Assert.True(TestHost.WaitFor(() => updates == 1));
            circle.StopCircle();

            Assert.Equal(4.5, laser.Registers.Current);
            Assert.Equal(25, laser[(FloatStateStr)"Temperature"].State);
            Assert.Equal(1, updates);
            // Only the two LaserProp members are enumerated, in declaration order.
            Assert.Equal(new[] { "Current", "Temperature" }, laser.Select(b => b.Name).ToArray());
        }

        public sealed class DualBandDiodeLaser : DiodeLaser
        {
            /// <summary>
            /// Overrides Power with a DualBandLaserPower instance, which the laser then lists among
            /// its properties.
            /// </summary>
            public override AbstractLaserPower Power { get; } = new DualBandLaserPower();
        }

        [Fact]
        public void ADualBandPowerLeavesThePollingCycleRunning()
        {
            var laser = new DualBandDiodeLaser();
            var circle = new CircleManager { ReadSleepTime = 1, WriteSleepTime = 1 };
            laser.SetCircle(circle);
            int updates = 0;
            laser[(FloatStateStr)"Temperature"].OnUpdate += () => Interlocked.Increment(ref updates);
            circle.StartCircle();
            // The cycle must still deliver a temperature update with the dual-band power in place.
            Assert.True(TestHost.WaitFor(() => updates == 1));
            circle.StopCircle();

            Assert.Contains(laser, b => b.LaserProp == laser.Power);
        }

        [Fact]
        public void ARefusedWriteCompletesAsFailedAndKeepsTheLastValue()
        {
            var laser = new DiodeLaser();
            laser.Registers.Refuse = true;
            var current = (LaserParam<double>)laser.GetParam("Current");

            current.Param = 3;
            // Called directly with no cycle running. The refused write returns false.
            Assert.False(current.RemoveDifference(-1, default));

            // The failure completes IsSetted with false, and Param falls back to the last value,
            // 0.
            Assert.False(current.IsSetted().Result);
            Assert.Equal(0, current.Param);
            // The plain diode laser has no Power param, so the lookup gives null.
            Assert.Null(laser.GetParam("Power"));
            Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => laser[(IntParamStr)"Current"]);
        }
    }
}
