/*
 * Drives the motion screens over the DormeVik cards and the motion parameters the host's managers
 * hold, then checks axis positions and saved limits. Limits edited in the axis setting screen are
 * saved to MotionMoveParameter, set on the card as soft limits and picked up by an already open
 * MotionInitViewModel, so several views work on the same parameter instance. Axes keep their
 * positions between tests, so moves are checked relative to ActualPos rather than to fixed
 * numbers.
 */
using System.Collections.Generic;
using System.Linq;
using Stylet;
using Xunit;
using ZallavoFramework.Core.Interfaces;
using ZalmeFen.Controls.UIControl;
using ZalmeFen.Controls.UIControl.Axis;
using ZalmeFen.Controls.UIControl.ViewModel;
using ZalmeFen.Device;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Motion;
using ZalmeFen.ManagerService;

namespace ZalmeFen.Tests.Controls
{
    /// <summary>
    /// The motion screens over the demo card of the shipped configuration (axes X, Y, Z and the
    /// velocity axis V) and its shipped limits, reached through the container the way the host builds it.
    /// </summary>
    public class MotionScreenTests
    {
        /// <summary>
        /// All DormeVik cards the host's device manager holds; a new list is fetched on each read.
        /// </summary>
        private static List<DormeVik> Cards => TestHost.Devices.GetDevices<DormeVik>();

        /// <summary>
        /// The parameter manager's own instance; tests edit it in place, and the screens see the
        /// edits.
        /// </summary>
        private static MotionMoveParameter MoveParameter => ((IParamList)TestHost.Get<IParameterManager>()).GetParameter<MotionMoveParameter>();

        [Fact]
        public void TheManualPanelJogsTheSelectedAxisAtItsPresetSpeed()
        {
            var vm = new ManualControlViewModel(Cards);
            Assert.Equal(new[] { "X", "Y", "Z", "V" }, vm.InitModel.MotionList.Select(m => m.itemName));
            Assert.Equal(new[] { "X", "Y", "Z", "V" }, vm.MotionParams.Select(p => p.AxisName));

            var motion = vm.InitModel;
            // Index 2 of the list X, Y, Z, V is Z.
            motion.SelectedMotion = motion.MotionList[2];
            var axis = motion.Axis;
            // A jog velocity of 3 shows on the panel as v5, and one press moves the demo axis by
            // exactly 5.
            axis.Param.JogVelocity = 3;
            Assert.Equal(JogVelEnum.v5, motion.JogVel);
            double start = axis.State.ActualPos;

            motion.JogPDown();
            Assert.True(TestHost.WaitFor(() => axis.State.ActualPos == start + 5));
            // Releasing the button stops the jog.
            motion.JogPUp();
        }

        [Fact]
        public void TheVelocityAxisMovesContinuously()
        {
            var velocity = new ManualControlViewModel(Cards).VelModel;
            Assert.Equal("V", Assert.Single(velocity.MotionList).itemName);

            // An absolute move to 40, then an incremental move of -15, leaves the axis at 25.
            velocity.Axis.Param.AbsVel = 40;
            Assert.Equal(MotionErrorCode.NoError, velocity.Axis.ContinuousAbsMove());
            velocity.Axis.Param.IncVel = -15;
            velocity.Axis.ContinuousIncMove();

            Assert.Equal(25, velocity.Axis.State.ActualPos);
        }

        [Fact]
        public void EditedLimitsAreSavedForTheirOwnAxisAndReachTheMotionPanel()
        {
            var setting = new AxisParameterSettingViewModel(TestHost.Get<IParameterManager>(), TestHost.Get<IDeviceManager>(), TestHost.Get<IEventAggregator>());
            // Emptying the list means the Y row checked below can only come from this edit.
            MoveParameter.MoveParameterList.Clear();
            var motion = new MotionInitViewModel(Cards);
            // Index 1 is Y, the same axis the setting screen edits below.
            motion.SelectedMotion = motion.MotionList[1];
            var y = setting.AxisListModel.Single(a => a.AxisName == "Y");

            y.MinPosition = -20;
            y.MaxPosition = 250;

            // The open panel takes the new maximum without being rebuilt; the value arrives
            // asynchronously, so it is polled.
            Assert.True(TestHost.WaitFor(() => motion.AxisMoveParam.MaxPosition == 250));
            // A new instance read from storage proves the edit was saved, under axis 1 of card 0.
            var saved = new MotionMoveParameter();
            saved.Read();
            Assert.Equal(250, saved.MoveParameterList.Single(p => p.AxisNum == 1 && p.CardNum == 0).MaxPosition);
            double pel = 0;
            ((IAxisFunc)Cards[0].Axises[1]).GetSoftPel(ref pel);
            Assert.Equal(250, pel);
            // The furthest relative move is the limit minus the current position.
            Assert.Equal(250 - motion.Axis.State.ActualPos, motion.MaxRelativePos);

            // A row of no listed axis is saved and sets no limits on a card.
            setting.AxisListModel.Add(new ZalmeFen.Device.Model.AxisMoveParamItem { AxisNum = 9, MaxPosition = 40 });
            // A row for axis 9, which no card has, is still written and read back.
            setting.WriteToParameter();
            saved.Read();
            Assert.Equal(40, saved.MoveParameterList.Single(p => p.AxisNum == 9).MaxPosition);
        }

        [Fact]
        public void TheStatePanelBoundsStepsByTheLimitsAndMovesToATaughtPosition()
        {
            var positions = ((IParamList)TestHost.Get<IParameterManager>()).GetParameter<MotionPositionParameter>();

            var vm = new AxisStateViewModel(TestHost.Get<IDeviceManager>()) { MotionPositionParameter = positions };
            // One state entry for each of the four axes.
            Assert.Equal(4, vm.AxisStateList.Count);
            vm.SelectedAxis = vm.AxisStateList[0];
            var axis = vm.Axis;
            // Stepping on X is bounded by the shipped limits 100 and -10, relative to the current
            // position.
            Assert.Equal(100 - axis.State.ActualPos, vm.SelectedAxis.MaxStepping);
            Assert.Equal(-10 - axis.State.ActualPos, vm.SelectedAxis.MinStepping);

            // A single taught position; TrigPos moves the axis to 30 at velocity 10.
            var load = Assert.Single(vm.AxisPosItemList);
            load.TrigPos();
            Assert.Equal((30, 10), (axis.State.ActualPos, axis.Param.AbsVel));
            // Editing the item's Position writes through to the parameter's position list.
            load.Position = 40;
            Assert.Equal(40, positions.PositionList[0].Position);
        }
    }
}
