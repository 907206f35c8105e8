/*
 * Declares a distance sensor with a handle and connection state. It connects and disconnects,
 * starts and stops timed sampling reported through OnTimeSample at an interval that defaults to
 * 1000, and reads the last sample overall or per task number. It also configures analog outputs by
 * distance and voltage ranges, and zeroes or offsets the reading.
 */
namespace ZalmeFen.Device
{
    using Device.Drivers;
    using System;

    public interface IDiastimeter : IDiastimeterExpand
    {
        ZalmeFen.Device.Drivers.DiastimeterPO PO { get; }

        event Action<double> OnTimeSample;

        void SetTimeInterval(long interval = 1000L);

        void Start();

        void Stop();

        uint ChrHandle { get; set; }

        bool IsConnected { get; set; }
        void Connect();

        void DisConnect();

        void SetAnalogOutput(int channelIndex, int signalId, float minDistance, float maxDistance);


        void GetAnalogOutput(int channelIndex, out float minVoltage, out float maxVoltage);
        /// <summary>
        /// The extended setter adds explicit minimum and maximum voltages and an invalidVol value,
        /// and GetAnalogOutputExtend returns all five.
        /// </summary>
        void SetAnalogOutputExtended(int channelIndex, int signalId, float minDistance, float maxDistance, float minVol, float maxVol, float invalidVol);
        void GetAnalogOutputExtend(int channelIndex, out float minDistance, out float maxDistance, out float minVol, out float maxVol, out float invalidVol);

        void GetLastSample(out double distance);

        void GetLastSample(int taskNum, out double distance);

        void ZeroReset();

        void SetOffset(double offset);
    }
}
