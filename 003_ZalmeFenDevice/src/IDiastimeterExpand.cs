/*
 * Declares setters for measurement mode, averaging time, and a mask that takes one or two values.
 */
namespace ZalmeFen.Device
{
    public interface IDiastimeterExpand
    {
        void SetMeasureMode(int mode);

        void SetAverageTime(int timeType);

        void SetMask(double value1);

        void SetMask(double value1, double value2);
    }
}
