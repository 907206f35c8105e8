using System;
using System.Linq;
using ZalmeFen.Device;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Interface;

namespace ZalmeFen.Example
{
    /// <summary>
    /// Plays the host: opens the configured devices through their POs and prints what each reports.
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            // As a host started from its own folder: the library looks up DeviceMoudles and NLog.dll there.
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            Console.WriteLine($"Demo: {DeviceManagement.GetInstance().IsDemo}");
            var pos = ModelTypeNames.PO2BOpen;
            Console.WriteLine($"{pos.Count} device(s) configured in {ModelTypeNames.GetPath(typeof(PersistenceObject)).Replace("PersistenceObject.xml", "")}");
            foreach (var po in pos)
            {
                bool opened = po.CreateDevice();
                Console.WriteLine($"- {po.CategoryName} ({po.GetType().Name}, {po.GetEnumDes(po.Type)}): {(opened ? "opened" : "not opened")}");
                if (opened) Report(po.Device);
            }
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
                        axis.Param.AbsPos = 12.5;
                        axis.AbsoluteMove();
                        Console.WriteLine($"    axis {axis.Name}: moved to {axis.GetPositionImmediate()}");
                    }
                    break;
                case MwCamera camera:
                    Console.WriteLine($"    camera grab: {camera.StartGrabbing()}, grabbing {camera.IsGrabbing}, stop: {camera.StopGrabbing()}");
                    break;
                case MwLamp lamp:
                    foreach (var para in lamp.PO.ListLightPara)
                    {
                        Console.WriteLine($"    channel {para.Channel} ({para.CategoryName}) of {lamp.ChannelNumber}: on {lamp.Turn(para.Channel, true)}, intensity {lamp.SetIntensity(para.Channel, 128)}");
                    }
                    break;
                case IDIO io:
                    foreach (var group in io.GetGroupNames())
                    {
                        Console.WriteLine($"    IO group {group}: {string.Join(", ", io.GetGroupByName(group).Select(s => s.IOName))}");
                    }
                    var output = io[new BoolStr("DO0")];
                    output.Param = true;
                    Console.WriteLine($"    output DO0 set: {output.Param}");
                    break;
                case ILaser laser:
                    Console.WriteLine($"    laser connect {laser.Connect()}, transmit {laser.Transmit()}, stop {laser.StopTransmit()}");
                    break;
            }
        }
    }
}
