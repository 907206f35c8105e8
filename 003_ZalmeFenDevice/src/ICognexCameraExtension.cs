/*
 * Declares barcode scanning within a timeout, filling either a MessageImage by ref or a barcode
 * string by out, plus async variants.
 */
namespace ZalmeFen.Device
{
    using System.Threading.Tasks;

    public interface ICognexCameraExtension
    {
        bool TryScan(ref MessageImage BarAndImage, int timeout);

        Task<MessageImage> BeginScan(int timeout);
        bool TryScan(out string barcode, int timeout);
        Task<string> BeginTextScan(int timeout);
    }
}
