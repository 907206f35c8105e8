/*
 * Builds the view models the window's tabs bind to, reading devices and parameters from the
 * container, so the window can only be created after the host has built it. Property initializers
 * run before the constructor body, so every IoC lookup and device query, including the camera
 * wrappers, happens when the window is constructed. The constructor then fills in values that
 * depend on those objects and binds the window to itself.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Stylet;
using ZallavoFramework.Core.Interfaces;
using ZalmeFen.AlarmManager;
using ZalmeFen.Controls.UIControl;
using ZalmeFen.Controls.UIControl.Axis;
using ZalmeFen.Controls.UIControl.ViewModel;
using ZalmeFen.Device;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.GeneralLaser.Interface;
using ZalmeFen.ManagerService;

namespace ZalmeFen.Example.Wpf
{
    /// <summary>
    /// One tab per screen, each over the demo devices the host opened.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Resolved again from the container on each access.
        /// </summary>
        private static IDeviceList Devices => (IDeviceList)IoC.Get<IDeviceManager>();

        private static IParamList Params => (IParamList)IoC.Get<IParameterManager>();

        /// <summary>
        /// The host hands the screens what they read from outside: taught positions, the IO group
        /// of the axis page and whether there is a velocity axis.
        /// </summary>
        public MainWindow()
        {
            // Both view models share one parameter object.
            Axes.MotionPositionParameter = AxisState.MotionPositionParameter = Params.GetParameter<MotionPositionParameter>();
            Axes.IOGroupName = "Output";
            // Manual is already built here, because property initializers run before the
            // constructor body.
            Manual.IsShowVelAxis = Manual.VelModel.MotionList.Count > 0;
            // These values are set before DataContext, so the first binding pass already sees
            // them.
            InitializeComponent();
            DataContext = this;
        }

        public object Alarms { get; } = IoC.Get<AlarmViewModel>();

        public AxisControlViewModel Axes { get; } = IoC.Get<AxisControlViewModel>();

        public ManualControlViewModel Manual { get; } = new ManualControlViewModel(Devices.GetDevices<DormeVik>());

        public AxisStateViewModel AxisState { get; } = IoC.Get<AxisStateViewModel>();

        public object AxisSettings { get; } = IoC.Get<AxisParameterSettingViewModel>();

        public object IO { get; } = IoC.Get<IOMaintainViewModel>();

        /// <summary>
        /// Null when no laser device is open.
        /// </summary>
        public ILaser Laser { get; } = Devices.GetDevices<ILaser>().FirstOrDefault();

        public object Lights { get; } = IoC.Get<LighterViewModel>();

        public object Opc { get; } = new OpcViewModel(IoC.Get<IDeviceManager>());

        public object Slit { get; } = OpenSlit();

        public object Logs { get; } = new LogViewModel();

        public object Recipes { get; } = new RecipeService(IoC.Get<IParameterManager>());

        public List<HardwareDevice> Cameras { get; } = Devices.GetDevices<MwCamera>().Select(camera =>
        {
            // With no motion card, all three axes stay null; with one, it needs at least three
            // axes for the indexing below.
            var axes = Devices.GetDevices<DormeVik>().FirstOrDefault()?.Axises;
            var lamp = Devices.GetDevices<MwLamp>().FirstOrDefault();
            var device = new HardwareDevice { GroupName = camera.DeviceName, AxisX = axes?[0], AxisY = axes?[1], AxisZ = axes?[2], Camera = new MwCameraExtend(camera, camera.DeviceName, camera.PO?.ID) };
            // Every camera gets the light channels of the first lamp, one MwLight per light
            // parameter.
            if (lamp != null) foreach (var para in lamp.PO.ListLightPara) device.Lights.Add(new MwLight(para.CategoryName, lamp, para.Channel));
            device.UpdateDevice();
            return device;
        }).ToList();

        private static SlitControllerViewModel OpenSlit()
        {
            // The slit is not taken from the configuration; the window creates its own demo slit,
            // and Slit is null if the device is not an ISlit.
            var po = new SlitPO { CategoryName = "DemoSlit", SlitType = EnumSlitType.DEMO };
            po.CreateDevice();
            return new SlitControllerViewModel { Slit = po.Device as ISlit };
        }
    }
}
