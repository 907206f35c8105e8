/*
 * Obsolete laser connection contract: connect, disconnect, report state as text, and set an
 * interval in milliseconds.
 */
using System;

namespace ZalmeFen.Device.GeneralLaser.Interface
{
    [Obsolete]
    public interface ILaserController
    {
        bool Connect();
        bool DisConnect();
        string State();
        [Obsolete("无需设置TimeOut，请检查是否需要设置Interval")]
        bool SetTimeOut(int millSeconds);
        void SetInterval(int millSeconds);
    }
}
