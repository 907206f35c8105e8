/*
 * Declares sequencer setup and toggling, an async snap, a temperature read into a ref argument,
 * and a CameraData property.
 */
namespace ZalmeFen.Device
{
    using Device.Model;
    using System.Threading.Tasks;

    public interface ICameraExtension
    {
        void InitSequence(int sqno, double[] gains, double[] exposures);

        bool GetSequencerModeState();

        bool SequencerMode(bool flag);

        Task<bool> SnapAsync();

        DriverLibResult GetTemperature(ref double tem);

        CameraData CameraData { get; }

    }
}
