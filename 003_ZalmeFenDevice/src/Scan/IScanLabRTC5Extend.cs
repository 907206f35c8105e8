/*
 * Sets scale, matrix, angle and integer offsets, each returning a MotionErrorCode.
 */
namespace ZalmeFen.Device.Scan
{
    public interface IScanLabRTC5Extend
    {
        MotionErrorCode Set_Scale(double X, double Y);
        MotionErrorCode Set_Matrix(double M11, double M12, double M21, double M22);
        MotionErrorCode Set_Angle(double angle);
        MotionErrorCode Set_OffSet(int X, int Y);
    }
}
