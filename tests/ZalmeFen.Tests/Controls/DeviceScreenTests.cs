/*
 * Builds screen view models over the devices TestHost provides, or over a demo slit and an OPC
 * laser unit created in the test, and checks what each screen lists and the device state its
 * commands leave. The watched-value tests call LogWatchValueManager.Save twice with objects of the
 * nested WatchedRecipe and WatchedGains types. Lines are captured through the static
 * LogWatchSaveAction hook, which both tests set. Each changed member gives a line ending in
 * "Type_Member(name):old=>new". Every Save target lies in a new GUID-named folder under the temp
 * path, so no earlier run's file is reused.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using ZalmeFen.Controls.UIControl;
using ZalmeFen.Controls.UIControl.ViewModel;
using ZalmeFen.Device;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.OpcLaser;
using ZalmeFen.ManagerService;

namespace ZalmeFen.Tests.Controls
{
    /// <summary>
    /// The light, IO, slit and watched-value screens over the demo devices.
    /// </summary>
    public class DeviceScreenTests
    {
        [Fact]
        public void TheLightPageListsTheConfiguredChannelsAndSwitchesTheSelectedOne()
        {
            // Built straight over the host's device manager, which holds one configured light
            // controller.
            var vm = new LighterViewModel(TestHost.Get<IDeviceManager>());
            // One controller fits on one page, so it is the whole current page and there is no
            // next page.
            var controller = Assert.Single(vm.CurrentPageControllers);
            Assert.Same(controller, Assert.Single(vm.Controllers));
            Assert.Equal(("DemoLight", true), (controller.ControllerName, controller.IsTurnOn));
            Assert.Equal(new[] { "Ring", "Coax" }, controller.Channels.Select(c => c.Name));
            Assert.False(vm.CanNextPage);

            // With the second channel selected, TurnOn opens only that channel: Ring stays closed,
            // Coax opens.
            controller.CurrentChannel = controller.Channels[1];
            vm.TurnOn(controller);
            Assert.Equal(new[] { false, true }, controller.Channels.Select(c => c.IsOpen));
            // The intensity is typed into IntensityInput and applied by SetIntensity to the
            // selected channel only.
            controller.IntensityInput = 80;
            vm.SetIntensity(controller);
            Assert.Equal(80, controller.Channels[1].Intensity);
            vm.TurnOff(controller);
            Assert.False(controller.Channels[1].IsOpen);
        }

        [Fact]
        public void IOMaintenanceOffersOnlyGroupsThatCanBeSet()
        {
            var vm = new IOMaintainViewModel(TestHost.Get<IDeviceManager>());

            // Only the output group can be set, so it is the only tab; its 16 points are listed.
            Assert.Equal(new[] { "Output" }, vm.IoTabItems);
            Assert.Equal(16, vm.IOProp.Count());
        }

        [Fact]
        public void TheSlitPageShowsTheAngleOnlyWhenTheSlitAcceptsIt()
        {
            // The demo slit needs no hardware, so CreateDevice succeeds and the slit is already
            // open.
            var po = new SlitPO { SlitType = EnumSlitType.DEMO };
            Assert.True(po.CreateDevice());
            var vm = new SlitControllerViewModel { Slit = (ISlit)po.Device };
            Assert.True(vm.IsOpen);

            // SetDeg shows the sent 15 in CurDeg; UpdateDeg rereads the angle from the demo slit,
            // which returns 0.
            vm.Deg = 15;
            vm.SetDeg();
            Assert.Equal(15, vm.CurDeg);
            vm.UpdateDeg();
            Assert.Equal(0, vm.CurDeg);
        }

        /// <summary>
        /// Two watched members, a scalar and a list, plus an unwatched member whose change must
        /// write nothing.
        /// </summary>
        public class WatchedRecipe
        {
            [WatchValue("power")]
            public int Power { get; set; }

            [WatchValue("steps")]
            public List<int> Steps { get; set; } = new List<int>();

            public int Unwatched { get; set; }
        }

        /// <summary>
        /// An array of objects and an array of ints; Gains is null unless set.
        /// </summary>
        public class WatchedGains
        {
            [WatchValue("stages")]
            public WatchedRecipe[] Stages { get; set; } = new WatchedRecipe[0];

            [WatchValue("gains")]
            public int[] Gains { get; set; }
        }

        [Fact]
        public void AnArrayMemberIsLoggedWhenItChanges()
        {
            // A new GUID folder per run, so the log file starts out absent.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "LogValue/gains.txt");
            var saved = new List<string>();
            // Captures every line the manager saves, in order, in place of the normal save.
            LogWatchValueManager.LogWatchSaveAction = (mark, lines) => saved.AddRange(lines);

            LogWatchValueManager.Save(new WatchedGains { Gains = new[] { 1, 2 }, Stages = new[] { new WatchedRecipe { Power = 1 } } }, "B", path);
            LogWatchValueManager.Save(new WatchedGains { Gains = new[] { 1, 3 }, Stages = new[] { new WatchedRecipe { Power = 2 } } }, "B", path);

            // Int arrays are written as comma-joined values, so [1,2] to [1,3] reads "1,2=>1,3";
            // the Gains line is the last one saved.
            Assert.EndsWith("WatchedGains_Gains(gains):1,2=>1,3\n", saved.Last());
            // An array of objects is walked element by element.
            Assert.Contains(saved, line => line.EndsWith("WatchedGains_Stages_0->WatchedRecipe_Power(power):1=>2\n"));
        }

        [Fact]
        public void AnOpcUnitsLaserIsSwitchedOnFromItsPanel()
        {
            // The unit comes from its factory's defaults; its ConnectId is set to an OPC2LaserUnit
            // PO before opening.
            var unit = (ILaser)new OpcLaserUnitFactory().CreateDeviceFromDefault();
            unit.ConnectId = new LaserPO { CategoryName = "OpcUnit", LaserType = LaserType.OPC2LaserUnit };
            unit.Open();
            var vm = new OpcUnitViewModel(unit);

            vm.ConnectLaserCmd.Execute(null);
            vm.LaserOnCmd.Execute(null);

            // The laser-on state shows in the second parameter item's flag, and the on/off label
            // then offers the off text.
            Assert.True(TestHost.WaitFor(() => vm.ParamItems[1].Flag));
            Assert.Equal(LaserLabelName.LaserOffStr, vm.LaserOnOff);
            // The inner-control command sets the unit's ExtActivation parameter.
            vm.LasterInnerControlCmd.Execute(null);
            Assert.True(TestHost.WaitFor(() => ((OpcLaserUnit)unit).ExtActivation.Param));

            // A reset is sent again once the unit has cleared the first.
            var reset = ((OpcLaserUnit)unit).Reset;
            vm.ResetCmd.Execute(null);
            Assert.True(TestHost.WaitFor(() => reset.Param));
            // Clearing Param by hand plays the unit clearing the reset; a second ResetCmd must set
            // it again.
            reset.Param = false;
            Assert.True(TestHost.WaitFor(() => !reset.Param));
            vm.ResetCmd.Execute(null);
            Assert.True(TestHost.WaitFor(() => reset.Param));
            unit.Close();
        }

        [Fact]
        public void WatchedValuesAreLoggedOnlyWhenTheyChange()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "LogValue/watch.txt");
            var saved = new List<string>();
            LogWatchValueManager.LogWatchSaveAction = (mark, lines) => saved.AddRange(lines);

            LogWatchValueManager.Save(new WatchedRecipe { Power = 1, Steps = { 1, 2 } }, "A", path);
            LogWatchValueManager.Save(new WatchedRecipe { Power = 2, Steps = { 1, 2 }, Unwatched = 9 }, "A", path);

            // Three lines: the first Save writes one per watched member, the second only Power,
            // since Steps is equal and Unwatched, 0 to 9, is not watched.
            Assert.Equal(3, saved.Count);
            Assert.EndsWith("WatchedRecipe_Power(power):1=>2\n", saved[2]);
            // The line also reaches the file, and the first Save's old value is empty, so it reads
            // ":=>1,2".
            Assert.Contains("WatchedRecipe_Steps(steps):=>1,2", File.ReadAllText(path));
        }
    }
}
