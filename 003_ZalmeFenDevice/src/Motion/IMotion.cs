/*
 * Motion types: a direction whose values are +1 and -1, an axis calibration contract that converts
 * positions to command and display values, and eight compass-order coordinate layouts.
 */
using System.Collections.Generic;

namespace ZalmeFen.Device.Motion
{
    public enum Dir
    {
        Positive = 1,
        Negative = -1
    }
    public interface IAxisCalib
    {
        bool Init(List<string> files);
        bool GetCmdPosition(int axisId, double pos, out double cmdPos);
        bool GetDisplayPosition(int axisId, double pos, out double displayPos);
    }
    public enum UCS
    {
        WESN = 0,
        EWSN,
        WENS,
        EWNS,
        SNWE,
        SNEW,
        NSWE,
        NSEW
    }
   
}
