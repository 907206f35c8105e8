/*
 * Declares one logged record: down and up times plus five settable double arrays of axis
 * information.
 */
namespace ZalmeFen.Device
{
    public interface IGoogalLogData
    {
        double downTime { get; set; }
        double upTime { get; set; }
        double[] AxisInfo1 { get; set; }
        double[] AxisInfo2 { get; set; }
        double[] AxisInfo3 { get; set; }
        double[] AxisInfo4 { get; set; }
        double[] AxisInfo5 { get; set; }
    }
}
