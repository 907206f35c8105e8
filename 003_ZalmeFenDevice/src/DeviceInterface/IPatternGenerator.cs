/*
 * Two pattern generator contracts: IPatternGenerator drives one unit, and IPatternGeneratorMulti
 * mirrors the same calls with a leading id that chooses the unit. Both select patterns by index,
 * read and set three-channel voltages, read current and recipe names, step patterns forward or
 * back, and report heartbeat text through HeartState.
 */
using ZalmeFen.Device.Communications;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Model;
using System;
using System.Collections.Concurrent;
using System.Xml.Serialization;

namespace ZalmeFen.Device.DeviceInterface
{
    public interface IPatternGenerator : Interface.IMwDevice
    {
        bool SelectedPattern(int index);

        /// <summary>
        /// The three voltages come back through out parameters, which leaves the bool return for
        /// the call's outcome.
        /// </summary>
        bool ReadVoltage(int index, out double RVol, out double GVol, out double BVol);

        bool ReadCurrent(int index, out double currentValue);

        bool SetVoltage(int index, double RVol, double GVol, double BVol);

        bool ReadRecipeName(int index, out string recipeName);

        PatternGeneratorPO PO { get; }

        bool Status { get; }

        bool Switch(bool flag);

        bool NextPattern();

        bool PreviousPattern();

        event Action<string> HeartState;
    }
    public interface IPatternGeneratorMulti
    {
        bool SelectedPattern(int id, int index);

        bool ReadVoltage(int id, int index, out double RVol, out double GVol, out double BVol);

        bool ReadCurrent(int id, int index, out double currentValue);

        bool SetVoltage(int id, int index, double RVol, double GVol, double BVol);

        bool ReadRecipeName(int id, int index, out string recipeName);

        PatternGeneratorPO PO { get; }

        bool Status { get; }

        bool Switch(int id, bool flag);

        bool NextPattern(int id);

        bool PreviousPattern(int id);

        event Action<string> HeartState;
    }
}
