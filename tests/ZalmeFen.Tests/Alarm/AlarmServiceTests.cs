/*
 * Raises and resolves alarm codes through the one alarm manager that TestHost builds and opens,
 * and checks the manager's state after each step. That state is the active codes in
 * UnresolvedAlarms, the message and level looked up per code, the statistics count and the
 * notifications the host collects. Handling runs in the background, so each step is checked by
 * polling with TestHost.WaitFor rather than by awaiting a result. The manager and
 * DoorProcedure.Release are static and shared by all tests, so tests release what they raise and
 * each replaces Release with its own completion source.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Stylet;
using ZalmeFen.AlarmManager;
using Xunit;
using ZalmeFen.Tests;

namespace ZalmeFen.Tests.Alarm
{
    public class AlarmServiceTests
    {
        /// <summary>
        /// One instance held by TestHost for the whole test run, so codes left active by one test
        /// are still active in the next.
        /// </summary>
        private static IAlarmManager Manager => TestHost.Manager;

        /// <summary>
        /// A code counts as active exactly while it is listed in UnresolvedAlarms.
        /// </summary>
        private static bool IsActive(long code) => Manager.UnresolvedAlarms.Contains(code);

        [Fact]
        public void TheModuleRegistersOneServiceAndItsInitTaskOpensIt()
        {
            // The host's init run reports a single entry, the alarm module, and it succeeded.
            Assert.Equal(new[] { ("Alarm module", true) }, TestHost.InitResults);
            Assert.Same(Manager, IoC.Get<IAlarmManager>());
            Assert.IsType<AlarmService>(Manager);
            // Codes of both [AlarmID] attributes of the host's procedure are bound.
            Assert.Equal(RunResult.Sucess, Manager.RunAlarm(7));
            // Code 7 is still active because its procedure waits on DoorProcedure.Release, so a
            // second run is refused.
            Assert.Equal(RunResult.AlreadyRun, Manager.RunAlarm(7));
            // Code 8 has no procedure bound to it.
            Assert.Equal(RunResult.NotBind, Manager.RunAlarm(8));
            // TrySetResult rather than SetResult, because another test may already have completed
            // or replaced this shared source.
            DoorProcedure.Release.TrySetResult(true);
            Assert.True(TestHost.WaitFor(() => !IsActive(7)));
            // AlarmInfos is keyed by alarm code.
            Assert.Equal("Emergency stop pressed", Manager.AlarmInfos[10001].AlarmMessage);
        }

        [Fact]
        public void ARaisedAlarmIsRecordedLookedUpAndNotified()
        {
            // One second back gives a margin, so a record made in the same second still falls
            // inside the "yyyy-MM-dd HH:mm:ss" window, which has no fractions.
            DateTime before = DateTime.Now.AddSeconds(-1);
            // The notification list is filled from other threads, so every read or clear of it
            // takes its lock.
            lock (TestHost.Notifications) TestHost.Notifications.Clear();

            // Waiting on the task only means the call has returned; the code may not be active
            // yet, so activation is polled next.
            Manager.HandleAlarmAsync(20001).Wait();
            Assert.True(TestHost.WaitFor(() => IsActive(20001)));

            var current = Manager.GetAllAlarmInfo().Single(a => a.AlarmID == 20001);
            Assert.Equal(("Air pressure low", "Warning"), (current.AlarmMessage, current.AlarmLevel));
            // At least one record, not exactly one, since earlier runs inside the same window also
            // count.
            Assert.True(Manager.GetQueryStatisticsCount(20001, before.ToString("yyyy-MM-dd HH:mm:ss")) >= 1);
            lock (TestHost.Notifications) Assert.Contains(TestHost.Notifications, e => e.AlarmID == 20001 && !e.IsSolved);

            Manager.HandleAlarmSolved(20001);
            Assert.True(TestHost.WaitFor(() => !IsActive(20001)));
            lock (TestHost.Notifications) Assert.Contains(TestHost.Notifications, e => e.AlarmID == 20001 && e.IsSolved);
        }

        [Fact]
        public void ARaisedAlarmIsNotQueuedTwiceWhileActive()
        {
            // Two raises in a row with no wait, then a third once the code is active, try to queue
            // the same code while it is pending and while it is active.
            Manager.HandleAlarmAsync(30001);
            Manager.HandleAlarmAsync(30001);
            Assert.True(TestHost.WaitFor(() => IsActive(30001)));
            Manager.HandleAlarmAsync(30001);
            // Gives any duplicate entry time to be added before the count below.
            System.Threading.Thread.Sleep(700);

            Assert.Equal(1, Manager.UnresolvedAlarms.Count(c => c == 30001));
            Assert.Equal(RunResult.AlreadyRun, Manager.RunAlarm(30001));
            // Release succeeds once; after the code has left the active list, a second release
            // returns Fail.
            Assert.Equal(RunResult.Sucess, Manager.ReleaseAlarm(30001));
            Assert.True(TestHost.WaitFor(() => !IsActive(30001)));
            Assert.Equal(RunResult.Fail, Manager.ReleaseAlarm(30001));
        }

        [Fact]
        public void ACustomAlarmRunsItsProcedureAndResolvesWhenItEnds()
        {
            // A fresh, uncompleted source keeps the procedure of code 1 running until the test
            // completes it.
            DoorProcedure.Release = new TaskCompletionSource<bool>();
            // HandleAlarm blocks until the procedure ends, so it runs on a task and the test can
            // watch it while it waits.
            var raised = Task.Run(() => Manager.HandleAlarm(1));

            Assert.True(TestHost.WaitFor(() => IsActive(1)));
            Assert.True(TestHost.WaitFor(() => DoorProcedure.LastAlarm?.AlarmID == 1));
            Assert.Equal("Custom alarm", DoorProcedure.LastAlarm.AlarmMessage);
            // Still unfinished after 1.5 s shows that HandleAlarm waits for the procedure, and the
            // code stays active meanwhile.
            Assert.False(raised.Wait(1500));
            Assert.True(IsActive(1));

            DoorProcedure.Release.SetResult(true);
            Assert.True(raised.Wait(5000));
            // HandleAlarm has returned by now, and by then the code is already resolved.
            Assert.False(IsActive(1));

            // A procedure that fails has its error written to the alarm log.
            DoorProcedure.Release = new TaskCompletionSource<bool>();
            // A unique message, so a match in the log can only come from this run.
            var jammed = "door jammed " + Guid.NewGuid().ToString("N");
            // The source is faulted before the alarm is raised, so the procedure fails as soon as
            // it awaits it.
            DoorProcedure.Release.SetException(new InvalidOperationException(jammed));
            Assert.True(Task.Run(() => Manager.HandleAlarm(1)).Wait(10000));
            // The alarm log is written under the base directory as Logs/<today>/Alarm.log.
            var log = Path.Combine(AppContext.BaseDirectory, "Logs", DateTime.Now.ToString("yyyy-MM-dd"), "Alarm.log");
            // FileShare.ReadWrite lets the file be read while the logger still holds it open for
            // writing.
            using (var reader = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                Assert.Contains(jammed, reader.ReadToEnd());
        }

        [Fact]
        public void ANegativeCodeIsRefusedAndNotLeftCurrent()
        {
            // The call must return within 10 s and leave -3 off the active list.
            var raised = Task.Run(() => Manager.HandleAlarm(-3));

            Assert.True(raised.Wait(10000));
            Assert.False(IsActive(-3));
        }

        [Fact]
        public void ClearAllResolvesEveryPlcAlarm()
        {
            // Two PLC codes are raised together so that one ClearAllAlarm call has to resolve
            // both.
            Manager.HandleAlarmAsync(10001);
            Manager.HandleAlarmAsync(30001);
            Assert.True(TestHost.WaitFor(() => IsActive(10001) && IsActive(30001)));

            Manager.ClearAllAlarm();

            Assert.True(TestHost.WaitFor(() => !IsActive(10001) && !IsActive(30001)));
        }

        [Fact]
        public void AnUnknownCodeRaisedWithKnownOnesStaysActiveWithAPlaceholderText()
        {
            Manager.HandleAlarmAsync(10002);
            // 19999 has no alarm info; it is raised next to a known code to show that it is not
            // dropped.
            Manager.HandleAlarmAsync(19999);
            Assert.True(TestHost.WaitFor(() => IsActive(10002) && IsActive(19999)));
            // Gives time for the unknown code to be removed if it were going to be, before
            // checking that it is still active.
            System.Threading.Thread.Sleep(700);
            Assert.True(IsActive(19999));

            // The list overload is called on the concrete AlarmService; the single-code overload
            // below goes through the interface.
            var items = ((AlarmService)Manager).ToAlarmTableItem(new List<long> { 10002, 19999 });
            Assert.Equal("Safety door open", items.Single(i => i.AlarmID == 10002).AlarmMessage);
            // StartsWith because the placeholder text continues past "Undefined AlarmID".
            Assert.StartsWith("Undefined AlarmID", items.Single(i => i.AlarmID == 19999).AlarmMessage);
            Assert.StartsWith("Undefined AlarmID", Manager.ToAlarmTableItem(19999).AlarmMessage);

            Manager.HandleAlarmSolved(10002);
            Manager.HandleAlarmSolved(19999);
            Assert.True(TestHost.WaitFor(() => !IsActive(10002) && !IsActive(19999)));
        }
    }
}
