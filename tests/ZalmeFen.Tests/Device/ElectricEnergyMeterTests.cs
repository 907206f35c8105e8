/*
 * Declares a minimal meter driver whose two states read values from delegates, then checks how
 * AbstractSerialMeter polls them once opened. It checks that EStateChanged is raised when a value
 * changes and that states can be found by name through the indexer and by enumeration. The meter's
 * communicator is null and its status is fixed at Connected, so no link is opened.
 */
using System;
using System.Linq;
using System.Threading;
using ZalmeFen.Device;
using ZalmeFen.Device.Communications;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.ElectricEnergyMeter;
using ZalmeFen.Device.Model;
using Xunit;

namespace ZalmeFen.Tests.Device
{
    public class ElectricEnergyMeterTests
    {
        /// <summary>
        /// A reading of the meter, as its driver reads it from the link.
        /// </summary>
        public sealed class Reading : EState<double>
        {
            private readonly Func<double> source;
            public Reading(string name, Func<double> source) { Name = name; this.source = source; }
            /// <summary>
            /// Each read succeeds and stores what the delegate returns at that moment.
            /// </summary>
            public override bool Read(CancellationToken token) { Value = source(); return true; }
        }

        /// <summary>
        /// A serial meter with two readings, as a driver declares them.
        /// </summary>
        public sealed class Meter : AbstractSerialMeter
        {
            /// <summary>
            /// A public field, so the test can change the voltage while the meter polls.
            /// </summary>
            public double Volts = 230;
            /// <summary>
            /// Init is called last, after both states have been assigned.
            /// </summary>
            public Meter() { Voltage = new Reading("Voltage", () => Volts); Energy = new Reading("Energy", () => 12.5); Init(); }
            public IEState<double> Voltage { get; }
            public IEState<double> Energy { get; }
            public override ElectricEnergyMeterPO PO => ConnectId as ElectricEnergyMeterPO;
            public override DeviceStatus DeviceStatus => DeviceStatus.Connected;
            public override event EventHandler<DeviceStateChangedEventArgs> DeviceStateChanged;
            public override event Action<long, bool> DeviceAlarmStateChanged;
            protected override ICommunicationBase CreateComunicator() => null;
        }

        [Fact]
        public void StatesArePolledByNameAndChangesReported()
        {
            var meter = new Meter();
            int changes = 0;
            meter.EStateChanged += name => Interlocked.Increment(ref changes);

            meter.Open();
            // Waits up to 100 × 20 ms = 2 s for the first reading of each state.
            for (int i = 0; i < 100 && changes < 2; i++) Thread.Sleep(20);
            meter.Close();

            // Exactly two changes, one per state from its initial value to its first reading;
            // later polls read the same values.
            Assert.Equal(2, changes);
            Assert.Equal(230.0, meter["Voltage"].Value);
            Assert.Equal(new[] { "Voltage", "Energy" }, meter.Cast<EState>().Select(s => s.Name));
            // A name with no state gives null.
            Assert.Null(meter["Frequency"]);
            Assert.True(((IEState<double>)meter["Energy"]).GetValue(out double energy));
            Assert.Equal(12.5, energy);

            // Opened again while the closed loop still sleeps, it keeps polling.
            meter.Open();
            // The new voltage shows only if polling resumed after the second Open.
            meter.Volts = 231;
            Assert.True(TestHost.WaitFor(() => (double)meter["Voltage"].Value == 231));
            meter.Close();
        }
    }
}
