/*
 * Checks ModbusDataManager with registers that keep their slave value in a field. The manager's
 * first list holds values it reads each cycle; the second holds values whose changes it writes to
 * the slave. Interval 1 keeps cycles short. Each Register checks a new value against its range
 * before queuing it. A value out of range throws ComArgsException and raises nothing.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ZalmeFen.Device.GeneralModbus;
using Xunit;

namespace ZalmeFen.Tests.Device
{
    public class ModbusTests
    {
        /// <summary>
        /// One holding register of a slave, as a Modbus driver's value reaches it.
        /// </summary>
        public sealed class Register : AbstractModbusValue<int>
        {
            public int Slave;
            public int Reads;
            /// <summary>
            /// min and max are the range new values are checked against.
            /// </summary>
            public Register(string name, int min, int max) { Name = name; this.min = min; this.max = max; }
            /// <summary>
            /// Counts reads with Interlocked, because the manager increments the count while the
            /// test thread reads it.
            /// </summary>
            protected override bool TryRead(out int v) { Interlocked.Increment(ref Reads); v = Slave; return true; }
            protected override bool TryWrite(int v) { Slave = v; return true; }
        }

        [Fact]
        public void PolledValuesAreReadAndAChangedValueIsWritten()
        {
            var speed = new Register("Speed", 0, 100) { Slave = 7 };
            var pressure = new Register("Pressure", 0, 100) { Slave = 3 };
            var manager = new ModbusDataManager(new List<IComValue> { speed, pressure }, new List<IComValue> { speed }) { Interval = 1 };
            int updates = 0;
            ((IComValue)speed).OnUpdate += (s, e) => Interlocked.Increment(ref updates);

            manager.StartManager();
            ((IComValue<int>)speed).Value = 42;
            Thread.Sleep(300);
            manager.StopManager();

            Assert.Equal(42, speed.Slave);
            Assert.Equal(42, ((IComValue<int>)speed).Value);
            Assert.Equal(3, ((IComValue<int>)pressure).Value);
            // Pressure is only polled, and must be read more than once in 300 ms while keeping its
            // slave value 3.
            Assert.True(pressure.Reads > 1);
            Assert.True(updates >= 1);
        }

        [Fact]
        public void AChangeIsWrittenWhenNothingIsPolled()
        {
            var valve = new Register("Valve", 0, 1);
            var manager = new ModbusDataManager(new List<IComValue>(), new List<IComValue> { valve }) { Interval = 1 };
            manager.StartManager();
            // Lets the manager start before the first change, with nothing to poll.
            Thread.Sleep(100);

            ((IComValue<int>)valve).Value = 1;
            Thread.Sleep(100);
            Assert.Equal(1, valve.Slave);
            ((IComValue<int>)valve).Value = 0;
            Thread.Sleep(100);

            Assert.Equal(0, valve.Slave);
            Assert.Equal(0, ((IComValue<int>)valve).Value);
        }

        [Fact]
        public void AValueOutsideTheRangeIsRefusedAtOnce()
        {
            IComValue<int> valve = new Register("Valve", 0, 10);
            int queued = 0;
            valve.OnTrySetData += (s, e) => queued++;

            // 11 and -1 lie outside 0 to 10 and throw before anything is queued. Only the 10
            // raises OnTrySetData, so queued ends at 1.
            Assert.Throws<ComArgsException>(() => valve.Value = 11);
            Assert.Throws<ComArgsException>(() => valve.Value = -1);
            valve.Value = 10;

            Assert.Equal(1, queued);
            // No manager runs here. TrySync with a timeout of 0 returns true and leaves the value
            // at 10.
            Assert.True(valve.TrySync(0));
            Assert.Equal(10, valve.Value);
        }
    }
}
