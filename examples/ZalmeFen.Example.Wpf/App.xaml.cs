using System;
using System.Linq;
using System.Windows;
using Stylet;
using ZallavoFramework.Core.Base;
using ZallavoFramework.Core.Common;
using ZallavoFramework.Core.Interfaces;
using ZalmeFen.AlarmManager;
using ZalmeFen.Device;
using ZalmeFen.Device.Drivers;
using ZalmeFen.ManagerService;

namespace ZalmeFen.Example.Wpf
{
    /// <summary>
    /// Plays the host: opens the demo devices of the shipped configuration, builds the container with
    /// the alarm module and the host's services, runs the module's init task, then shows the window.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            Stylet.Execute.Dispatcher = action => Dispatcher.Invoke(action);
            foreach (var po in ModelTypeNames.PO2BOpen) po.CreateDevice();
            // Demo mode opens every laser through the DEMO factory; the OPC unit's screen needs the
            // unit itself, so its PO gets the driver DeviceManagement found among the plug-ins.
            foreach (var po in ModelTypeNames.PO2BOpen.OfType<LaserPO>().Where(p => p.LaserType == LaserType.OPC2LaserUnit))
            {
                po.Device = DeviceManagement.GetInstance().GetDeviceFactory(@"\Laser\" + po.GetEnum(po.LaserType)).CreateDeviceFromDefault();
                po.Device.ConnectId = po;
                po.Device.Open();
            }

            var module = new AlarmModule();
            MwBootstrapper.BuildContainer(new MwModule[] { module }, new[] { typeof(App).Assembly, typeof(AlarmModule).Assembly, typeof(ParameterManager).Assembly }, builder =>
            {
                builder.Bind<IDeviceManager>().ToInstance(DeviceManagement.GetInstance());
                builder.Bind<IParameterManager>().To<ParameterManager>().InSingletonScope();
                builder.Bind<IUserManager>().To<UserManager>().InSingletonScope();
                builder.Bind<IRouter>().To<Router>().InSingletonScope();
            });
            var projectManager = new ProjectManager();
            module.PrepareForInit(projectManager, new[] { typeof(App).Assembly });
            projectManager.RunInitTasks();
            // MTBA is on in this host: the alarm screens show the MTBA tab and record over HostRecipeList.
            IoC.Get<IAlarmManager>().SelectMTBA = true;

            new MainWindow().Show();
        }
    }
}
