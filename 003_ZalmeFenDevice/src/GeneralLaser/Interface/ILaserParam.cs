/*
 * Defines obsolete laser value contracts built on ILaserObject: readable and writable parameters,
 * read-only states and control-mode parameters, each exposing its value type at runtime.
 */
using System;
using System.Threading.Tasks;

namespace ZalmeFen.Device.GeneralLaser.Interface
{
    [Obsolete]
    public interface ILaserParam : ILaserObject
    {
        /// <summary>
        /// Reports the generic value type behind this non-generic interface.
        /// </summary>
        Type GenericsType { get; }
        bool CanSetValue { get; set; }
        bool CanGetValue { get; set; }
    }

    [Obsolete]
    public interface ILaserState :ILaserObject
    {
        Type GenericsType { get; }
        bool CanGetValue { get; set; }
    }

    [Obsolete]
    public interface ILaserState<out T> : ILaserState
    {
        T State { get; }
    }

    [Obsolete]
    public interface ILaserParam<T> : ILaserParam
    {
        Task<bool> IsSetted();
        T Param { get; set; }
        T MaxValue { get; }
        T MinValue { get; }
    }

    public interface ILaserEnumParam : ILaserParam<Enum>
    {
        /// <summary>
        /// This string Param hides the inherited Enum Param, so which value a caller sees depends
        /// on the static type it uses.
        /// </summary>
        string Param { get; set; }
        System.Collections.Generic.IEnumerator<string> GetAllValues();
    }

    [Obsolete]
    public interface ILaserControlParam : ILaserObject
    {
        Type EnumType { get; }
        bool CanSetControlMode { get; set; }
        System.Enum ControlMode { get; set; }
    }
}
