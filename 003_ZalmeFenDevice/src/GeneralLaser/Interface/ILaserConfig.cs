/*
 * Describes an obsolete laser configuration contract that exposes writable parameters and
 * read-only states, looked up either by string name or through typed indexers, and enumerated as
 * BoxItem entries.
 */
using System;
using System.Collections.Generic;

namespace ZalmeFen.Device.GeneralLaser.Interface
{
    [Obsolete]
    public interface ILaserConfig : System.Collections.Generic.IEnumerable<BoxItem>
    {
        /// <summary>
        /// Set of parameter names; GetParam takes a name as its key.
        /// </summary>
        HashSet<string> ParamNames { get; }
        ILaserParam GetParam(string name);
        HashSet<string> StateNames { get; }
        ILaserState GetState(string name);
        ILaserParam<double> Current { get; }
        AbstractLaserPower Power { get; }
        ILaserParam<int> Frequence { get; }
        ILaserParam<Enum> Gate { get; }
        ILaserParam<Enum> Mode { get; }
        ILaserState<double> Temperature { get; }
        /// <summary>
        /// Each indexer is chosen by the enum type of its key, so the key type fixes the value type
        /// returned: a BoolParamStr key yields a bool parameter.
        /// </summary>
        ILaserParam<bool> this[BoolParamStr pName] { get; }
        ILaserParam<int> this[IntParamStr pName] { get; }
        ILaserParam<double> this[FloatParamStr pName] { get; }
        ILaserEnumParam this[EnumParamStr pName] { get; }
        ILaserParam<string> this[StringParamStr pName] { get; }
        ILaserState<bool> this[BoolStateStr pName] { get; }
        ILaserState<int> this[IntStateStr pName] { get; }
        ILaserState<double> this[FloatStateStr pName] { get; }
        /// <summary>
        /// 激光器状态
        /// </summary>
        ILaserState<Enum> this[EnumStateStr pName] { get; }
        /// <summary>
        /// 错误信息
        /// </summary>
        ILaserState<string> this[StringStateStr pName] { get; }
    }

}
