using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Stylet;
using ZallavoFramework.Core.Base;
using ZallavoFramework.Core.Events;
using ZallavoFramework.Core.Interfaces;
using ZalmeFen.AlarmManager;

namespace ZalmeFen.Tests.Alarm
{
    /// <summary>
    /// The test run plays the host once: the alarm module is loaded into the container and its init
    /// task run, and every test reaches the one alarm service through IoC.
    /// </summary>
    public static class AlarmHost
    {
        public static readonly List<(string Title, bool Result)> InitResults;

        public static readonly List<AlarmEvent> Notifications = new List<AlarmEvent>();

        static AlarmHost()
        {
            var module = new AlarmModule();
            MwBootstrapper.BuildContainer(new MwModule[] { module }, new[] { typeof(AlarmHost).Assembly, typeof(AlarmModule).Assembly });
            var projectManager = new ProjectManager();
            module.PrepareForInit(projectManager, new[] { typeof(AlarmHost).Assembly });
            InitResults = projectManager.RunInitTasks();
            Manager.AddNotificationAction(e => { lock (Notifications) Notifications.Add(e); });
        }

        public static IAlarmManager Manager => IoC.Get<IAlarmManager>();

        public static bool WaitFor(Func<bool> condition, int milliseconds = 5000)
        {
            for (int i = 0; i < milliseconds / 50 && !condition(); i++) Thread.Sleep(50);
            return condition();
        }
    }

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
