using System;

namespace ZalmeFen.Device
{
    /// <summary>
    /// 算法设备
    /// </summary>
    public static class RotateHelper
    {
        /// <summary>
        /// 图片旋转
        /// </summary>
        /// <param name="imgbuff">图片Buff</param>
        /// <param name="width">图片宽度</param>
        /// <param name="height">图片高度</param>
        /// <param name="channel">图片通道</param>
        /// <param name="deg">旋转角度</param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("ALGIMGROATE.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        extern public static void ImgRotate(IntPtr imgbuff, int width, int height, int channel, int deg);
        /// <summary>
        /// X轴方向图片翻转
        /// </summary>
        /// <param name="imgbuff"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="channel"></param>
        [System.Runtime.InteropServices.DllImport("ALGIMGROATE.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        extern public static void ImgFlipX(IntPtr imgbuff, int width, int height, int channel);
        /// <summary>
        /// Y轴方向图片翻转
        /// </summary>
        /// <param name="imgbuff"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="channel"></param>
        [System.Runtime.InteropServices.DllImport("ALGIMGROATE.dll",CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        extern public static void ImgFlipY(IntPtr imgbuff, int width, int height, int channel);
    }
}
