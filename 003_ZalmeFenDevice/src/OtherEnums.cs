/*
 * ROI setup order and station enums; TBStation repeats the first two Station names, SLT and SLB.
 */
namespace ZalmeFen.Device
{
    public enum ROIFirstSetMode
    {
        WidthHeight,
        OffsetXY
    }

    public enum Station
    {
        SLT,
        SLB,
        SLR,
        SLV
    }

    public enum TBStation
    {
        SLT,
        SLB
    }
}
