/*
 * Event arguments carrying one boolean step status, which is passed to the constructor.
 */
using System;

namespace ZalmeFen.Device.Model
{
    public class PowerMeasureFinishEventArgs : EventArgs
    {
        public bool StepStatus;
        public PowerMeasureFinishEventArgs(bool flg)
        {
            StepStatus = flg;
        }
    }
}
