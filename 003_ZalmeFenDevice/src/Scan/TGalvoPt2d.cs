/*
 * Two-dimensional X and Y point as a value type, copied on assignment.
 */
namespace ZalmeFen.Device.Scan
{
    public struct TGalvoPt2d
    {
        public double X;
        public double Y;
        public TGalvoPt2d(double X, double Y)
        {
            this.X = X;
            this.Y = Y;
        }
    }
}
