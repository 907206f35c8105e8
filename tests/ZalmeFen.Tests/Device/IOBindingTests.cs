/*
 * Creates the demo IO device from a PlcIOsPO record and checks one bound output, DO3. Its Status
 * goes to Idle when its signal is set true and back to UnConnected when the signal is cleared. The
 * device also sorts its signals into Input and Output groups, and only outputs can be set.
 */
using System.Collections.Generic;
using System.Linq;
using ZalmeFen.Device;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Model;
using Xunit;

namespace ZalmeFen.Tests.Device
{
    public class IOBindingTests
    {
        [Fact]
        public void ABoundIOShowsIdleWhileItsSignalIsOn()
        {
            var po = new PlcIOsPO { IOType = EnumIOType.DEMO };
            Assert.True(po.CreateDevice());
            var io = (IDIO)po.Device;
            var output = io.Single(b => b.Name == "DO3");
            var statuses = new List<DeviceStatus>();
            // Records only Status changes, so the list holds just the transitions the two writes
            // cause.
            output.PropertyChanged += (s, e) => { if (e.PropertyName == "Status") statuses.Add(output.Status); };

            Assert.Equal(DeviceStatus.UnConnected, output.Status);
            io[(BoolStr)"DO3"].Param = true;
            io[(BoolStr)"DO3"].Param = false;

            Assert.Equal(new[] { DeviceStatus.Idle, DeviceStatus.UnConnected }, statuses);
            Assert.Equal(new[] { "Input", "Output" }, io.GetGroupNames());
            Assert.All(io.GetGroupByName("Output"), s => Assert.True(s.CanSetValue));
            Assert.All(io.GetGroupByName("Input"), s => Assert.False(s.CanSetValue));
            // DO3 exists only under a BoolStr key, so an IntStr key with the same name is not
            // found.
            Assert.Throws<KeyNotFoundException>(() => io[(IntStr)"DO3"]);
        }
    }
}
