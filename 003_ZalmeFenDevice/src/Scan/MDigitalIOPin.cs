/*
 * Fixed description of one digital I/O pin: its category, name, number and boolean state, all set
 * once by the constructor.
 */
using System;

namespace ZalmeFen.Device.Scan
{
    public class MDigitalIOPin
    {
        public MDigitalIOPin(string category, string pinName, int pinNumber, Boolean pinValue)
        {
            this.Category = category;
            this.PinName = pinName;
            this.PinNumber = pinNumber;
            this.PinValue = pinValue;
        }

        public Boolean PinValue { get; }
        public string Category { get; }
        public string PinName { get; }
        public int PinNumber { get; }

    }
}
