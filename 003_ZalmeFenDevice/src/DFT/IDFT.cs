/*
 * DFT device contract that exposes each parameter as a typed IDFTParam<T> whose GetParam and
 * SetParam return bool, plus error reset, raw command and stop calls.
 */
using ZalmeFen.Device.Interface;
using System;

namespace ZalmeFen.Device.DFT
{
    public interface IDFT : IMwDevice
    {
        IDFTParam<int> DeltaX { get; }
        IDFTParam<EgdaEnum> Egda { get; }
        IDFTParam<int> Efix { get; }
        IDFTParam<int> Efit { get; }
        IDFTParam<int> XOrg { get; }
        IDFTParam<double> Vsr { get; }
        IDFTParam<double> Vsf { get; }
        IDFTParam<AfdirEnum> AFDIR { get; }
        IDFTParam<string> Act { get; }
        IDFTParam<double> PiMax { get; }
        IDFTParam<double> PiMin { get; }
        IDFTParam<double> Pic { get; }
        IDFTParam<double> SetOut { get; }
        IDFTParam<ZEnum> Z { get; }
        IDFTParam<int> X { get; }
        IDFTParam<string> Err { get; }
        IDFTParam<int> DeltCG { get; }
        IDFTParam<double> OffsetAD { get; }

        bool ErrorReset();
        /// <summary>
        /// Sends a raw command string and hands the reply back through val.
        /// </summary>
        bool SendCommend(string cmd, out string val);
        void StopCycel();
    }

    /// <summary>
    /// Because this base is non-generic, parameters of different T can be held in one collection
    /// and told apart by their GenericType.
    /// </summary>
    public interface IDFTParam
    {
        Type GenericType { get; }
    }

    public interface IDFTParam<T> : IDFTParam
    {
        bool GetParam(out T value);
        bool SetParam(T value);
    }
}
