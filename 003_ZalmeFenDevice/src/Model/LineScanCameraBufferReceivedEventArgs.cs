using System;

namespace ZalmeFen.Device.Model
{
    /// <summary>
    /// 线阵相机数据
    /// </summary>
    public class ManagedLineScanCameraData : LineScanCameraData, IDisposable
    {
        #region IDispose interface
        private bool disposedValue;

        /// <summary>
        /// Frees the unmanaged copy exactly once; disposedValue guards against a double free from
        /// the finalizer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                }
                // Runs on both paths, because the memory is unmanaged and the collector cannot
                // free it.
                System.Runtime.InteropServices.Marshal.FreeHGlobal(Address);
                disposedValue = true;
                // Address is zeroed so later readers do not follow a freed pointer.
                this.Address = IntPtr.Zero;
            }
        }
        ~ManagedLineScanCameraData()
        {
            // 不要更改此代码。请将清理代码放入“Dispose(bool disposing)”方法中
            this.Dispose(false);
        }
        public void Dispose()
        {
            // 不要更改此代码。请将清理代码放入“Dispose(bool disposing)”方法中
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// 自分配内存
        /// </summary>
        /// <param name="w">图像宽度</param>
        /// <param name="h">图像高度</param>
        /// <param name="bit">位数</param>
        /// <param name="addr">图像地址</param>
        /// <param name="id">帧ID</param>
        /// <param name="time">采图时间</param>
        public ManagedLineScanCameraData(int w, int h, int bit, System.IntPtr addr, long id, DateTime time) : 
            base(w, h, bit, addr, id, time)
        {
            // Copies w*h pixels (of bit depth rounded up to whole bytes) from the source into memory
            // this object owns, so the source buffer can be reused.
            int size = w * h * ((bit + 7) / 8);
            System.IntPtr dataAdr = System.Runtime.InteropServices.Marshal.AllocHGlobal(size);
            CopyAPI.CopyMemory(dataAdr, addr, size);
            // Replaces the base Address with the owned copy; the original pointer is not kept.
            Address = dataAdr;
        }
    }
    /// <summary>
    /// 线阵相机数据
    /// </summary>
    public class LineScanCameraData
    {
        public Int64 FrameID { get; private set; }

        public int Width { get; private set; }
        public int Height { get; private set; }
        /// <summary>
        /// 图像地址
        /// </summary>
        public IntPtr Address { get; set; }
        public int Bit { get; set; } = 8;
        public DateTime TimeStamp { get; set; }

        /// <summary>
        /// Holds a raw pointer only; this base class neither owns nor frees the memory.
        /// </summary>
        public LineScanCameraData(int w, int h, int bit, IntPtr addr, Int64 id, DateTime time)
        {
            Width = w;
            Height = h;
            Bit = bit;
            Address = addr;
            FrameID = id;
            TimeStamp = time;

        }
    }
}
