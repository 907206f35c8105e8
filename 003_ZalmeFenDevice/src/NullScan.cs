using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Motion;
using ZalmeFen.Device.Scan;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ZalmeFen.Device
{
    public class NullScan : IMwScan
    {
        private ScanCardPO po;

        /// <summary>
        /// These events are raised when the driver software detects that a device has been added to or removed from the gateway
        /// </summary>
        public event EventHandler DeviceListChanged;

        /// <summary>
        /// This event is raised when communications with the gateway is interrupted
        /// </summary>
        public event EventHandler ScanDeviceGatewayFailed;

        /// <summary>
        /// This event is raised when the status of one of the connected devices changes state
        /// </summary>
        public event EventHandler DeviceStatusChanged;

        public bool Close()
        {
            return true;
        }
        /// <summary>
        /// An empty enumerator, so a foreach over this object yields nothing.
        /// </summary>
        public IEnumerator<IMwScanItem> GetEnumerator()
        {
            return Enumerable.Empty<IMwScanItem>().GetEnumerator();
        }

        public bool Initalize()
        {
            return true;
        }

        public bool RescanDevices()
        {
            return true;
        }

        /// <summary>
        /// The record is stored only; nothing reads it.
        /// </summary>
        public void SetPO(ScanCardPO PO)
        {
            po = PO;
        }


        /// <summary>
        /// The same empty enumerator for non-generic enumeration.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

    }
}
