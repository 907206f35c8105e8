/*
 * Declares an energy meter whose IEState entries can be enumerated or looked up by name, and which
 * raises EStateChanged with a string.
 */
namespace ZalmeFen.Device
{
    using Device.Drivers;
    using Device.Interface;
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public interface IElectricEnergyMeter : IEnumerable<IEState>, IEnumerable, IMwDevice
    {
        event Action<string> EStateChanged;

        ElectricEnergyMeterPO PO { get; }

        IEState this[string name] { get; }
    }
}
