/*
 * Checks the PersistenceObject lifecycle in demo mode. Each registered record type that has a demo
 * device opens a device whose ConnectId is the record itself, then closes it. A record without a
 * factory fails to open and leaves Device null. Clone copies a record through XML and keeps its
 * concrete type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalmeFen.Device;
using ZalmeFen.Device.Drivers;
using Xunit;

namespace ZalmeFen.Tests.Device
{
    /// <summary>
    /// The test host's appSettings set Demo to true, so every record opens through its DEMO factory.
    /// </summary>
    public class PersistenceObjectTests
    {
        // Kinds the library has no demo device for.
        private static readonly Type[] NoDemoDevice = { typeof(PowerPO), typeof(ThCalcPO), typeof(ParticalCountPO) };

        [Fact]
        public void EveryRecordKindOpensAndClosesItsDemoDeviceWhateverItsConfiguredType()
        {
            Assert.True(DeviceManagement.GetInstance().IsDemo);
            // Every type in ModelTypeNames.Types is instantiated through its parameterless
            // constructor, except the three listed kinds that have no demo device.
            foreach (var type in ModelTypeNames.Types.Except(NoDemoDevice))
            {
                var po = (PersistenceObject)Activator.CreateInstance(type);
                // A HeaterPO is given an empty Heaters list before it is opened.
                if (po is HeaterPO heater) heater.Heaters = new List<HeaterPara>();

                Assert.True(po.CreateDevice(), type.Name);
                // Assert.Same shows that the created device holds the very record that opened it
                // as its ConnectId, not a copy.
                Assert.Same(po, po.Device.ConnectId);
                Assert.True(po.CloseDevice(), type.Name);
            }
            // Real types in the records: in demo mode they still reach the DEMO factories.
            Assert.True(new LaserPO("L", LaserType.PI, "COM1").CreateDevice());
            // Records naming real hardware, a PI laser on COM1 and an Omron PLC IO unit, are still
            // expected to open while demo mode is on.
            Assert.True(new PlcIOsPO { IOType = EnumIOType.Omron }.CreateDevice());
        }

        [Fact]
        public void ARecordWhoseKindHasNoFactoryDoesNotOpen()
        {
            var po = new PowerPO();

            // With no factory for PowerPO, CreateDevice returns false and Device stays null.
            // CloseDevice then also returns false, since there is nothing to close.
            Assert.False(po.CreateDevice());
            Assert.Null(po.Device);
            Assert.False(po.CloseDevice());
        }

        [Fact]
        public void CloneCopiesARecordThroughXmlKeepingItsType()
        {
            var card = new AxisCardPO("Card", EnumCardType.DEMO, 1, "card", new List<AxisCardParaPO> { new AxisCardParaPO(true, 3, "X") });

            // Clone returns the base type, and IsType both checks that the copy is still an
            // AxisCardPO and casts it so its axis list can be read.
            var copy = Assert.IsType<AxisCardPO>(card.Clone());

            Assert.NotSame(card, copy);
            Assert.Equal("Card", copy.CategoryName);
            Assert.Equal("X", copy.ListAxisCardParaPO.Single().AxisName);
            var camera = new CameraPO("Cam", CLR_CAMERA_TYPE.DEMO, "SN", 640, 480, "cam").Clone();
            // The camera copy keeps its serial number "SN" and its pixel width of 640.
            Assert.Equal(("SN", 640), (camera.SN, camera.PixWidth));
        }
    }
}
