/*
 * Extension calls for hardware addressed by card number, node and slot. They cover axis emergency
 * stop and position setting, and IO access by object index and subindex for raw PDO bytes, single
 * bits, bit lists and DA values. Every method returns a ushort status code.
 */
using System.Collections.Generic;

namespace ZalmeFen.Device.Delta
{
    public interface IDeltaAxisExtend
    {
        ushort EmgencyStop(ushort cardNo, ushort node, ushort slot);
        ushort EmgencyStop(IAxis axis);
        ushort SetAxisCurrentPosition(IAxis axis, double position = 0d);
    }

    public interface IDeltaIoExtend
    {
        /// <summary>
        /// ioType defaults to 1 in each read overload, and the bytes come back through the out
        /// buffer.
        /// </summary>
        ushort ReadPdoBytes(ushort cardNo, ushort node, ushort slot, ushort index, ushort subIndex, ushort byteSize, out byte[] buffer, ushort ioType = 1);
        ushort WritePdoBytes(ushort cardNo, ushort node, ushort slot, ushort index, ushort subIndex, byte[] buffer);
        ushort ReadBit(ushort cardNo, ushort node, ushort slot, ushort index, ushort subIndex, byte bitNo, out bool value, ushort ioType = 1);
        ushort WriteBit(ushort cardNo, ushort node, ushort slot, ushort index, ushort subIndex, byte bitNo, bool value, ushort readIoType = 1);
        /// <summary>
        /// Reads or writes several bits, described by BitItem entries, in one call on the same
        /// card, node and slot.
        /// </summary>
        ushort ReadBits(ushort cardNo, ushort node, ushort slot, List<BitItem> points, ushort ioType = 1);
        ushort WriteBits(ushort cardNo, ushort node, ushort slot, List<BitItem> points, ushort readIoType = 1);
        ushort WriteDA(ushort cardNo, ushort node, ushort slot, ushort index, ushort subIndex, int rawValue, ushort byteSize = 2);
        /// <summary>
        /// byteSize defaults to 2, matching the WriteDA default width, and signed defaults to true.
        /// </summary>
        ushort ReadDA(ushort cardNo, ushort node, ushort slot, ushort index, ushort subIndex, out int rawValue, ushort byteSize = 2, bool signed = true, ushort ioType = 1);
        ushort WriteDAs(ushort cardNo, ushort node, ushort slot, List<DaItem> channels);
        ushort ReadDAs(ushort cardNo, ushort node, ushort slot, List<DaItem> channels, ushort ioType = 1);
    }
}
