/*
 * Value type grouping two Int32 axis numbers, a galvo X and Y position, and the speed,
 * acceleration and jerk for a move. The default struct value has every field at zero, and the
 * constructor sets each field from the argument of the same name.
 */
using System;

namespace ZalmeFen.Device.Scan
{
    public struct TIFOVParams
    {
        public Int32 AxisX;
        public Int32 AxisY;
        public double GalvoPosX;
        public double GalvoPosY;
        public double MoveSpeed;
        public double MoveAcc;
        public double MoveJerk;
        public TIFOVParams(Int32 AxisX, Int32 AxisY, double GalvoPosX, double GalvoPosY, double MoveSpeed, double MoveAcc, double MoveJerk)
        {
            this.AxisX = AxisX;
            this.AxisY = AxisY;
            this.GalvoPosX = GalvoPosX;
            this.GalvoPosY = GalvoPosY;
            this.MoveSpeed = MoveSpeed;
            this.MoveAcc = MoveAcc;
            this.MoveJerk = MoveJerk;
        }
    }
}
