/*
 * Carries one received power reading: index, value and ke.
 */
using System;

namespace ZalmeFen.Device.Model
{
    public class PowerDataReceiveEventArgs : EventArgs
    {
        public int index;

        public double val;

        public double ke;
    }
}
