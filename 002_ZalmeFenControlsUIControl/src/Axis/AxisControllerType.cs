/*
 * Names the two kinds of axis controller: PLC and ACS.
 */
using ZalmeFen.Device;

namespace ZalmeFen.Controls.UIControl.Axis
{
    public enum AxisControllerType
    {
        PLC,
        ACS
    }
}
