/*
 * Holds one camera frame as a managed byte buffer together with its size, pixel format, frame ID
 * and timestamps. The SetCameraData overloads and CopyTo reuse the destination array when its
 * length already matches, reallocating only when the size changes, so steady-size streams avoid
 * new allocations. Clone, the copy constructor and SetCameraData(CameraData) produce deep copies
 * of the bytes, but they differ in which metadata they carry over. Dispose zeroes and releases the
 * buffer, after which BufferData is null.
 */
using System;
using System.Drawing;

namespace ZalmeFen.Device.Model
{
    /// <summary>
    /// 相机图像数据
    /// </summary>
    public class CameraData : ICloneable,IDisposable
    {
        /// <summary>
        /// 帧ID
        /// </summary>
        public Int64 FrameID { get; private set; }
        /// <summary>
        /// 图像数据缓冲区
        /// </summary>
        private Byte[] _bufferData;
        /// <summary>
        /// 获取图像数据缓冲区
        /// </summary>
        public Byte[] BufferData
        {
            get { return _bufferData; }
        }
        public Bitmap Bitmap 
        {
            get ;
            set; 
        }
        /// <summary>
        /// 图像宽
        /// </summary>
        public UInt32 Width { get; set; }
        /// <summary>
        /// 图像高
        /// </summary>
        public UInt32 Height { get; set; }
        /// <summary>
        /// 图像格式
        /// </summary>
        public CustomPixelFormat PixelFormat { get; set; }
        /// <summary>
        /// 采集时间
        /// </summary>
        public DateTime ImageTimeStamp { get; set; }
        /// <summary>
        /// Defaults to 1; only SetCameraData(CameraData) copies Bit from another frame.
        /// </summary>
        public Int32 Bit { get; set; } = 1;

        public Int64 TimeStamp { get; set; }

        internal object FrameLock = new object();
        public CameraData()
        {

        }

        /// <summary>
        /// With copy = true the caller's array is duplicated; with copy = false this object aliases
        /// it, so later writes by the caller change this frame. A null bufferData throws here only
        /// on the copy path.
        /// </summary>
        public CameraData(Byte[] bufferData, UInt32 width, UInt32 height, CustomPixelFormat pixelFormat, Int64 id, DateTime time, bool copy = true)
        {
            if (copy)
            {
                _bufferData = new Byte[bufferData.Length];
                Array.Copy(bufferData, _bufferData, bufferData.Length);
            }
            else
            {
                _bufferData = bufferData;
            }
            Width = width;
            Height = height;
            PixelFormat = pixelFormat;
            FrameID = id;
            ImageTimeStamp = time;
        }
        /// <summary>
        /// 修改图像数据
        /// </summary>
        /// <param name="bufferData">修改的数据</param>
        public void SetCameraData(Byte[] bufferData)
        {
            if (bufferData != null)
            {
                if (_bufferData == null)
                {
                    _bufferData = new Byte[bufferData.Length];
                }
                else if (_bufferData.Length != bufferData.Length)
                {
                    Array.Resize(ref _bufferData, bufferData.Length);
                }
                Array.Copy(bufferData, _bufferData, _bufferData.Length);
            }
            else
            {
                _bufferData = null;
            }
        }
        /// <summary>
        /// 设置图像数据
        /// </summary>
        /// <param name="bufferData">图像数据</param>
        /// <param name="width">宽</param>
        /// <param name="height">高</param>
        public void SetCameraData(Byte[] bufferData, UInt32 width, UInt32 height)
        {
            // Width and Height are set even when bufferData is null, so the size can describe a
            // frame that has no bytes.
            Width = width;
            Height = height;
            if (bufferData != null)
            {
                if (_bufferData == null)
                {
                    _bufferData = new Byte[bufferData.Length];
                }
                else if (_bufferData.Length != bufferData.Length)
                {
                    Array.Resize(ref _bufferData, bufferData.Length);
                }
                Array.Copy(bufferData, _bufferData, _bufferData.Length);
            }
            else
            {
                _bufferData = null;
            }
        }
        /// <summary>
        /// 设置图像数据
        /// </summary>
        /// <param name="bufferData">数据缓冲区</param>
        /// <param name="width">宽</param>
        /// <param name="height">高</param>
        /// <param name="pixelFormat">格式</param>
        /// <param name="id">帧ID</param>
        /// <param name="time">采集时间</param>
        public void SetCameraData(Byte[] bufferData, UInt32 width, UInt32 height, CustomPixelFormat pixelFormat, Int64 id, DateTime time)
        {
            Width = width;
            Height = height;
            PixelFormat = pixelFormat;
            FrameID = id;
            ImageTimeStamp = time;
            if (bufferData != null)
            {
                if (_bufferData == null)
                {
                    _bufferData = new Byte[bufferData.Length];
                }
                else if (_bufferData.Length != bufferData.Length)
                {
                    Array.Resize(ref _bufferData, bufferData.Length);
                }
                Array.Copy(bufferData, _bufferData, _bufferData.Length);
            }
            else
            {
                _bufferData = null;
            }
        }
        /// <summary>
        /// 设置图像数据
        /// </summary>
        /// <param name="cameraData">图像数据</param>
        public void SetCameraData(CameraData cameraData)
        {
            // This overload clears the buffer before copying. It is the only copy path that also
            // carries over Bit and TimeStamp. A null cameraData argument throws.
            if (cameraData._bufferData != null)
            {
                if (_bufferData == null)
                {
                    _bufferData = new Byte[cameraData._bufferData.Length];
                }
                else if (_bufferData.Length != cameraData._bufferData.Length)
                {
                    Array.Resize(ref _bufferData, cameraData._bufferData.Length);
                }
                Array.Clear(_bufferData, 0, _bufferData.Length);
                Array.Copy(cameraData._bufferData, _bufferData, _bufferData.Length);
            }
            else
            {
                _bufferData = null;
            }
            Height = cameraData.Height;
            Bit = cameraData.Bit;
            FrameID = cameraData.FrameID;
            PixelFormat = cameraData.PixelFormat;
            Width = cameraData.Width;
            ImageTimeStamp = cameraData.ImageTimeStamp;
            TimeStamp = cameraData.TimeStamp;
        }
        /// <summary>
        /// 设置图像数据
        /// </summary>
        /// <param name="cameraData">图像数据</param>
        public CameraData(CameraData cameraData)
        {
            if (cameraData._bufferData != null)
            {
                // Inside a constructor _bufferData is still null, so this branch always allocates
                // a fresh array and the resize branch cannot run. Bit keeps its default of 1, and
                // TimeStamp and Bitmap are not copied.
                if (_bufferData == null)
                {
                    _bufferData = new byte[cameraData._bufferData.Length];
                }
                else if (_bufferData.Length != cameraData._bufferData.Length)
                {
                    Array.Resize(ref _bufferData, cameraData._bufferData.Length);
                }
                Array.Copy(cameraData._bufferData, _bufferData, _bufferData.Length);
            }
            else
            {
                _bufferData = null;
            }

            Height = cameraData.Height;
            FrameID = cameraData.FrameID;
            PixelFormat = cameraData.PixelFormat;
            Width = cameraData.Width;
            ImageTimeStamp = cameraData.ImageTimeStamp;
        }
        /// <summary>
        /// 复制函数
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Deep copy of the bytes. As with the copy constructor, Bit, TimeStamp and Bitmap are
            // left at their defaults on the clone.
            Byte[] bufferData = null;
            if (_bufferData != null)
            {
                bufferData = new Byte[_bufferData.Length];
                Array.Copy(_bufferData, bufferData, _bufferData.Length);
            }
            CameraData cameraData = new CameraData();
            cameraData._bufferData = bufferData;
            cameraData.Height = Height;
            cameraData.FrameID = FrameID;
            cameraData.PixelFormat = PixelFormat;
            cameraData.Width = Width;
            cameraData.ImageTimeStamp = ImageTimeStamp;
            return cameraData;
        }
        /// <summary>
        /// 图像数据交换函数
        /// </summary>
        /// <param name="desCameraData">待交换图像数据</param>
        public void CopyTo(ref CameraData desCameraData)
        {
            // Cases: destination empty → allocate or stay null; source empty while destination has
            // data → destination set to null and the method returns before any metadata is copied;
            // lengths differ → resize. The ref keyword does not matter here, because desCameraData
            // itself is never reassigned.
            if (desCameraData._bufferData == null)
            {
                desCameraData._bufferData = _bufferData == null ? null : new byte[_bufferData.Length];
            }
            else if (_bufferData == null)
            {
                desCameraData._bufferData = null;
                return;
            }
            else if (desCameraData._bufferData.Length != _bufferData.Length)
            {
                Array.Resize(ref desCameraData._bufferData, _bufferData.Length);
            }
            // The else branch is reached only when both buffers were null, which leaves the
            // destination null and still copies the metadata.
            if (_bufferData != null)
            {
                Array.Copy(_bufferData, desCameraData._bufferData, _bufferData.Length);
            }
            else
            {
                desCameraData._bufferData = null;
            }
            desCameraData.Width = Width;
            desCameraData.Height = Height;
            desCameraData.FrameID = FrameID;
            desCameraData.PixelFormat = PixelFormat;
            desCameraData.ImageTimeStamp = ImageTimeStamp;
        }
        public void Dispose()
        {
            // Managed-only cleanup: the finalizer passes false, which does nothing, so the buffer
            // is zeroed only through an explicit Dispose call.
            this.Dispose(true);
            //告诉垃圾回收

            GC.SuppressFinalize(this);
        }
        //不带参数的析构函数为隐式实现
        ~CameraData()
        {
            this.Dispose(false);
        }
        protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_bufferData != null)
                {
                    // Zeroing before releasing means any other holder of the same array, such as a
                    // caller that used copy = false, sees all zeros afterwards.
                    Array.Clear(_bufferData, 0, _bufferData.Length);
                    _bufferData = null;
                }
            }
        }
    }
}
