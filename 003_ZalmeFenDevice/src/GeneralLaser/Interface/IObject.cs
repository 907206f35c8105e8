/*
 * Obsolete laser base contracts: OnUpdate and RaiseSet events, plus enable, disable and transmit
 * commands whose timeout defaults to 0.
 */
using System;


namespace ZalmeFen.Device.GeneralLaser.Interface
{
    [Obsolete]
    public interface ILaserObject
    {
        event Action OnUpdate;
        event Action<ICircleCallback> RaiseSet;
    }

    [Obsolete]
    public interface ILaserExecute
    {
        bool Enable(int timeout = 0);
        bool Disable(int timeout = 0);
        bool Transmit();
        bool StopTransmit();
    }
}
