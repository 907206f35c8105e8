/*
 * Slit types whose Description texts match their member names.
 */
using System.ComponentModel;

namespace ZalmeFen.Device
{
    public enum EnumSlitType
    {
        [Description("DEMO")]
        DEMO = 0,

        [Description("Piezo")]
        Piezo = 1,
    }
}
