/*
 * Sensor contract that returns temperature, wet and calibrated temperature values through ref
 * doubles, and sets calibrations from short values.
 */
using ZalmeFen.Device.Delta;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Model;
using System;
using System.Collections.Concurrent;
using System.Xml.Serialization;

namespace ZalmeFen.Device
{
    public interface IThCalc : IMwDevice
    {
        ThCalcPO PO { get; }
        /// <summary>
        /// The misspelled Temperture members are marked Obsolete and name the Temperature
        /// replacements, so the compiler warns wherever they are used.
        /// </summary>
        [Obsolete("使用GetTemperature")]
        void GetTemperture(ref double TempertureResult);
        void GetTemperature(ref double TempertureResult);
        void GetWet(ref double WetResult);
        [Obsolete("使用GetTemperatureCalibrated")]
        void GetTempertureCalibrated(ref double TempertureCalibrated);
        void GetTemperatureCalibrated(ref double TempertureCalibrated);
        [Obsolete("使用SetTemperatureCalibrated")]
        bool SetTempertureCalibrated(short tempCalibrate);
        bool SetTemperatureCalibrated(short tempCalibrate);
        bool SetWetCalibrated(short wetCalibrate);
    }
}
