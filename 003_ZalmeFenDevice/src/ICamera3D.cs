/*
 * Declares a 3D camera device. Setters for mode, Y rows, frequency and Y pitch each return a bool,
 * and Snap and SnapAsync default to a 20000 timeout. It also exposes HeightData and Camera3DData
 * and raises CameraDataReceivedEvent.
 */
namespace ZalmeFen.Device
{
    using Device.Drivers;
    using System;
    using System.Threading.Tasks;

    public interface ICamera3D : Interface.IMwDevice
    {
        SR3DPO PO { get; }

        string Status { get; }

        int[][] HeightData { get; }

        Camera3DData Camera3DData { get; set; }

        bool SetMode(ModeCamera modeCamera);

        bool SetYrowsParameter(int Yrows);

        bool SetFrequenze(int frequenze);

        bool SetYPitchParameter(double Ypitch);

        bool Snap(int timeout = 20000, int operation = 0);

        Task<bool> SnapAsync(int timeout = 20000, int operation = 0);

        bool Abort();

        event Action CameraDataReceivedEvent;
    }
}
