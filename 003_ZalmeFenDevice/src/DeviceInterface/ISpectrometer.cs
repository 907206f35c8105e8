using ZalmeFen.Device.Spectro;

namespace ZalmeFen.Device.DeviceInterface
{
    public interface ISpectrometer : Interface.IMwDevice
    {
        SpectroMeterPO PO { get; }

        /// <summary>
        /// The interval is in milliseconds, as the parameter name says.
        /// </summary>
        void SetAcquisitionInterval(int timems);

        bool StartAcquisition();

        bool StopAcquisition();

        double GetCurrentSample();

        /// <summary>
        /// The samples come back through out, and the array is only meaningful when the call
        /// returns true.
        /// </summary>
        bool GetAllSamples(out double[] samples);

        /// <summary>
        /// 设置波长
        /// </summary>
        /// <param name="waveLength"></param>
        /// <returns></returns>
        bool SetWaveLength(double waveLength);

        /// <summary>
        /// 设置波长标定系数
        /// </summary>
        /// <param name="intercept"></param>
        /// <param name="k1"></param>
        /// <returns></returns>
        bool SetWaveCalibCoefficients(double intercept, double k1);

        /// <summary>
        /// 获取波长标定系数
        /// </summary>
        /// <param name="intercept"></param>
        /// <param name="k1"></param>
        /// <returns></returns>
        bool GetWaveCalibCoefficients(out double intercept, out double k1);
    }
}
