/*
 * Declares a power supply with output items indexed by int. It offers lock and unlock, start and
 * stop transmitting, beep, a tracking work mode, and OCP and OVP switches, each returning a bool.
 */
namespace ZalmeFen.Device
{
    using Device.Drivers;
    using Device.Interface;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    public interface IPower : IEnumerable<IPowerItem>, IEnumerable, IMwDevice
    {
        PowerPO PO { get; }

        bool Lock();

        bool UnLock();

        IPowerItem this[int Index] { get; }

        bool Transmit();

        bool StopTransmit();

        bool Beep(bool onOff);

        bool SetTrack(int workMode);

        bool OCP(bool onOff);

        bool OVP(bool onOff);
    }
}
