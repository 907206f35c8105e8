/*
 * Lists nine jog velocity choices, from v0p01 up to v300.
 */
namespace ZalmeFen.Controls.UIControl
{
    public enum JogVelEnum
    {
        v0p01,
        v0p1,
        v1,
        v5,
        v10,
        v50,
        v100,
        v200,
        v300
    }
}
