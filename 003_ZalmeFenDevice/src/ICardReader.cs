/*
 * Declares a card reader device that carries CardReaderPO settings and raises ReceiveFromReader
 * with a string.
 */
namespace ZalmeFen.Device
{
    using Device.Drivers;
    using Device.Interface;
    using System;
    using System.Runtime.CompilerServices;

    public interface ICardReader : IMwDevice
    {
        event Action<string> ReceiveFromReader;

        CardReaderPO PO { get; }
    }
}
