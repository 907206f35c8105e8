/*
 * Event argument types for optical power meter notifications: a measured value, zero-set
 * completion, the wavelength and the sampling state. Each carries one settable property.
 */
using System;

namespace ZalmeFen.Device
{
    /// <summary>
    /// 光功率计响应事件,当所有参数同步响应完成后，会触发改事件
    /// </summary>
    public class PowerMeterOnTimeEventArgs : EventArgs
    {
        /// <summary>
        /// Onetime数据
        /// </summary>
        public double OntimeValue { get; set; }
    }
    /// <summary>
    /// 光功率计置零响应事件
    /// </summary>
    public class PowerMeterZeroEventArgs : EventArgs
    {
        public bool IsZeroSetted { get; set; } = false;
    }

    /// <summary>
    /// 光功率计波长响应事件
    /// </summary>
    public class PowerMeterWaveLengthEventArgs : EventArgs
    {
        /// <summary>
        /// WaveLength is 300 unless the sender sets it.
        /// </summary>
        public int WaveLength { get; set; } = 300;
    }

    /// <summary>
    /// 光功率计采样响应事件
    /// </summary>
    public class PowerMeterSamplingEventArgs : EventArgs
    {
        public bool IsSampling { get; set; } = false;
    }
}
