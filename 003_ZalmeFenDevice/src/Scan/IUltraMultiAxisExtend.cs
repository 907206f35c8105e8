/*
 * Extends the channel and galvo surface with encoder reads, pen and laser settings, line, arc,
 * point and polyline building, IFOV variants, long-cut, power-curve, calibration, sampling and
 * limit settings. The Uc-prefixed curve calls take a DeviceNum, while AddLine, AddArc, AddPoint
 * and AddPolyLine take a GalvoNum and a PenNum. Most calls return an int, and getters fill ref
 * parameters.
 */
using System;

namespace ZalmeFen.Device.Scan
{
    public interface IUltraMultiAxisExtend : IUltraMotionExtend
    {
        /// <summary>
        /// Keyed by axis number alone, with no channel; the reading comes back through the ref
        /// double.
        /// </summary>
        int GetEncoderValue(int AxisNum, ref double EncoderValue);


        /// <summary>
        /// Takes a galvo number and a target X and Y, with no channel.
        /// </summary>
        int GalvoReturnZero(int GalvoNum, double PosX, double PosY);


        /// <summary>
        /// Passes all pen settings at once in a TPenParams value.
        /// </summary>
        int SetPenParams(int ChannelNum, int GalvoNum, TPenParams penParams);


        int EnableMultiGalvoSync(int ChannelNum, int GalvoNum, bool Enable);


        /// <summary>
        /// One of two frequency and ratio setter pairs; the other is SetLaserFreqAndRatio further
        /// down. Both are keyed by LaserNum.
        /// </summary>
        int SetLaserPwmFreqAndRatio(int ChannelNum, int LaserNum, double Freq, double Ratio);


        /// <summary>
        /// Fills Freq and Ratio through ref.
        /// </summary>
        int GetLaserPwmFreqAndRatio(int ChannelNum, int LaserNum, ref double Freq, ref double Ratio);


        int SetLaserPower2(int ChannelNum, int LaserNum, double Power);


        /// <summary>
        /// Takes an int radius directly, while BC1_SetPSORadiusSquare in the base interface takes a
        /// squared value.
        /// </summary>
        int SetPSORadius(int ChannelNum, int DeviceNum, int Radius);


        int UcNewMcCurve(int ChannelNum, int DeviceNum);


        /// <summary>
        /// UcAddLine takes a Flag and no pen, while AddLine takes a pen and no flag.
        /// </summary>
        int UcAddLine(int ChannelNum, int DeviceNum, TGalvoPt2d AptStart, TGalvoPt2d AptEnd, int Flag);
        int AddLine(int ChannelNum, int GalvoNum, int PenNum, TGalvoPt2d AptStart, TGalvoPt2d AptEnd);
        int UcCurveEnd(int ChannelNum, int DeviceNum);
        int CurveEnd(int ChannelNum, int DeviceNum);
        /// <summary>
        /// This call and SetLaserOn are keyed only by galvo number.
        /// </summary>
        int SetLaserEnable(int GalvoNum, bool Enable);


        int SetLaserOn(int GalvoNum, bool OnOff);


        /// <summary>
        /// Bundles the IFOV settings in one TIFOVParams value instead of separate arguments.
        /// </summary>
        int StartMarkIFOV2(int ChannelNum, int GalvoNum, TIFOVParams iFOVParams);

        /// <summary>
        /// Repeats the argument list of StartMarkIFOV and adds a Mode.
        /// </summary>
        int StartMarkIFOVZallavo(int ChannelNum, int GalvoNum, int AxisX, int AxisY, double GalvoPosX, double GalvoPosY, double MoveSpeed, double MoveAcc, double MoveJerk, int Mode);


        int EnableLongCut(int ChannelNum, int GalvoNum, bool Enable);


        /// <summary>
        /// Points is a two-dimensional array, and Count is passed separately from it.
        /// </summary>
        int AddPolyLine(int ChannelNum, int GalvoNum, int PenNum, int Count, double[,] Points);


        /// <summary>
        /// Returns an int, while WaitForWork below returns void and gives no result to check.
        /// </summary>
        int WaitForGalvo(int GalvoNum);

        int StopChannel(int ChannelNum);



        /// <summary>
        /// Takes no arguments.
        /// </summary>
        int AxisReturnOrgV2();


        int SetAxisSoftLimitEnable(int axisIndex, bool isEnable);


        int GalvoDecStop(int ChannelNum, int GalvoNum);

        int GalvoSetIfovMode(int ChannelNum, int GalvoNum);


        void WaitForWork(int ChannelNum);


        int SetPowerCurveType(int ChannelNum, int GalvoNum, int PowerMode, int PowerType);


        /// <summary>
        /// Sets the constant frequency.
        /// </summary>
        /// <param name="ChannelNum">The channel number.</param>
        /// <param name="GalvoNum">The galvo number.</param>
        /// <param name="PenNum">The pen number.</param>
        /// <param name="Freq">word.</param>
        /// <returns>int.</returns>
        int SetConstFreq(int ChannelNum, int GalvoNum, int PenNum, double Freq);


        int SetConstFirstPower(int ChannelNum, int GalvoNum, int PenNum, double Power);


        /// <summary>
        /// Delay is an int, while frequency and power are doubles.
        /// </summary>
        int SetPowerFreqChangeDelay(int ChannelNum, int GalvoNum, int PenNum, int Delay);

        int SetPrecisePowerCurveAndDelayEnable(int ChannelNum, int GalvoNum, bool Enable);


        int SetRepeatCount(int ChannelNum, int GalvoNum, int RepeatCount);


        /// <summary>
        /// The arc is given by center, radius, start angle and sweep angle; this interface does not
        /// fix the angle units.
        /// </summary>
        int AddArc(int ChannelNum, int GalvoNum, int PenNum, TGalvoPt2d Center,double Radius, double StartAngle, double SweepAngle);
        int AddPoint(int ChannelNum, int GalvoNum, int PenNum, TGalvoPt2d Point);


        /// <summary>
        /// Takes four matrix terms plus MatrixX and MatrixY, so a linear part and an offset are set
        /// in one call.
        /// </summary>
        int SetAffineMatrix(int ChannelNum, int GalvoNum, double Matrix11, double Matrix12, double Matrix21, double Matrix22, double MatrixX, double MatrixY);


        int SetSkyWritingParam(int ChannelNum, int GalvoNum, int SkyWritingMode, double SkyWritingTheta, int SkyWritingInDelay, int SkyWritingOutDelay);

        /// <summary>
        /// Calibration reads a raw data file by path and takes an Order and a Range.
        /// </summary>
        int ExecCalibrate(int ChannelNum, int GalvoNum, string RawDataFile, int Order, double Range);


        int SetLaserFreqAndRatio(int ChannelNum, int LaserNum, double Freq, double Ratio);


        int GetLaserFreqAndRatio(int ChannelNum, int LaserNum, ref double Freq, ref double Ratio);


        int GalvoPostIFOVSampleData(int ChannelNum, int GalvoNum);


        int GalvoIFOVEnableSampling(int ChannelNum, int GalvoNum, int Enable, int LowFreq);

        /// <summary>
        /// Global switch with no channel or galvo number.
        /// </summary>
        int SetGalvoDemoMode(bool enable);


        int SetIFOVGalvoCommandDelay(int ChannelNum, int GalvoNum, int Delay);


        /// <summary>
        /// Sets negative and positive bounds for X and Y separately.
        /// </summary>
        int GalvoSetGraphicLimit(int ChannelNum, int GalvoNum, double NegX, double PosX, double NegY, double PosY);


        int SetLongCutCompensation(int ChannelNum, int GalvoNum, int Dir, int Enable, double ToTalDelay, double Ratio);


        int SynLongCutParam(int ChannelNum, int GalvoNum, TGalvoPt2d PtStart, TGalvoPt2d PtEnd);
    }
}
