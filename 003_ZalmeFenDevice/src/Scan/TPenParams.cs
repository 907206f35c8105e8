/*
 * Value type holding one pen's settings: its number, mark and jump speeds, several Int32 delays
 * and a laser-on mode.
 */
using System;

namespace ZalmeFen.Device.Scan
{
    public struct TPenParams
    {
        public Int32 PenNum;
        public double MarkSpeed;
        public double JumpSpeed;
        public Int32 LaserOnDelay;
        public Int32 LaserOffDelay;
        public Int32 MarkEndDelay;
        public Int32 JumpEndDelay;
        public Int32 CornerDelay;
        public Int32 SinglePointDelay;
        public Int32 LaserOnMode;
        /// <summary>
        /// Every field is assigned from the matching argument, and the last argument, LserOnMode,
        /// fills LaserOnMode. Without this constructor, default(TPenParams) leaves every field at
        /// zero.
        /// </summary>
        public TPenParams(Int32 PenNum, double MarkSpeed, double JumpSpeed, Int32 LaserOnDelay,
            Int32 LaserOffDelay, Int32 MarkEndDelay, Int32 JumpEndDelay, Int32 CornerDelay, Int32 SinglePointDelay, Int32 LserOnMode)
        {
            this.PenNum = PenNum;
            this.MarkSpeed = MarkSpeed;
            this.JumpSpeed = JumpSpeed;
            this.LaserOnDelay = LaserOnDelay;
            this.LaserOffDelay = LaserOffDelay;
            this.MarkEndDelay = MarkEndDelay;
            this.JumpEndDelay = JumpEndDelay;
            this.CornerDelay = CornerDelay;
            this.SinglePointDelay = SinglePointDelay;
            LaserOnMode = LserOnMode;
        }
    }
}
