// Stand-in for an OPC laser unit (a device; the unit and its OPC server are not rebuilt): the
// project's laser framework over an in-memory link that keeps the unit's switches. Its factory is
// the driver DeviceManagement finds for a LaserPO of type OPC2LaserUnit.
using System.Collections.Concurrent;
using System.ComponentModel.Composition;
using System.Threading;
using ZalmeFen.Device.Communications;
using ZalmeFen.Device.GeneralLaser;
using ZalmeFen.Device.GeneralLaser.Interface;
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Model;
using ZalmeFen.Device.NullDevice;

namespace ZalmeFen.Device.OpcLaser
{
    [Export(typeof(IDeviceFactory))]
    public class OpcLaserUnitFactory : IDeviceFactory
    {
        public string DeviceType => @"\Laser\OPC2LaserUnit";

        public IMwDevice CreateDeviceFromDefault() => new OpcLaserUnit();
    }

    /// <summary>
    /// One switch of the unit, read and written over the link.
    /// </summary>
    public class OpcSwitch : LaserParam<bool>
    {
        private readonly ConcurrentDictionary<string, bool> link;
        private readonly string name;

        public OpcSwitch(ConcurrentDictionary<string, bool> link, string name)
        {
            this.link = link;
            this.name = name;
        }

        public override IComHelper ComHelper { get; set; }

        public override int ReadPriority => 1;

        protected override bool TrySetValueByCmd(bool v, int timeout, CancellationToken token)
        {
            link[name] = v;
            return true;
        }

        protected override bool TryGetValueByCmd(out bool v, int timeout, CancellationToken token)
        {
            v = link.GetOrAdd(name, false);
            return true;
        }
    }

    /// <summary>
    /// The unit's switches are polled and written by its own cycle while it is open; emission
    /// switches LaserOn.
    /// </summary>
    public class OpcLaserUnit : NullLaser, ILaser
    {
        private readonly ConcurrentDictionary<string, bool> link = new ConcurrentDictionary<string, bool>();
        private readonly CircleManager circle = new CircleManager { ReadSleepTime = 10, WriteSleepTime = 10 };

        public OpcLaserUnit()
        {
            ExtActivation = new OpcSwitch(link, nameof(ExtActivation));
            LaserOn = new OpcSwitch(link, nameof(LaserOn));
            RequestLaser = new OpcSwitch(link, nameof(RequestLaser));
            Reset = new OpcSwitch(link, nameof(Reset));
            PStart = new OpcSwitch(link, nameof(PStart));
            DeviceStatus = DeviceStatus.UnConnected;
        }

        [LaserProp("OPC")]
        public ILaserParam<bool> ExtActivation { get; }

        [LaserProp("OPC")]
        public ILaserParam<bool> LaserOn { get; }

        [LaserProp("OPC")]
        public ILaserParam<bool> RequestLaser { get; }

        [LaserProp("OPC")]
        public ILaserParam<bool> Reset { get; }

        [LaserProp("OPC")]
        public ILaserParam<bool> PStart { get; }

        public new DriverLibResult Open()
        {
            SetCircle(circle);
            circle.StartCircle();
            IsOpen = true;
            return DriverLibResult.DriverLibNoError;
        }

        public new DriverLibResult Close()
        {
            circle.StopCircle();
            IsOpen = false;
            return DriverLibResult.DriverLibNoError;
        }

        public override bool Connect()
        {
            DeviceStatus = DeviceStatus.Connected;
            return true;
        }

        public override bool DisConnect()
        {
            DeviceStatus = DeviceStatus.UnConnected;
            return true;
        }

        public new bool Transmit()
        {
            LaserOn.Param = true;
            return true;
        }

        public new bool StopTransmit()
        {
            LaserOn.Param = false;
            return true;
        }
    }
}
