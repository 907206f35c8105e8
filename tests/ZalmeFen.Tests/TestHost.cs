using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Stylet;
using ZallavoFramework.Core.Base;
using ZallavoFramework.Core.Events;
using ZallavoFramework.Core.Interfaces;
using ZalmeFen.AlarmManager;
using ZalmeFen.Device;
using ZalmeFen.Device.Drivers;
using ZalmeFen.ManagerService;

namespace ZalmeFen.Tests
{
    /// <summary>
    /// The test run plays the host once: the configured demo devices are opened, the alarm module is
    /// loaded into the container with the host's services (device list, parameter manager, user
    /// manager, router) and its init task run; every test reaches them through IoC.
    /// </summary>
    public static class TestHost
    {
        public static readonly List<(string Title, bool Result)> InitResults;

        public static readonly List<AlarmEvent> Notifications = new List<AlarmEvent>();

        static TestHost()
        {
            foreach (var po in ModelTypeNames.PO2BOpen) po.CreateDevice();
            var module = new AlarmModule();
            MwBootstrapper.BuildContainer(new MwModule[] { module }, new[] { typeof(TestHost).Assembly, typeof(AlarmModule).Assembly, typeof(ParameterManager).Assembly }, builder =>
            {
                builder.Bind<IDeviceManager>().ToInstance(DeviceManagement.GetInstance());
                builder.Bind<IParameterManager>().To<ParameterManager>().InSingletonScope();
                builder.Bind<IUserManager>().To<UserManager>().InSingletonScope();
                builder.Bind<ZallavoFramework.Core.Common.IRouter>().To<ZallavoFramework.Core.Common.Router>().InSingletonScope();
            });
            var projectManager = new ProjectManager();
            module.PrepareForInit(projectManager, new[] { typeof(TestHost).Assembly });
            InitResults = projectManager.RunInitTasks();
            Manager.AddNotificationAction(e => { lock (Notifications) Notifications.Add(e); });
        }

        public static IAlarmManager Manager => IoC.Get<IAlarmManager>();

        public static T Get<T>() => IoC.Get<T>();

        public static IDeviceList Devices => (IDeviceList)Get<IDeviceManager>();

        public static bool WaitFor(Func<bool> condition, int milliseconds = 5000)
        {
            for (int i = 0; i < milliseconds / 50 && !condition(); i++) Thread.Sleep(50);
            return condition();
        }
    }

}

namespace ZalmeFen.Tests.Alarm
{
    /// <summary>
    /// A procedure of the host for custom codes 1, 6 and 7, declared with two attributes: it ends
    /// when the test lets it.
    /// </summary>
    [AlarmID(1)]
    [AlarmID(6, 7)]
    public class DoorProcedure : AbstractAlarmAsyncProcedure
    {
        public static TaskCompletionSource<bool> Release = new TaskCompletionSource<bool>();
        public static AlarmInfo LastAlarm;

        public override async Task HandleAsync(IAlarmSend inContext = null, IAlarmResponse outContext = null)
        {
            LastAlarm = AlarmInfo;
            await Release.Task;
        }
    }
}
