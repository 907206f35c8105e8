/*
 * Lists UPS kinds with fixed numbers; each Description attribute carries a text readable through
 * System.ComponentModel.
 */
using System.ComponentModel;

namespace ZalmeFen.DeviceShared.Persistence
{
    public enum UPSType
    {
        //
        // 摘要:
        //     系统内部使用，没有实际的设备存在
        [Description("DEMO")]
        DEMO = 0,

        //
        // 摘要:
        //     富源达
        [Description("VoltronicPower")]
        VoltronicPower = 1,
    }
}
