/*
 * Six axes numbered from X = 1 through W = 6; 0 names no member.
 */
namespace ZalmeFen.Device
{
    public enum HexapodAxisType
    {
        X = 1,
        Y,
        Z,
        U,
        V,
        W,
    }
}
