/*
 * Static helpers shared by device drivers. They provide a replaceable error-log callback whose
 * default filters by level, conversion of raw camera buffers to a GDI+ Bitmap or a WPF
 * WriteableBitmap, and a result check that logs and passes on a failing DriverLibResult. IsSuccess
 * writes through whatever callback LogFunc holds at the time.
 */
using ZalmeFen.Device.Model;
using System;
using System.Drawing;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Media.Imaging;
using System.Windows.Media;

namespace ZalmeFen.Device
{
    /// <summary>
    /// 对外接口通用接口对外存在的输出函数等
    /// </summary>
    public static class DriverLibCommon
    {
        /// <summary>
        /// 默认所有输出都接收
        /// </summary>
        private static LogLevel _logLevel = LogLevel.Trace;
        /// <summary>
        /// Only the default Log method reads this threshold; a callback set through LogFunc
        /// receives every error that IsSuccess reports, whatever this level is.
        /// </summary>
        public static LogLevel LogLevel
        {
            get { return _logLevel; }
            set { _logLevel = value; }
        }

        /// <summary>
        /// 输出函数的默认值
        /// </summary>
        private static DriverLibLog _log = new DriverLibLog(Log);

        /// <summary>
        ///  输出函数，设备库向外部输出的函数，由应用层实现
        /// </summary>
        public static DriverLibLog LogFunc
        {
            get { return _log; }
            set
            {
                // Null assignments are ignored, so _log always holds a delegate and IsSuccess can
                // invoke it without a null check.
                if (value != null)
                {
                    _log = value;
                }
            }
        }

        /// <summary>
        /// 相机数据 转为 System.Drawing.Bitmap
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static Bitmap GetBitmap(CameraData data)
        {
            if (data == null || data.BufferData == null) return null;

            Bitmap bitmap;
            int width = (int)data.Width;
            int height = (int)data.Height;
            // Bit is used as bytes per pixel: 1 gives an 8-bit indexed bitmap, 3 gives 24-bit RGB,
            // and any other value gives 32-bit.
            switch (data.Bit)
            {
                case 1:
                    bitmap = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format8bppIndexed);
                    System.Drawing.Imaging.ColorPalette colorPalette = bitmap.Palette;

                    // Mapping palette index i to gray (i,i,i) makes each byte display as its own
                    // gray level.
                    for (int i = 0; i < 256; i++)
                    {
                        colorPalette.Entries[i] = System.Drawing.Color.FromArgb(i, i, i);
                    }
                    bitmap.Palette = colorPalette;
                    break;
                case 3:
                    bitmap = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                    break;
                default:
                    bitmap = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
                    break;
            }
            System.Drawing.Imaging.BitmapData bitmapdata = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, bitmap.PixelFormat);
            int stride = bitmapdata.Stride;

            // GDI+ pads each row to a multiple of 4 bytes, while BufferData is read as packed
            // rows. For example, width 10 and Bit 3 give 30 data bytes, a stride of 32 and an
            // offset of 2, so each row copies 30 bytes and skips 2.
            int offset = stride - data.Bit * width;
            IntPtr iptr = bitmapdata.Scan0;
            if (offset > 0)
            {
                int totalLength = stride * height;
                int pixOrgPos = 0;
                int pixTransferredPos = 0;
                byte[] pixTransffered = new byte[totalLength];

                for (int i = 0; i < height; i++)
                {
                    // 每行实际上是以stride长度的内存存储的，
                    // 而只有Bit(每个像素所需字节数) * width 的内存在存储像素值，Copy每行的像素。
                    for (int j = 0; j < data.Bit * width; j++)
                    {
                        pixTransffered[pixOrgPos++] = data.BufferData[pixTransferredPos++];
                    }
                    // 每行stride占用的字节数比实际像素值长度长时，而多出来的offset在3-4位是没有像素的，所以直接+offset
                    pixOrgPos += offset;
                }
                Marshal.Copy(pixTransffered, 0, bitmapdata.Scan0, totalLength);
            }
            else
            {
                // With no padding the whole buffer is copied in one block of BufferData.Length
                // bytes, which must fit within stride*height.
                Marshal.Copy(data.BufferData, 0, bitmapdata.Scan0, data.BufferData.Length);
            }

            // UnlockBits commits the copied pixels to the bitmap and must run before the bitmap is
            // used.
            bitmap.UnlockBits(bitmapdata);
            return bitmap;
        }

        /// <summary>
        /// 相机数据 转为 添加到UI的图片
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static WriteableBitmap UpdateWritableBitmap(byte[] byt, int width, int height, int ch)
        {
            lock (_lockObj)
            {
                // ch values 1, 3 and 4 select Gray8, Bgr24 and Bgr32. The source stride is
                // ch*width, so byt must hold packed rows of at least ch*width*height bytes.
                var format = PixelFormats.Default;
                if (ch == 1) format = PixelFormats.Gray8;
                if (ch == 3) format = PixelFormats.Bgr24;
                if (ch == 4) format = PixelFormats.Bgr32;

                // At 96 DPI one image pixel maps to one device-independent unit.
                WriteableBitmap bitmap = new WriteableBitmap(width, height, 96, 96, format, null);

                bitmap.WritePixels(new System.Windows.Int32Rect(0, 0, width, height), byt, ch * width, 0);
                return bitmap;
            }
        }
        /// <summary>
        /// 判断返回值是否成功
        /// </summary>
        /// <param name="returnCode"></param>
        /// <param name="functionName"></param>
        /// <param name="deviceName"></param>
        /// <param name="errorMess"></param>
        /// <returns></returns>
        public static DriverLibResult IsSuccess(DriverLibResult returnCode, string functionName, string deviceName, string errorMess = "")
        {
            //调用输出函数
            if (returnCode == DriverLibResult.DriverLibNoError)
            {
                return DriverLibResult.DriverLibNoError;
            }
            else
            {
                // The message is the result code's name followed by errorMess. The code comes back
                // unchanged so callers can propagate it.
                _log.Invoke(LogLevel.Error, deviceName, functionName, returnCode.ToString() + " " + errorMess);
                return returnCode;
            }
        }

        /// <summary>
        /// 默认输出函数
        /// </summary>
        /// <param name="funcName"></param>
        /// <param name="errorMessage"></param>
        private static void Log(LogLevel logLevel, string deviceName, string funcName, string errorMessage)
        {
            if (logLevel >= _logLevel)
            {
                // Debug.WriteLine is compiled in only when DEBUG is defined, so in release builds
                // this default callback writes nothing.
                Debug.WriteLine("DriverLib DeviceName：" + deviceName + " FuncName: " + funcName + " ReturnCode: " + errorMessage);
            }
        }

        /// <summary>
        /// Shared by every caller of UpdateWritableBitmap, so only one bitmap is built at a time.
        /// </summary>
        private static object _lockObj = new object();

    }
}
