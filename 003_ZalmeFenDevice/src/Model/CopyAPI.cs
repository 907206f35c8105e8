/*
 * Declares a P/Invoke to kernel32's CopyMemory entry point, which copies Length bytes from Source
 * to Destination.
 */
using System;
using System.Runtime.InteropServices;

namespace ZalmeFen.Device.Model
{
    /// <summary>
    /// 内存拷贝
    /// </summary>
    public static class CopyAPI
    {
        [DllImport("kernel32.dll", EntryPoint = "CopyMemory")]
        public static extern void CopyMemory(IntPtr Destination, IntPtr Source, int Length);
    }
}
