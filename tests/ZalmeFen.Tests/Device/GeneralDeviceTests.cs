/*
 * Checks general devices built on NullGeneralDevice. Driver handles marked with DeviceHandle
 * become entries keyed by a name cast to a typed key such as FloatStr or CommandStr. They can be
 * reached raw through IDeviceExtend or as polled params through IDeviceParamExtend. Params act as
 * ICircleCallback objects. Once SetCircle joins a device to a CircleManager, values are read in by
 * ReadIfChanged, and a set or command is carried out by the cycle; its IsSetted task completes
 * when that is done.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ZalmeFen.Device;
using ZalmeFen.Device.NullDevice;
using Xunit;

namespace ZalmeFen.Tests.Device
{
    public class GeneralDeviceTests
    {
        /// <summary>
        /// A driver's handle, as a general device's driver would provide it: it keeps the value.
        /// </summary>
        public sealed class FloatHandle : IFloatDeviceHandle
        {
            /// <summary>
            /// Stored is the driver-side value, and Writes counts SetValue calls.
            /// </summary>
            public double Stored;
            public int Writes;
            public double GetMaximum() => 100;
            public double GetMinimum() => 0;
            public double GetValue(int timeout = -1, CancellationToken token = default) => Stored;
            public void SetValue(double value, int timeout = -1, CancellationToken token = default) { Stored = value; Writes++; }
            public bool TryGetValue(out double value, int timeout = -1, CancellationToken token = default) { value = Stored; return true; }
            public bool TrySetValue(double value, int timeout = -1, CancellationToken token = default) { SetValue(value); return true; }
            public void Dispose() { }
        }

        /// <summary>
        /// The demo general device with two handles marked for the framework.
        /// </summary>
        public sealed class OvenDevice : NullGeneralDevice
        {
            /// <summary>
            /// Static, so every OvenDevice instance shares these two handles and their Stored
            /// values. The tests run one after another because of the assembly attribute.
            /// </summary>
            public static readonly FloatHandle TemperatureHandle = new FloatHandle();
            public static readonly FloatHandle SetPointHandle = new FloatHandle();

            [DeviceHandle(ReadPriority = 1)]
            public IFloatDeviceHandle Temperature => TemperatureHandle;

            /// <summary>
            /// ReadPriority 2 is the value the SetPoint param reports to the polling cycle.
            /// </summary>
            [DeviceHandle(ReadPriority = 2, IsLockGet = false)]
            public IFloatDeviceHandle SetPoint => SetPointHandle;
        }

        [Fact]
        public void HandlesAndParamsAreReachedByTypedKeys()
        {
            var oven = new OvenDevice();
            IDeviceExtend handles = oven;
            IDeviceParamExtend paramList = oven;

            // Goes straight to the handle, so the value is stored at once without any cycle.
            handles[(FloatStr)"Temperature"].SetValue(21.5);
            Assert.Equal(21.5, OvenDevice.TemperatureHandle.Stored);
            Assert.True(handles.ContainsKey((FloatStr)"SetPoint"));
            // The key type is part of the lookup: the same name under IntStr is not found.
            Assert.False(handles.ContainsKey((IntStr)"SetPoint"));
            // Enumerating the device yields handle names in declaration order.
            Assert.Equal(new[] { "Temperature", "SetPoint" }, ((IEnumerable<string>)oven).ToArray());
            Assert.Equal(2, ((IEnumerable<IBaseHandle>)oven).Count());

            var changed = new List<string>();
            oven.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            var temperature = (ICircleCallback)paramList[(FloatStr)"Temperature"];
            // The first read finds 21.5, which differs from the param's value, and reports a
            // change. The second finds no difference. PropertyChanged fires once, named after the
            // param.
            Assert.True(temperature.ReadIfChanged());
            Assert.False(temperature.ReadIfChanged());
            Assert.Equal(21.5, paramList[(FloatStr)"Temperature"].Value);
            Assert.Equal(new[] { "Temperature" }, changed);
            // A plain string key reaches the same param.
            Assert.Equal(2, ((ICircleCallback)paramList["SetPoint"]).ReadPriority);
        }

        [Fact]
        public void AParamWriteGoesThroughThePollingCycle()
        {
            var oven = new OvenDevice();
            var circle = new CircleManager { ReadSleepTime = 1, WriteSleepTime = 1 };
            oven.SetCircle(circle);
            circle.StartCircle();

            var setPoint = ((IDeviceParamExtend)oven)[(FloatStr)"SetPoint"];
            // Setting Value does not write the handle directly. The write is done by the running
            // cycle, and IsSetted completes after it.
            setPoint.Value = 80;
            var done = ((ICircleCallback)setPoint).IsSetted();
            // Bounded to 2 seconds, so a write that never happens fails the test instead of
            // hanging it.
            Assert.True(done.Wait(2000));
            circle.StopCircle();

            Assert.True(done.Result);
            Assert.Equal(80, OvenDevice.SetPointHandle.Stored);
            Assert.Equal(80, setPoint.Value);
        }

        /// <summary>
        /// A driver's command handle: the device runs once the command is sent.
        /// </summary>
        public sealed class StartHandle : ICommandDeviceHandle
        {
            public bool Running;
            /// <summary>
            /// Execute marks the pump running, and IsExecuteing reports that flag back.
            /// </summary>
            public bool Execute(int timeout = -1, CancellationToken token = default) { Running = true; return true; }
            public bool IsExecuteing(int timeout = -1, CancellationToken token = default) => Running;
            public void Dispose() { }
        }

        public sealed class PumpDevice : NullGeneralDevice
        {
            public readonly StartHandle StartCommand = new StartHandle();

            [DeviceHandle]
            public ICommandDeviceHandle Start => StartCommand;
        }

        [Fact]
        public void ACommandReachesAnIdleDevice()
        {
            var pump = new PumpDevice();
            var circle = new CircleManager { ReadSleepTime = 1, WriteSleepTime = 1 };
            pump.SetCircle(circle);
            circle.StartCircle();

            var start = ((IDeviceParamExtend)pump)[(CommandStr)"Start"];
            // Execute on the param returns true at once. The handle's Execute runs when the cycle
            // processes the command, which the IsSetted task waits for.
            Assert.True(start.Execute());
            var done = ((ICircleCallback)start).IsSetted();
            Assert.True(done.Wait(2000));
            circle.StopCircle();

            Assert.True(done.Result);
            Assert.True(pump.StartCommand.Running);
            Assert.True(start.IsExecuteing);
        }

        [Fact]
        public void AnUnknownKeyIsNotFound()
        {
            var oven = new OvenDevice();
            // An unknown name throws KeyNotFoundException from both the handle view and the param
            // view.
            Assert.Throws<KeyNotFoundException>(() => ((IDeviceExtend)oven)[(BoolStr)"Door"]);
            Assert.Throws<KeyNotFoundException>(() => ((IDeviceParamExtend)oven)[(FloatStr)"Door"]);
            // A NullGeneralParam has no params to enumerate.
            Assert.Empty((IEnumerable<IBaseParam>)new NullGeneralParam());
        }
    }
}
