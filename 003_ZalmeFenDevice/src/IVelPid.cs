/*
 * Velocity PID values held as properties. SetVelPid writes them and GetVelPid reads them back,
 * both returning bool, so set the properties before SetVelPid and read them after GetVelPid.
 */
using ZalmeFen.Device.Communications;
using ZalmeFen.Device.Motion;
using ZalmeFen.Device.Delta;
using ZalmeFen.Device.Model;
using System.Xml.Serialization;

namespace ZalmeFen.Device
{
    public interface IVelPid
    {
        #region 获取 或 设置 参数
        double VKp { get; set; }
        double VKi { get; set; }
        double VKd { get; set; }
        double VKvff { get; set; }
        double VKaff { get; set; }
        double VKjff { get; set; }
        int VIntegralLimit { get; set; }
        int VDerivativeLimit { get; set; }
        short VLimit { get; set; }
        // 设置参数
        bool SetVelPid();
        // 读取参数
        bool GetVelPid();
        #endregion
    }
}
