/*
 * Value type holding an axis position with two error values, ErrN and ErrP, copied on every
 * assignment.
 */
namespace ZalmeFen.Device.Scan
{
    public struct TCompPitchData
    {
        public double AxisPos;
        public double ErrN;
        public double ErrP;
        public TCompPitchData(double AxisPos, double ErrN, double ErrP)
        {
            this.AxisPos = AxisPos;
            this.ErrN = ErrN;
            this.ErrP = ErrP;
        }
    }
}
