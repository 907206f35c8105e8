/*
 * Gives the same grouping as IHeaterList but holds IHeaterBeta instances.
 */
namespace ZalmeFen.Device
{
    using Device.Drivers;
    using Device.Interface;
    using System.Collections.Generic;

    public interface IHeaterListBeta : IMwDevice
    {
        HeaterPO PO { get; }

        List<IHeaterBeta> Heaters { get; }
    }
}
