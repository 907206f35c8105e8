/*
 * Maps axis X and Y offsets to laser X and Y positions, and supplies script text to run around
 * axis motion.
 */
using System.Drawing;

namespace ZalmeFen.Device.Scan
{
    public interface IMotorToScanLaser
    {
        /// <summary>
        /// Reference point, settable by callers.
        /// </summary>
        PointF BasePoint { get; set; }

        //根据运动轴X正半轴的X偏移、Y偏移获取激光X位置
        double GetLaserX(double offsetX, double offsetY);
        //根据运动轴X正半轴的X偏移、Y偏移获取激光Y位置
        double GetLaserY(double offsetX, double offsetY);
        double GetAngle();
        //在运动轴运动之前先等待的脚本
        string GetPreWaitForScript();
        //在运动轴运动结束之后的等待脚本
        string GetAfterWaitForScript();
    }
}
