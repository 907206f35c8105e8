/*
 * Declares snapping a list of int types and an event that carries the received line-scan buffer
 * list.
 */
namespace ZalmeFen.Device
{
    using Device.Model;
    using System;
    using System.Collections.Generic;

    public interface IINSCameraExtend
    {
        event EventHandler<LineScanCameraBufferListReceivedEventArgs> LineScanCameraBufferListReceived;

        DriverLibResult SnapList(List<int> types);
    }
}
