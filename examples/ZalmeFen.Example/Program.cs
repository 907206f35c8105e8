/*
 * Checks that every argument parses as a long, then opens every configured device, prints what it
 * reports and closes it. Next it builds the container with the alarm module, runs the module's
 * init tasks and raises each code. It polls until every code shows a trigger time or about five
 * seconds pass, then prints the current alarms and the history rows.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using Stylet;
using ZallavoFramework.Core.Base;
using ZallavoFramework.Core.Interfaces;
using ZalmeFen.AlarmManager;
using ZalmeFen.Device;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Interface;

namespace ZalmeFen.Example
{
    /// <summary>
    /// Plays the host: opens the configured devices through their POs and prints what each reports,
    /// then loads the alarm module, raises the alarm codes given on the command line and prints the
    /// current alarms and the recorded history.
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            // No arguments, or any argument that is not a number such as "10001 x", prints the
            // usage and exits before any device is touched.
            if (args.Length == 0 || !args.All(a => long.TryParse(a, out _)))
            {
                Console.WriteLine("usage: ZalmeFen.Example <alarm code> [<alarm code> ...]   (for example 10001 10002)");
                return;
            }
            // As a host started from its own folder: the library looks up DeviceMoudles and NLog.dll there.
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            OpenDevices();
            // Parsing cannot fail here, since the check above accepted every argument.
            RaiseAlarms(args.Select(long.Parse).ToList());
        }

        private static void RaiseAlarms(System.Collections.Generic.List<long> codes)
        {
            var module = new AlarmModule();
            // The container must exist before RaiseAlarms resolves the manager through IoC.
            MwBootstrapper.BuildContainer(new MwModule[] { module }, new[] { typeof(Program).Assembly, typeof(AlarmModule).Assembly });
            var projectManager = new ProjectManager();
            // The alarm procedures are looked up in the host's own assemblies.
            module.PrepareForInit(projectManager, new[] { typeof(Program).Assembly });
            // RunInitTasks yields a title and a success flag per task.
            foreach (var (title, result) in projectManager.RunInitTasks())
            {
                Console.WriteLine($"{title}: {(result ? "done" : "failed")}");
            }

            var alarms = IoC.Get<IAlarmManager>();
            foreach (var code in codes)
            {
                // The call is not awaited; the polling loop below waits for the alarms instead.
                alarms.HandleAlarmAsync(code);
            }
            // The service makes a code current first and writes its history row (its time) a moment later.
            for (int i = 0; i < 50 && !codes.All(c => alarms.GetAllAlarmInfo().Any(a => a.AlarmID == c && a.TriggerTime != default)); i++) Thread.Sleep(100);

            // The loop above gives up after 50 tries of 100 ms, so alarms may print here without a
            // trigger time.
            Console.WriteLine("Current alarms:");
            foreach (var alarm in alarms.GetAllAlarmInfo())
            {
                Console.WriteLine($"  {alarm.AlarmID} {alarm.AlarmLevel} {alarm.AlarmMessage} ({alarm.TriggerTime:yyyy-MM-dd HH:mm:ss})");
            }
            Console.WriteLine($"History ({alarms.GetQueryRecordCount("")} records, newest first):");
            // The clause passed in sorts by TriggerTime descending, matching the "newest first"
            // header.
            foreach (var record in alarms.QueryResolvedAlarms(" order by record.TriggerTime desc", 1, 10))
            {
                Console.WriteLine($"  {record.TriggerTime:yyyy-MM-dd HH:mm:ss} {record.AlarmID} {record.AlarmMessage}");
            }
        }

        private static void OpenDevices()
        {
            Console.WriteLine($"Demo: {DeviceManagement.GetInstance().IsDemo}");
            var pos = ModelTypeNames.PO2BOpen;
            // The file name is removed from the path, leaving the configuration folder.
            Console.WriteLine($"{pos.Count} device(s) configured in {ModelTypeNames.GetPath(typeof(PersistenceObject)).Replace("PersistenceObject.xml", "")}");
            foreach (var po in pos)
            {
                // CreateDevice reports whether the device opened; only opened devices are reported
                // on.
                bool opened = po.CreateDevice();
                Console.WriteLine($"- {po.CategoryName} ({po.GetType().Name}, {po.GetEnumDes(po.Type)}): {(opened ? "opened" : "not opened")}");
                if (opened) Report(po.Device);
            }
            // Every PO that holds a device is closed, including one whose open failed after the
            // device object was made.
            foreach (var po in pos.Where(p => p.Device != null))
            {
                Console.WriteLine($"- {po.CategoryName}: {(po.CloseDevice() ? "closed" : "close failed")}");
            }
        }

        private static void Report(IMwDevice device)
        {
            Console.WriteLine($"    {device.GetType().Name}: {device.DeviceType}, open {device.IsOpen}");
            switch (device)
            {
                case DormeVik card:
                    foreach (var axis in card.Axises)
                    {
                        // Every axis is sent to absolute 12.5 through its Param before
                        // AbsoluteMove.
                        axis.Param.AbsPos = 12.5;
                        axis.AbsoluteMove();
                        Console.WriteLine($"    axis {axis.Name}: moved to {axis.GetPositionImmediate()}");
                    }
                    break;
                case MwCamera camera:
                    // The interpolations run left to right, so IsGrabbing shows the state between
                    // start and stop.
                    Console.WriteLine($"    camera grab: {camera.StartGrabbing()}, grabbing {camera.IsGrabbing}, stop: {camera.StopGrabbing()}");
                    break;
                case MwLamp lamp:
                    foreach (var para in lamp.PO.ListLightPara)
                    {
                        // Each channel is switched on, then set to intensity 128, in that order.
                        Console.WriteLine($"    channel {para.Channel} ({para.CategoryName}) of {lamp.ChannelNumber}: on {lamp.Turn(para.Channel, true)}, intensity {lamp.SetIntensity(para.Channel, 128)}");
                    }
                    break;
                case IDIO io:
                    foreach (var group in io.GetGroupNames())
                    {
                        Console.WriteLine($"    IO group {group}: {string.Join(", ", io.GetGroupByName(group).Select(s => s.IOName))}");
                    }
                    // DO0 is looked up by name; the set value is read back from the same signal.
                    var output = io[new BoolStr("DO0")];
                    output.Param = true;
                    Console.WriteLine($"    output DO0 set: {output.Param}");
                    break;
                // The first matching case wins, so a device that is both IDIO and ILaser is
                // reported as IO only.
                case ILaser laser:
                    Console.WriteLine($"    laser connect {laser.Connect()}, transmit {laser.Transmit()}, stop {laser.StopTransmit()}");
                    break;
            }
        }
    }
}
