/*
 * Declares the common camera contract. It covers connection events and state, start and stop of
 * grabbing with CameraBufferReceived, transpose, and a property extender. Getters and setters
 * cover exposure, gain, ROI, trigger, pixel format and heartbeat. Every method returns a
 * DriverLibResult, and getters fill ref or out arguments, so callers check the result before using
 * the filled values.
 */
namespace ZalmeFen.Device
{
    using Device.Drivers;
    using Device.Interface;
    using Device.Model;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    public interface IMwCamera : IMwDevice
    {
        event EventHandler<CameraBufferReceivedEventArgs> CameraBufferReceived;

        event Action CameraConnected;
        event Action CameraDisconnected;
        event Action CameraLostConnect;

        CameraPO PO { get; }

        CameraInfo CameraInfo { get; }


        bool IsConnected { get; }

        bool IsGrabbing { get; }

        bool IsTranspose { get; set; }

        IPropertyExtender Extender { get; }

        DriverLibResult LoadParameter(string path);

        DriverLibResult StartGrabbing();

        DriverLibResult StopGrabbing();

        /// <summary>
        /// The range arguments come maximum first, then minimum. GetSupportRoiParameters uses the
        /// opposite order, with minimums first.
        /// </summary>
        DriverLibResult GetSupportExposureTime(ref double exposureTimeMax, ref double exposureTimeMin);

        DriverLibResult SetExposureTime(double pTime);

        DriverLibResult GetExposureTime(ref double pTime);

        DriverLibResult GetSupportGain(ref double gainMax, ref double gainMin);

        DriverLibResult GetColorData(CameraData cdata);

        DriverLibResult SetGain(double gain);

        DriverLibResult GetGain(ref double gain);

        DriverLibResult GetSupportRoiParameters(ref long pMinWidth, ref long pMinHeight, ref long pMaxWidth, ref long pMaxHeight);

        DriverLibResult GetRoi(ref long px, ref long py, ref long pcx, ref long pcy);

        /// <summary>
        /// mode defaults to ROIFirstSetMode.WidthHeight when it is left out.
        /// </summary>
        DriverLibResult SetRoi(long px, long py, long pcx, long pcy, ROIFirstSetMode mode = ROIFirstSetMode.WidthHeight);

        DriverLibResult SetTriggerMode(CameraTriggerMode mode);

        DriverLibResult SetTriggerSource(CameraTriggerSource source);

        DriverLibResult SetTriggerDelay(double delayTime);

        DriverLibResult ExcuteSoftTrigger();

        DriverLibResult SetPixelFormat(CustomPixelFormat ePixelFormat);

        DriverLibResult GetPixelFormat(ref CustomPixelFormat ePixelFormat, ref int pBytesPerPixel);

        /// <summary>
        /// The supported formats come back as a set through an out parameter.
        /// </summary>
        DriverLibResult GetSupportPixelFormat(out HashSet<CustomPixelFormat> ePixelFormats);

        DriverLibResult ReOpen();

        DriverLibResult SetHeartBeat(bool flag, int time);
    }
}
