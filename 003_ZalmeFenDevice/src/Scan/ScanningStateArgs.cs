/*
 * Carries the new ScanningStatus of a scan device, fixed when the argument is created.
 */
using System;

namespace ZalmeFen.Device.Scan
{
   public class ScanningStateArgs : EventArgs
    {
        public ScanningStatus DeviceState { get; }
        public ScanningStateArgs(ScanningStatus state)
        {
            this.DeviceState = state;
        }
    }
}
