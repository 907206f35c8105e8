/*
 * Opens or saves a device file given a file name.
 */
using ZalmeFen.Device.Drivers;

namespace ZalmeFen.Device.Scan
{
    public interface IScanFile
    {
        void OpenFile(string fileName);

        void SaveFile(string filename);
    }
}
