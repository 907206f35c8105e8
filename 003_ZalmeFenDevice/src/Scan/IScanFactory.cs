/*
 * Lists the supported scan systems through an out parameter.
 */
using System.Collections.Generic;
using ZalmeFen.Data.Driver.Models;

namespace ZalmeFen.Device.Scan
{
    public interface IScanFactory
    {
        void GetAllSupportScanSystem(out List<ScanInfo> scanInfos);
    }
}
