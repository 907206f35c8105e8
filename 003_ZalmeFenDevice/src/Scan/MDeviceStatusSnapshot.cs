/*
 * Point-in-time status of one scan device: its connection and scanning state, two position values,
 * and lists of digital input and output pins.
 */
using System.Collections.Generic;

namespace ZalmeFen.Device.Scan
{
    public class MDeviceStatusSnapshot
    {
        public MConnectionStatus ConnectionStatus { get; set; }
        public MDocumentScanningStatus ScanningStatus { get; set; }
        public string DeviceUniqueName { get; set; }
        public uint XY2Status { get; }
        public uint GSBStatus { get; }
        public int MOTF0Position { get; set; }
        public int MOTF1Position { get; set; }
        public List<MDigitalIOPin> DigitalOutputStatus { get; set; }
        public List<MDigitalIOPin> DigitalInputStatus { get; set; }

        /// <summary>
        /// A new snapshot reads as not connected and not scanning. The pin lists stay null until
        /// assigned, and XY2Status and GSBStatus have no setter, so they stay 0.
        /// </summary>
        public MDeviceStatusSnapshot()
        {
            this.ConnectionStatus = MConnectionStatus.NotConnected;
            this.ScanningStatus = MDocumentScanningStatus.NotScanning;
        }
    }
}
