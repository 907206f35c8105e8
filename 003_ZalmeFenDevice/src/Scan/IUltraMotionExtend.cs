/*
 * Declares a channel and galvo control surface: mode flags, channel state and alarm queries, reset
 * and stop calls, marking starts, lead-screw compensation, galvo settings, server setup and calls
 * with a BC1_ prefix. Most calls return an int result, and values come back through ref
 * parameters.
 */
using System.Runtime.InteropServices;
using System.Windows.Media.Media3D;

namespace ZalmeFen.Device.Scan
{
    public interface IUltraMotionExtend
    {
        /// <summary>
        /// These three flags are plain settable properties, so nothing here ties them to the
        /// matching start calls.
        /// </summary>
        bool IsIFOV { get; set; }

        bool IsSingleMargin { get; set; }

        bool IsCollimation { get; set; }
        int GetChannelState(int ChannelNum, ref int ChannelState);


        int ResetAlarms();


        int ResetChannel(int ChannelNum);


        int EmergencyStop();


        int StartMarkIFOV(int ChannelNum, int GalvoNum, int AxisX, int AxisY, double GalvoPosX, double GalvoPosY, double MoveSpeed, double MoveAcc, double MoveJerk);


        int EnableSpeedChange(int ChannelNum, int GalvoNum);


        int StartMark(int ChannelNum, int GalvoNum);


        /// <summary>
        /// DataLength is passed separately from the Data array.
        /// </summary>
        int SetLeadScrewComp(int ChannelNum, int AxisNum, int DataLength, int Flag, TCompPitchData[] Data);
        int SetPicthCompType(int ChannelNum, int AxisNum, int Flag);


        /// <summary>
        /// The alarm text returns through a ref string that carries LPStr marshalling metadata.
        /// BufferSize is passed alongside it.
        /// </summary>
        int GetExistingAlarms(int BufferSize, [MarshalAs(UnmanagedType.LPStr)] ref string AlarmMsg);


        int SetGalvoParams(int ChannelNum, int GalvoNum, int XYChange, int XReversed, int YReversed, double Facotr);


        int SetRotationAngle(int ChannelNum, int GalvoNum, double Value);


        /// <summary>
        /// Host is an int, and the server number comes back through ServerNum.
        /// </summary>
        int InitServer(int Host, int Port, ref int ServerNum);

        /// <summary>
        /// Takes no server number, unlike InitServer, which hands one back.
        /// </summary>
        int FreeServer();


        int ClearCorrectionDelta(int ChannelNum, int GalvoNum);


        /// <summary>
        /// Gives an int from an address string.
        /// </summary>
        int IPStringToInt(string ip);


        int GetAxisIsMoving(int AxisNum, ref int MovingFlag);


        int StartMarkCollimation(int ChannelNum, int DeviceNum);


        int BC1_UcSetLogicAxisNum(int ChannelNum, int DeviceNum, int XAxisNum, int YAxisNum);


        int BC1_UcSetRunCurveParams(int ChannelNum, int DeviceNum, double Speed, double FirFreq, double WorkAcc, double ArcTolerance, double CornerTolerance, double ScanOverLineSpeed);


        int BC1_SetPSOEnable(int ChannelNum, int GalvoNum, bool Enable);


        int BC1_SetPSORadiusSquare(int ChannelNum, int GalvoNum, int RadiusSquare);
    }
}
